/*
 * Moves all opponents. Each one gets Step, then its own chain filled by EnumerableStep, and the
 * chains run side by side in one group. When every chain has finished, the opponent tackle check
 * follows.
 */
using RenvaTra.ApplicationStates;
using RenvaTra.ChainReaction;
using UnityEngine;

public class GameStepOpponentsState : GameSubStepState
{
	public GameStepOpponentsState() {}

	public override void Begin()
	{
		_stepsComplete = 0;
		
		foreach(Opponent opponent in session.opponents)
		{
			opponent.Step(null);
		}
		
		ChainReactionGroupEvent group = new ChainReactionGroupEvent();
		foreach(Opponent opponent in session.opponents)
		{
			ChainReaction logic = new ChainReaction();
			opponent.EnumerableStep(logic);
			group.Add(logic);
		}
		_chain.Add(group);
		_chain.AddAction(
			() => { 
				ChangeState(new GameStepOpponentCheckTackleState());
			}
		);
	}
}
