/*
 * Tackle check after the opponents move; it returns to GameInteractState when no tackle ends the
 * level.
 */
using RenvaTra.ApplicationStates;
using UnityEngine;

public class GameStepOpponentCheckTackleState : GameCheckTackleBaseState
{
	public GameStepOpponentCheckTackleState() {}
	
	protected override GameBaseState NextState()
	{
		return new GameInteractState();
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
				// evaluate turret
				sameNode = opponent.node == player.node;
				
				if(opponent.playerType == PlayerBase.PlayerType.TURRET)
				{
					// A turret tackles if canTackle is set, even from another node, or if it
					// shares the carrier's node and the carrier is not immune; a turret tackle
					// stops the scan, whereas normal tackles do not.
					if(opponent.canTackle || (sameNode && !tackleImmune)) 
					{
						TackleTurret(opponent, player);
						break;
					}
				}
				else if(sameNode)
				{
					// An immune carrier escapes only opponents that did not move this turn.
					if(tackleImmune && !opponent.didMoveThisTurn) { continue; }
					TackleNormal(opponent, player);
				}
			}	
		}
	}
}
