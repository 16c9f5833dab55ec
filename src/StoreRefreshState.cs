/*
 * Sets the first two level packs from one purchase check: if it was bought, both are unlocked;
 * otherwise the first is partly unlocked and the second locked. An uninitialised store changes
 * nothing, and idle follows either way.
 */
using RenvaTra.ApplicationStates;
using UnityEngine;

/// <summary>
/// Updates the level pack states from the store's purchases.
/// </summary>
class StoreRefreshState : StoreBaseState
{
	public override void Begin()
	{
		if(store.isInitialized)
		{	
			bool purchasedLevelPack = store.CheckPurchase("se.renvatra.findawaysoccer2.levelpack1and2");
			if(purchasedLevelPack)
			{
				LevelDatabase.GetPackByIndex(0).state = LevelPack.State.UNLOCKED;
				LevelDatabase.GetPackByIndex(1).state = LevelPack.State.UNLOCKED;
			}
			else
			{
				LevelDatabase.GetPackByIndex(0).state = LevelPack.State.PARTLY_UNLOCKED;
				LevelDatabase.GetPackByIndex(1).state = LevelPack.State.LOCKED;
			}
		}
		else
		{
			Debug.Log("STORE IS NOT INITIALIZED");
		}
		
		ChangeState(new StoreIdleState());
	}
}
