/*
 * Initialises billing: clears the initialised flag and waits for the biller-ready event. On
 * success it marks the store initialised and refreshes; when errors are reported it enters
 * StoreErrorState.
 */
using RenvaTra.ApplicationStates;
using UnityEngine;

public class StoreInitializeState : StoreBaseState
{
	public override void Begin()
	{
		store.isInitialized = false;
		Unibiller.onBillerReady += OnStoreInitialised;
		Unibiller.Initialise();
	}

	void OnStoreInitialised(UnibillState pState)
	{
		// Unsubscribes first, so the handler runs once.
		Unibiller.onBillerReady -= OnStoreInitialised;
		switch(pState)
		{
			case UnibillState.SUCCESS_WITH_ERRORS:
			case UnibillState.CRITICAL_ERROR:
				Debug.Log(string.Format("OnStoreInitialize: {0}", pState));
				ChangeState(new StoreErrorState());
				break;
			case UnibillState.SUCCESS:
				Debug.Log(string.Format("OnStoreInitialize: {0}", pState));
				store.isInitialized = true;
				ChangeState(new StoreRefreshState());
				break;
		}
	}
}
