/*
 * Stand-in for Unibill, the billing library. It answers unpaid: initialising succeeds, a purchase never
 * completes and is reported failed, and a restore succeeds and restores nothing. The catalogue comes
 * from Resources/unibillInventory; purchase counts and currency balances are kept in PlayerPrefs, as
 * the billing service would keep them, so they survive restarts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public enum UnibillState
{
	SUCCESS,
	SUCCESS_WITH_ERRORS,
	CRITICAL_ERROR
}

public class PurchasableItem
{
	public string Id { get; set; }
	public string name { get; set; }
	public string localizedPriceString { get; set; }
}

public static class Unibiller
{
	const string PURCHASES = "unibill.purchases.";
	const string BALANCE = "unibill.currency.";

	public static event Action<UnibillState> onBillerReady;
	public static event Action<PurchasableItem> onPurchaseComplete;
	public static event Action<PurchasableItem> onPurchaseFailed;
	public static event Action<PurchasableItem> onPurchaseCancelled;
	public static event Action<bool> onTransactionsRestored;

	static List<PurchasableItem> _items;

	static List<PurchasableItem> items
	{
		get
		{
			if (_items == null)
			{
				var asset = (TextAsset)Resources.Load("unibillInventory", typeof(TextAsset));
				_items = asset == null ? new List<PurchasableItem>() : JsonSerializer.Deserialize<List<PurchasableItem>>(asset.text);
			}
			return _items;
		}
	}

	public static void Initialise()
	{
		_items = null;
		if (onBillerReady != null) onBillerReady(items.Count > 0 ? UnibillState.SUCCESS : UnibillState.CRITICAL_ERROR);
	}

	/// <summary>No payment can be made here, so every purchase fails.</summary>
	public static void initiatePurchase(string pId, string pDeveloperPayload)
	{
		var item = GetPurchasableItemById(pId) ?? new PurchasableItem { Id = pId, name = pId };
		Debug.Log("Billing: no payment can be made for " + pId);
		if (onPurchaseFailed != null) onPurchaseFailed(item);
	}

	public static void restoreTransactions()
	{
		if (onTransactionsRestored != null) onTransactionsRestored(true);
	}

	public static int GetPurchaseCount(string pId) { return PlayerPrefs.GetInt(PURCHASES + pId, 0); }

	public static decimal GetCurrencyBalance(string pCurrency)
	{
		return decimal.Parse(PlayerPrefs.GetString(BALANCE + pCurrency, "0"), CultureInfo.InvariantCulture);
	}

	public static void CreditBalance(string pCurrency, decimal pAmount)
	{
		PlayerPrefs.SetString(BALANCE + pCurrency, (GetCurrencyBalance(pCurrency) + pAmount).ToString(CultureInfo.InvariantCulture));
	}

	/// <summary>False, and no change, when the balance is too small.</summary>
	public static bool DebitBalance(string pCurrency, decimal pAmount)
	{
		var balance = GetCurrencyBalance(pCurrency);
		if (balance < pAmount) return false;
		PlayerPrefs.SetString(BALANCE + pCurrency, (balance - pAmount).ToString(CultureInfo.InvariantCulture));
		return true;
	}

	public static PurchasableItem GetPurchasableItemById(string pId) { return items.FirstOrDefault(i => i.Id == pId); }
}
