/*
 * Ends a level. On success it plays goal audio and cheering animations, waits 1, then reports
 * success; on failure it waits 2, then reports failure.
 */
using RenvaTra.ApplicationStates;
using RenvaTra.ChainReaction;

class GameOverState : GameBaseState {
	private ChainReaction _logic = new ChainReaction();

	public override void Begin()
	{
		if(session.levelComplete) {
			// If goal, trigger happy player reactions
			GameAudio.RefereeGoal();
			GameAudio.Cheering();
			
			foreach(Player p in session.players) {
				if(p.hasBall) {
					p.TriggerEvent(AvatarEvents.CHEERING_GOAL);
				} else {
					// Each player without the ball gets one of these four cheering events through
					// TriggerRandomEvent.
					p.TriggerRandomEvent(AvatarEvents.CHEERING_TEAM, AvatarEvents.CHEERING_JUMP, AvatarEvents.CHEERING_TWIST, AvatarEvents.CHEERING_VOLT);
				}
			}
			_logic.AddDelay(1f);
		} else {
			_logic.AddDelay(2f);
		}
		
		_logic.AddAction(
			() => {
				if(session.levelComplete) {
					session.OnGameSuccess();
				} else {
					session.OnGameFail();
				}
			}
		);
	}
	
	public override void Update()
	{
		_logic.Update();
	}
}
