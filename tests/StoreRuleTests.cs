using UnityEngine;
using Xunit;

/// <summary>
/// The store over the billing stand-in: pack states from purchases, its reach, the gift counter and
/// the super shot balance.
/// </summary>
public class StoreRuleTests
{
	[Fact]
	public void ThePackPurchaseUnlocksBothPacksAndHidesRestore()
	{
		Play.Launch();
		PlayerPrefs.SetInt("unibill.purchases." + UnibillStore.LEVEL_PACK_1_AND_2, 1);
		Play.Launch(pFreshPrefs: false);
		string packs = Play.Run("click Button Play", "wait 2", "screen");
		Assert.Contains("PackButton-1 [pack_unlocked]", packs);
		Assert.Contains("PackButton-2 [pack_unlocked]", packs);
		Assert.DoesNotContain("Button-Restore", packs);
	}

	[Fact]
	public void RestoreGoesThroughTheRefreshBackToPackSelect()
	{
		Play.Launch();
		Play.Run("click Button Play", "wait 2", "click Button-Restore", "wait 0.2");
		Assert.Equal("state: ApplicationRefreshPackState", Play.State());
		Assert.Contains("PackButton-2 [pack_locked]", Play.Run("wait 2", "screen"));
		string error = Play.Run("offline", "click Button-Restore", "wait 1", "screen");
		Assert.Contains("Text-Title: \"Store unavailable\"", error);
		Assert.Contains("ApplicationSelectPackState", Play.Run("click Button-Cancel", "wait 2", "screen"));
	}

	[Fact]
	public void TheStoreIsUsableOnlyOnline()
	{
		Play.Launch();
		var store = Play.Session().store;
		Assert.True(store.canUseStore);
		Application.internetReachability = NetworkReachability.NotReachable;
		Assert.False(store.canUseStore);
	}

	[Fact]
	public void TheGiftCountAndTheBalanceOutliveTheStore()
	{
		Play.Launch();
		var store = Play.Session().store;
		Assert.Equal(0, store.CheckGiftLevel("SuperShot"));
		store.UseGift("SuperShot");
		store.GiftSuperShot();
		store.GiftSuperShot();
		store.UseSuperShot();
		Play.Launch(pFreshPrefs: false);
		store = Play.Session().store;
		Assert.Equal(1, store.CheckGiftLevel("SuperShot"));
		Assert.Equal(1, store.GetSuperShots());
		store.UseSuperShot();
		store.UseSuperShot();
		Assert.Equal(0, store.GetSuperShots());
	}
}
