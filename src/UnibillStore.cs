/*
 * Wraps in-app purchases. A state machine booted in StoreBootState does the store work and
 * receives this store through OnVerify. This class shows the popups, checks connectivity, and
 * reads or changes purchases and the SuperShot currency through Unibiller. FindViewManager and
 * GetText return null until assigned, so they must be set before any popup method runs; Update
 * advances the machine.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RenvaTra.ApplicationStates;

public class UnibillStore
{
	public const string LEVEL_PACK_1_AND_2 = "se.renvatra.findawaysoccer2.levelpack1and2";
	public const string SUPER_SHOT_PACK = "se.renvatra.findawaysoccer2.supershotpack";
	public const string CURRENCY_SUPER_SHOT = "SuperShot";

	public bool isInitialized;

    private ApplicationStateMachine _statemachine;
	
	public Func<ViewManager> FindViewManager = () => null;
	public Func<string, string> GetText = (string pText) => null;
    private Dictionary<string, int> _gifts = new Dictionary<string, int>();

    public UnibillStore()
    {
        _statemachine = new ApplicationStateMachine();
        _statemachine.CreateLoadState = pState => new ApplicationLoadState(pState);
        _statemachine.OnVerify = pState =>
        {
            var state = (StoreBaseState)pState;
            state.store = this;
            return pState;
        };
        _statemachine.ChangeState(new StoreBootState());
    }

    /// <summary>
    /// The store is usable only while initialized and while the device reports some network
    /// reachability.
    /// </summary>
    public bool canUseStore { get { return hasInternetConnection && isInitialized; } }
	private bool hasInternetConnection
	{
		get
		{
			if( Application.internetReachability == NetworkReachability.NotReachable)
				return false;
			return true;
		}
	}

    public void Update()
    {
        _statemachine.Update();
    }	
	
	public void Refresh()
	{
        // Before initialization, a refresh request just returns to idle.
        if (isInitialized)
        {
            _statemachine.ChangeState(new StoreRefreshState());
        }
        else
        {
            _statemachine.ChangeState(new StoreIdleState());
        }
    }

    public void BuySuperShots(Action<Boolean> pOnComplete, Boolean isHint = false)
	{
        String title = isHint ? GetText("Popup/SuperShotBuyHint/Title") : GetText("Popup/SuperShot/Title");
        String info = isHint ? GetText("Popup/SuperShotBuyHint/Info") : GetText("Popup/SuperShot/Info");
        
		// The popup shows the pack price. Continuing without a usable store opens an error popup
		// on top and leaves this one shown. Cancelling hides it, returns to idle and reports
		// false. On a purchase, pOnComplete passes to the buy state.
		var view = FindViewManager().AddToActiveViews<GenericPopupView>();
        var flow = new PopupFlow()
        {
            identifier = CURRENCY_SUPER_SHOT,
            title = title,
            info = info,
            extra = GetPrice(SUPER_SHOT_PACK),
            OnContinue = () =>
            {
                if (canUseStore)
                {
                    view.Hide();
                    _statemachine.ChangeState(new StoreBuySuperShotState(pOnComplete));
                }
                else
                {
                    ShowStoreError(pOnComplete);
                }
            },
            OnCancel = () =>
            {
                view.Hide();
                _statemachine.ChangeState(new StoreIdleState());
                pOnComplete(false);
            }
        };
        view.SetContent(flow);		
    }

    public void BuyLevelPack(string pPackIdentifier, Action<Boolean> pOnComplete)
    {
        var view = FindViewManager().AddToActiveViews<GenericPopupView>();
        // Same flow as BuySuperShots, with the popup text under the "Popup/Pack/" keys and the
        // price of pPackIdentifier.
        var flow = new PopupFlow()
        {
            identifier = "Pack",
            title = GetText(String.Format("Popup/{0}/Title", "Pack")),
            info = GetText(String.Format("Popup/{0}/Info", "Pack")),
            extra = GetPrice(pPackIdentifier),
            OnContinue = () =>
            {
                if (canUseStore)
                {
                    view.Hide();                
                    _statemachine.ChangeState(new StoreBuyPackState(pPackIdentifier, pOnComplete));
                }
                else
                {
                    ShowStoreError(pOnComplete);
                }
            },
            OnCancel = () =>
            {
                view.Hide();
                _statemachine.ChangeState(new StoreIdleState());
                pOnComplete(false);
            }
        };
        view.SetContent(flow);
    }
	
	public void Restore(Action<Boolean> pOnComplete)
	{
        if (canUseStore)
        {
            _statemachine.ChangeState(new StoreRestoreState(pOnComplete));
        }
        else
        {
            ShowStoreError(pOnComplete);
        }
    }

    public Boolean CheckPurchase(string pIdentifier)
    {
        // A product counts as purchased once its purchase count is above zero.
        return Unibiller.GetPurchaseCount(pIdentifier) > 0;
    }

    public int CheckPurchaseCount(string pIdentifier)
    {
        return Unibiller.GetPurchaseCount(pIdentifier);
    }
    
    public int GetSuperShots()
    {
        // The currency balance is cast to int, dropping any fraction.
        return (int)Unibiller.GetCurrencyBalance(CURRENCY_SUPER_SHOT);
    }

    public void UseSuperShot()
    {
        Unibiller.DebitBalance(CURRENCY_SUPER_SHOT, 1);
    }

    public void GiftSuperShot()
    {
        Unibiller.CreditBalance(CURRENCY_SUPER_SHOT, 1);
    }

    private string GetPrice(string pPackIdentifier)
    {
        var purchasable = Unibiller.GetPurchasableItemById(pPackIdentifier);
        if(purchasable != null && purchasable.localizedPriceString != null)
        {
            return purchasable.localizedPriceString;
        }
        // Returns a single space when the item or its localized price is unknown.
        return " ";
    }
	
	private void ShowStoreError(Action<Boolean> pOnComplete)
	{
		var view = FindViewManager().AddToActiveViews<GenericPopupView>();
		var flow = new PopupFlow()
		{
			identifier = "Standard",
			title = GetText("Popup/StoreError/Title"),
			info = GetText("Popup/StoreError/Info"),
			OnCancel = () =>
			{
				view.Hide();
				// The error popup only offers cancel, which hides it and reports false.
				pOnComplete(false);
			}
		};
		view.SetContent(flow);		
	}

    public int CheckGiftLevel(string pKey)
    {
        // Reads the PlayerPrefs count once per key, 0 if unset, and serves later calls from the
        // cache.
        if (!_gifts.ContainsKey(pKey))
        {
            _gifts[pKey] = PlayerPrefs.GetInt(pKey);
        }

        return _gifts[pKey];
    }

    public void UseGift(string pKey)
    {
        // The key must already be cached by CheckGiftLevel; otherwise the dictionary read throws
        // KeyNotFoundException. The new count is written straight back to PlayerPrefs.
        _gifts[pKey] += 1;
        PlayerPrefs.SetInt(pKey, _gifts[pKey]);
    }
}
