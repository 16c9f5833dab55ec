/*
 * Opens a level: resets the turn count, shows the goalkeeper and waits for the camera to reach its
 * interact state. It then reveals nodes, players and opponents with short delays, and finally
 * shows the ball and enters GameInteractState.
 */
using UnityEngine;
using RenvaTra.ApplicationStates;
using RenvaTra.ProgrammableResource;
using RenvaTra.ChainReaction;

public class GameStartState : GameBaseState 
{
	private ChainReaction logic = new ChainReaction();
	
	public GameStartState() {}

	public override void Begin()
	{
		session.turns = 0;
		session.goalkeeper.Show();
		
		logic.WaitUntil(() => 
		{
			return session.camera.state == ArenaCamera.State.INTERACT;
		});
		
		
		logic.AddAction(
			() => 
			{
				foreach(GridNode node in session.interactableNodes) {
					node.Show();
				} 
			}
		);
		logic.AddDelay(0.01f);
		// Each player and opponent gets its own short delay before Show, so they appear staggered.
		foreach(Player p in session.players) 
		{
			logic.AddDelay(0.015f);
			logic.AddAction(p.Show);
		}
		logic.AddDelay(0.03f);
		foreach(Opponent p in session.opponents) 
		{
			logic.AddDelay(0.015f);
			logic.AddAction(p.Show);
		}
		logic.AddDelay(0.2f);
		logic.AddAction(
			() =>
			{
				session.ball.Show();
				ChangeState(new GameInteractState());
			}
		);
	}

	public override void Update()
	{
		logic.Update();
	}
}
