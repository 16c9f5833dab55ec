/*
 * Waits half a second on the chain, then returns to pack selection. End clears and drops the chain
 * so no queued action runs afterwards.
 */
using RenvaTra.ProgrammableResource;
using RenvaTra.ApplicationStates;

public class ApplicationRefreshPackState : ApplicationBaseState
{
	public ApplicationRefreshPackState()
	{
	}
	
	override public void Begin()
	{
		_chain.AddDelay(0.5f);
		_chain.AddAction(delegate {
			ChangeState(new ApplicationSelectPackState());
		});
	}
	
	override public void End()
	{
		_chain.Clear();
		_chain = null;
	}
	
	override public void Update()
	{
		_chain.Update();
	}
}
