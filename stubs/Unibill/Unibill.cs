/*
 * Stand-in for Unibill, the billing library. It answers unpaid: initialising succeeds, a purchase never
 * completes and is reported failed, and a restore succeeds and restores nothing. No store can be
 * reached for the catalogue, so an item is known by its id alone and has no price. Purchase counts are
 * kept in memory only and start empty at each initialisation: no file or setting can mark a purchase
 * paid. Currency balances are kept in PlayerPrefs, as the billing service would keep them, so they
 * survive restarts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public enum UnibillState
{
	SUCCESS,
	SUCCESS_WITH_ERRORS,
	CRITICAL_ERROR
}

public class PurchasableItem
{
	public string name { get; set; }
	public string localizedPriceString { get; set; }
}

public static class Unibiller
{
	const string BALANCE = "unibill.currency.";

	public static event Action<UnibillState> onBillerReady;
	public static event Action<PurchasableItem> onPurchaseComplete;
	public static event Action<PurchasableItem> onPurchaseFailed;
	public static event Action<PurchasableItem> onPurchaseCancelled;
	public static event Action<bool> onTransactionsRestored;

	static readonly Dictionary<string, int> _purchases = new Dictionary<string, int>();

	public static bool isInitialised { get; private set; }

	public static void Initialise()
	{
		_purchases.Clear();
		isInitialised = true;
		if (onBillerReady != null) onBillerReady(UnibillState.SUCCESS);
	}

	/// <summary>
	/// No payment can be made here, so every purchase fails.
	/// </summary>
	public static void initiatePurchase(string pId, string pDeveloperPayload)
	{
		var item = GetPurchasableItemById(pId);
		Debug.Log("Billing: no payment can be made for " + pId);
		if (onPurchaseFailed != null) onPurchaseFailed(item);
	}

	public static void restoreTransactions()
	{
		if (onTransactionsRestored != null) onTransactionsRestored(true);
	}

	public static int GetPurchaseCount(string pId)
	{
		int count;
		return _purchases.TryGetValue(pId, out count) ? count : 0;
	}

	public static decimal GetCurrencyBalance(string pCurrency)
	{
		return decimal.Parse(PlayerPrefs.GetString(BALANCE + pCurrency, "0"), CultureInfo.InvariantCulture);
	}

	public static void CreditBalance(string pCurrency, decimal pAmount)
	{
		PlayerPrefs.SetString(BALANCE + pCurrency, (GetCurrencyBalance(pCurrency) + pAmount).ToString(CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// False, and no change, when the balance is too small.
	/// </summary>
	public static bool DebitBalance(string pCurrency, decimal pAmount)
	{
		var balance = GetCurrencyBalance(pCurrency);
		if (balance < pAmount) return false;
		PlayerPrefs.SetString(BALANCE + pCurrency, (balance - pAmount).ToString(CultureInfo.InvariantCulture));
		return true;
	}

	/// <summary>
	/// Known once the biller is initialised; without a store the price is unknown.
	/// </summary>
	public static PurchasableItem GetPurchasableItemById(string pId)
	{
		return isInitialised ? new PurchasableItem { name = pId } : null;
	}
}
