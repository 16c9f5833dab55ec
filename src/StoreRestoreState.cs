/*
 * Restores earlier transactions, reports the result to OnComplete and refreshes the store; unlike
 * the purchase states, it does not switch to idle itself.
 */
using System;
using UnityEngine;

public class StoreRestoreState : StoreBuyBaseState
{
	public StoreRestoreState(Action<bool> pOnComplete)
	{
		OnComplete = pOnComplete;
	}

	public override void Begin()
	{
		Unibiller.onTransactionsRestored += OnTransactionsRestored;

		Unibiller.restoreTransactions();
	}

	public override void End()
	{
		OnComplete = null;

		Unibiller.onTransactionsRestored -= OnTransactionsRestored;
	}
}
