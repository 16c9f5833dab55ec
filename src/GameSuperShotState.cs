/*
 * Fires a super shot; when Shoot succeeds it steps the session and enters GameScoreState.
 */
using RenvaTra.ApplicationStates;

public class GameSuperShotState : GameBaseState 
{
	public GameSuperShotState() {}

	public override void Begin()
	{
		session.OnGameChangeInteraction(false);
		if(session.Shoot()) {
			session.Step();
			ChangeState(new GameScoreState());
		}
	}
}
