/*
 * Shared billing callbacks for purchase states. Each one reports success or failure to the stored
 * OnComplete. The store is refreshed after a completed purchase or a restore, and every purchase
 * outcome returns to idle.
 */
using System;
using RenvaTra.ApplicationStates;
using UnityEngine;

public class StoreBuyBaseState : StoreBaseState
{	
	protected Action<bool> OnComplete;

	protected void OnPurchaseComplete(PurchasableItem pItem)
	{
		Debug.Log(string.Format("OnPurchaseComplete {0}", pItem.name));

		OnComplete(true);
		store.Refresh();

		ChangeState(new StoreIdleState());
	}
	
	protected void OnPurchaseFailed(PurchasableItem pItem)
	{
		Debug.Log(string.Format("OnPurchaseFailed {0}", pItem.name));

		OnComplete(false);

		ChangeState(new StoreIdleState());
	}
	
	protected void OnPurchaseCancelled(PurchasableItem pItem)
	{
		Debug.Log(string.Format("OnPurchaseCancelled {0}", pItem.name));

		OnComplete(false);

		ChangeState(new StoreIdleState());
	}

	/// <summary>
	/// Restoring does not change state itself.
	/// </summary>
	protected void OnTransactionsRestored(bool pSuccess)
	{
		Debug.Log(string.Format("OnTransactionsRestored {0}", pSuccess));

		OnComplete(pSuccess);
		store.Refresh();
	}
}
