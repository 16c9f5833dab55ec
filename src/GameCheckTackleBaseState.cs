/*
 * Shared tackle phase of the turn loop. Begin lets the subclass queue tackle actions on the
 * inherited chain through CheckTackle, then queues CheckNextState so the state only changes after
 * those actions finish. A tackle sets levelFail, which sends CheckNextState to GameOverState;
 * otherwise the subclass's NextState follows.
 */
using RenvaTra.ApplicationStates;
using UnityEngine;

public abstract class GameCheckTackleBaseState : GameSubStepState
{
	protected abstract void CheckTackle();
	protected abstract GameBaseState NextState();
	
	protected GameCheckTackleBaseState() {}

	public override void Begin()
	{
		CheckTackle();

		_chain.AddAction(CheckNextState);
	}
	
	public override void End()
	{
		// Update must not run after End, because the chain is gone.
		_chain = null;
	}
	
	public override void Update()
	{
		_chain.Update();
	}

	protected void CheckNextState()
	{
		if(session.levelComplete || session.levelFail)
		{
			ChangeState(new GameOverState());
		}
		else
		{
			ChangeState(NextState());
		}	
	}

	protected void TackleNormal(Opponent pOpponent, Player pPlayer) 
	{
		_chain.AddAction(
			// Tackle Player
			() => 
			{
				pPlayer.RecieveTackle();
				GameAudio.Referee(0.5f);
				session.ball.Tackled();
				pOpponent.LookAt(pPlayer.position);
				pPlayer.LookAt(pOpponent.position);
				
				session.levelFail = true;
				session.camera.AlignToBall();
			}
		);
	}
	
	/// <summary>
	/// Unlike TackleNormal, the player is only tackled after the opponent has stopped moving from
	/// its own tackle.
	/// </summary>
	protected void TackleTurret(Opponent pOpponent, Player pPlayer) 
	{
		_chain.AddAction(
			// Tackle action
			() => 
			{
				if(pOpponent.TryTackle()) {
				
				}
			}
		);
		
		// Wait for opponent to complete tackle
		_chain.WaitUntil(() => { return !pOpponent.isMoving; });
		
		// Then, mark player for tackle
		_chain.AddAction(
			() => 
			{
				pPlayer.RecieveTackle();
				GameAudio.Referee(0.5f);
				session.ball.Tackled();
				
				session.levelFail = true;
				session.camera.AlignToBall();
			}
		);
	}
}
