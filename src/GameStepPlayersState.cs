/*
 * Queues each player's step on the shared chain and forwards their TOGGLE messages to the session,
 * then runs the player tackle check. End realigns the camera if the ball moved and detaches the
 * message handlers.
 */
using RenvaTra.ApplicationStates;
using UnityEngine;

public class GameStepPlayersState : GameSubStepState
{
	public GameStepPlayersState() {}

	public override void Begin()
	{
		_stepsComplete = 0;
		
		foreach(Player player in session.players)
		{
			player.OnMessage = OnPlayerMessage;
			_chain.AddEnumerable(player.EnumerableStep());
		}
		
		_chain.AddAction(
			() => { 
				ChangeState(new GameStepPlayerCheckTackleState());
			}
		);
	}
	
	public override void End()
	{
		if(session.ball.BallMovedLastTurn) session.camera.AlignToBall();
	
		foreach(Player player in session.players)
		{
			player.OnMessage = null;
		}
	}

	void OnPlayerMessage(Player.Message pMessage)
	{
		switch(pMessage)
		{
			case Player.Message.TOGGLE:
				session.OpponentToggle();
				break;
		}
	}
}
