/*
 * Sets pack purchases by writing to the private static purchase table of Unibiller through
 * reflection, then checks what pack select shows after a restore or a refresh. The gift test
 * checks that a used gift counts after a relaunch on the same prefs.
 */
using System.Collections.Generic;
using System.Reflection;
using Xunit;

/// <summary>
/// The store over the billing stand-in: pack states from purchases and the gift counter.
/// </summary>
public class StoreRuleTests
{
	/// <summary>
	/// The billing stand-in's purchase table. It never records a purchase itself; only a test marks
	/// one paid.
	/// </summary>
	static Dictionary<string, int> Purchases()
	{
		// The field is static, so GetValue takes null. The cast returns the live table, so writes
		// to it reach the store directly.
		return (Dictionary<string, int>)typeof(Unibiller).GetField("_purchases", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
	}

	[Fact]
	public void ThePackPurchaseUnlocksBothPacksAndARefreshWithoutItLocksThemAgain()
	{
		Play.Launch();
		// With the combined pack product marked bought, Restore unlocks both packs and hides its
		// own button.
		Purchases()[UnibillStore.LEVEL_PACK_1_AND_2] = 1;
		string packs = Play.Run("click Button Play", "wait 2", "click Button-Restore", "wait 2", "screen");
		Assert.Contains("PackButton-1 [pack_unlocked]", packs);
		Assert.Contains("PackButton-2 [pack_unlocked]", packs);
		Assert.DoesNotContain("Button-Restore", packs);

		// Without the purchase, a refresh locks pack 2 again and brings Restore back. Pack select
		// shows this once it is reopened.
		Purchases().Remove(UnibillStore.LEVEL_PACK_1_AND_2);
		Play.Session().store.Refresh();
		string locked = Play.Run("wait 1", "click SelectPackView/Button Home", "wait 2", "click Button Play", "wait 2", "screen");
		Assert.Contains("PackButton-1 [pack_partly_unlocked]", locked);
		Assert.Contains("PackButton-2 [pack_locked]", locked);
		Assert.Contains("button Button-Restore", locked);
	}

	[Fact]
	public void RestoreGoesThroughTheRefreshBackToPackSelect()
	{
		Play.Launch();
		// Restore passes through the refresh pack state within 0.2 seconds, then returns with pack
		// 2 still locked.
		Play.Run("click Button Play", "wait 2", "click Button-Restore", "wait 0.2");
		Assert.Equal("state: ApplicationRefreshPackState", Play.State());
		Assert.Contains("PackButton-2 [pack_locked]", Play.Run("wait 2", "screen"));
		// Offline, Restore shows the store error, and Cancel returns to pack select.
		string error = Play.Run("offline", "click Button-Restore", "wait 1", "screen");
		Assert.Contains("Text-Title: \"Store unavailable\"", error);
		Assert.Contains("ApplicationSelectPackState", Play.Run("click Button-Cancel", "wait 2", "screen"));
	}

	[Fact]
	public void TheGiftCountOutlivesTheStore()
	{
		Play.Launch();
		var store = Play.Session().store;
		// The gift level starts at 0. One UseGift makes it 1, and a relaunch on the same prefs
		// still reads 1, so the count is kept with the prefs.
		Assert.Equal(0, store.CheckGiftLevel("SuperShot"));
		store.UseGift("SuperShot");
		Play.Launch(pFreshPrefs: false);
		Assert.Equal(1, Play.Session().store.CheckGiftLevel("SuperShot"));
	}
}
