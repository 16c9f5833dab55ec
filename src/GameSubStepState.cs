/*
 * Base for animated turn phases. Update drives the chain and buffers input for the next
 * interactive state. QueueStep counts a step when it is queued, and the agent's completion
 * callback counts it as done.
 */
using RenvaTra.ApplicationStates;
using UnityEngine;
using RenvaTra.ChainReaction;

public class GameSubStepState : GameBaseState
{
	protected int _stepsTotal;
	protected int _stepsComplete;
	protected ChainReaction _chain = new ChainReaction();

	public GameSubStepState() {}

	public override void Update()
	{
		_chain.Update();
		
		session.CheckForFutureInput();
		
		if(session.futureInputExists) {
			session.interaction.GhostUpdate(session.futureInput);
		}
	}

	private void OnStepComplete()
	{
		_stepsComplete++;
	}
	
	protected void QueueStep(IStepAgent pStepAgent)
	{
		_stepsTotal++;
		
		_chain.AddAction(() => {
			pStepAgent.Step(OnStepComplete); 
		});
	}
	
	protected bool AllStepsComplete()
	{
		return (_stepsTotal == _stepsComplete);
	}
}
