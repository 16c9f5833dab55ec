/*
 * Starts a turn: disables interaction, steps the session and the goalkeeper, and passes at once to
 * GameStepPlayersState.
 */
using RenvaTra.ApplicationStates;

class GameStepState : GameBaseState {
	
	public GameStepState()
	{
	}
	
	public override void Begin()
	{
		session.OnGameChangeInteraction(false);
		session.Step();
		session.goalkeeper.Step(null);
		ChangeState(new GameStepPlayersState());
	}
	
	public override void Update()
	{
		session.CheckForFutureInput();
	}
}
