/*
 * Tackle check after the players move; with no tackle it continues with the opponents' turn.
 */
using RenvaTra.ApplicationStates;
using UnityEngine;

public class GameStepPlayerCheckTackleState : GameCheckTackleBaseState
{
	public GameStepPlayerCheckTackleState() {}
	
	protected override GameBaseState NextState()
	{
		return new GameStepOpponentsState();
	}
	
	protected override void CheckTackle()
	{
		Player player = session.GetPlayerWithBall();
		bool tackleImmune = player.playerType == PlayerBase.PlayerType.DRIBBLER && player.didMoveThisTurn;
		bool sameGrid = false;
		bool sameNode = false;
		
		foreach(Opponent opponent in session.opponents)
		{
			sameGrid = opponent.grid == player.grid;
			
			if(sameGrid) 
			{
				// Check node
				sameNode = opponent.node == player.node;
				
				if(sameNode)
				{
					// Only an opponent on the carrier's node counts, and the first one ends the
					// scan: an immune dribbler avoids it unless it is a turret.
					if(tackleImmune && opponent.playerType != PlayerBase.PlayerType.TURRET) { break; }
					
					TackleNormal(opponent, player);
					break;
				}
			}	
		}
	}
}
