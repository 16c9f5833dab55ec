/*
 * Setup state whose Begin runs once. It turns interaction off, gathers the ball, players,
 * opponents, goalkeeper, goal and grid nodes from the session's root and arena into the session,
 * prepares each piece and hands it the ball, then switches to GameStartState.
 */
using UnityEngine;
using RenvaTra.InCommon;
using RenvaTra.ApplicationStates;

using Camera = UnityEngine.Camera;

class GameSetupState : GameBaseState
{
	public override void Begin () 
	{
		session.OnGameChangeInteraction(false);

		session.ball = session.root.GetComponentInChildren<Ball>();
		
		session.players = session.root.GetComponentsInChildren<Player>();
		session.goalkeeper = session.arena.GetComponentInChildren<Goalkeeper>();
		session.opponents = session.root.GetComponentsInChildren<Opponent>();
		session.goal = session.arena.GetComponentInChildren<Goal>();
		// interactablePlayers is filled by a second, separate lookup of the same Player
		// components.
		session.interactablePlayers = session.root.GetComponentsInChildren<Player>();
		session.interactableNodes = session.root.GetComponentsInChildren<GridNode>();
		
		foreach (var player in session.players)
		{
			player.Prepare();
			player.ballReference = session.ball;
		}
		
		foreach (var opponent in session.opponents)
		{
			opponent.Prepare();
			opponent.ballReference = session.ball;
		}
		
		session.goalkeeper.Prepare();
		session.goalkeeper.ballReference = session.ball;
		
		// A ball that already has a controller keeps it; otherwise it is prepared and given to the
		// player closest to it.
		if (!session.ball.hasController)
		{
			session.ball.Prepare();
			session.ball.SetController(session.GetPlayerClosestToBall(session.players));
		}
		
		session.camera.ball = session.ball;
		session.camera.StartGame();
		
		session.camera.arenaInteraction = session.arena.GetComponentInChildren<ArenaInteraction>();
		
		// The state switch comes last, so the next state sees a fully filled session.
		ChangeState(new GameStartState());
	}
}
