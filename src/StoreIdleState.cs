/*
 * Resting store state between operations; its Begin does nothing.
 */
using RenvaTra.ApplicationStates;

public class StoreIdleState : StoreBaseState
{
	public override void Begin()
	{
	
	}
}
