/*
 * Buys the super shot product with a fixed identifier, using the same subscribe, purchase and
 * unsubscribe pattern.
 */
using System;
using UnityEngine;

public class StoreBuySuperShotState : StoreBuyBaseState
{
	public StoreBuySuperShotState(Action<bool> pOnComplete)
	{
		OnComplete = pOnComplete;
	}

	public override void Begin()
	{
		Unibiller.onPurchaseComplete += OnPurchaseComplete;
		Unibiller.onPurchaseFailed += OnPurchaseFailed;
		Unibiller.onPurchaseCancelled += OnPurchaseCancelled;

		Unibiller.initiatePurchase("se.renvatra.findawaysoccer2.supershotpack", string.Empty);
	}

	public override void End()
	{
		OnComplete = null;

		Unibiller.onPurchaseComplete -= OnPurchaseComplete;
		Unibiller.onPurchaseFailed -= OnPurchaseFailed;
		Unibiller.onPurchaseCancelled -= OnPurchaseCancelled;
	}
}
