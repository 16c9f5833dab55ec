/*
 * Buys one pack by identifier. Begin subscribes the shared outcome callbacks and starts the
 * purchase. End clears the callback and unsubscribes, so later billing events no longer reach
 * these handlers.
 */
using System;
using UnityEngine;

public class StoreBuyPackState : StoreBuyBaseState
{
	string packIdentifier;
	public StoreBuyPackState(string pPackIdentifier, Action<bool> pOnComplete)
	{
		packIdentifier = pPackIdentifier;

		OnComplete = pOnComplete;
	}

	public override void Begin()
	{
		Unibiller.onPurchaseComplete += OnPurchaseComplete;
		Unibiller.onPurchaseFailed += OnPurchaseFailed;
		Unibiller.onPurchaseCancelled += OnPurchaseCancelled;

		Unibiller.initiatePurchase(packIdentifier, string.Empty);
	}

	public override void End()
	{
		OnComplete = null;

		Unibiller.onPurchaseComplete -= OnPurchaseComplete;
		Unibiller.onPurchaseFailed -= OnPurchaseFailed;
		Unibiller.onPurchaseCancelled -= OnPurchaseCancelled;
	}
}
