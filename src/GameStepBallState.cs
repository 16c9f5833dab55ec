/*
 * Steps the ball once and waits for its completion callback, then ends the level on fail or
 * completion, or moves on to stepping the players.
 */
using RenvaTra.ApplicationStates;

public class GameStepBallState : GameSubStepState
{
	public GameStepBallState() {}

	public override void Begin()
	{
		_stepsComplete = 0;
		
		QueueStep(session.ball);
		
		// Wait for all steps to complete
		_chain.WaitUntil(AllStepsComplete);
		
		_chain.AddAction(
			() => 
			{
				if(session.levelFail || session.levelComplete)
				{
					ChangeState(new GameOverState());
				}
				else
				{
					ChangeState(new GameStepPlayersState());
				}		
			}
		);
	}
}
