/*
 * Store entry state that moves straight to initialisation.
 */
using RenvaTra.ApplicationStates;

public class StoreBootState : StoreBaseState
{
	public override void Begin()
	{
		ChangeState(new StoreInitializeState());
	}
}
