/*
 * Plays out a shot on goal. Begin turns off interaction, moves the camera to its end view,
 * switches the music, lowers the crowd and steps the ball carrier as a shooter. When the carrier
 * reports the ball shot, the goalkeeper reacts, and the score and then GameOverState are queued.
 */
using RenvaTra.ApplicationStates;

public class GameScoreState : GameSubStepState
{
	public GameScoreState() {}

	public override void Begin()
	{
		session.OnGameChangeInteraction(false);
		session.camera.TransitionToState(ArenaCamera.ArenaCameraTransition.GameToEnd, null);
		
		MusicHandler.FadeToState(MusicHandler.MusicState.Winning, 0.3f, 0.3f, 2f);
		GameAudio.AudienceState(GameAudio.VolumeState.LOW);
		
		Player p = session.GetPlayerWithBall();
		p.action = PlayerBase.State.SHOOT;
		p.OnBallShot = OnShootCallback;
		
		_chain.AddEnumerable(p.EnumerableStep());
		_chain.AddDelay(0.5f);
		_chain.AddAction(
			() => 
			{
				foreach(GridNode n in session.interactableNodes) {
					n.Hide();
				}
			}
		);
		_chain.WaitUntil(AllStepsComplete);
	}
	
	protected void OnShootCallback()
	{
		session.goalkeeper.action = PlayerBase.State.SHOOT;
		session.goalkeeper.Step(null);
		
		_chain.AddDelay(0.1f);
		_chain.AddAction(
			session.OnGameScore
		);
		_chain.AddDelay(0.5f);
		_chain.AddAction(
			() =>
			{
				ChangeState(new GameOverState());
			}
		);
	}
}
