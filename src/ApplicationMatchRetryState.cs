/*
 * Decides, on each retry of a level, whether to restart at once or first offer SuperShot help,
 * counting failures in session.currentLevelFails. The gift popup, the hint popup and the purchase
 * all end in RestartLevel. RestartLevel fades out, clears the game, moves the camera from overview
 * to game and enters the play state.
 */
using RenvaTra.ApplicationStates;

internal class ApplicationMatchRetryState : ApplicationBaseState
{
	public ApplicationMatchRetryState()
	{
	}

	public override IDependency[] dependencies
	{
		get
		{
			return new IDependency[] {new GUIDependency(session), new ArenaSceneDependency(session)};
		}
	}

	override public void Begin()
	{
		ClearViews();
		// Example: on the fourth retry with the SuperShot gift level at 0, the gift popup shows.
		// On the sixth retry, a player with no SuperShots is offered a purchase and any other
		// player gets a hint. Each of these paths resets the count to 0.
		session.currentLevelFails++;
		if (session.store.CheckGiftLevel("SuperShot") == 0 && session.currentLevelFails == 4)
		{
			session.currentLevelFails = 0;
			session.store.UseGift("SuperShot");
			GiveFreeSuperShot();
		} else if (session.currentLevelFails == 6 && session.store.GetSuperShots() == 0)
		{
			session.currentLevelFails = 0;
			BuySuperShot();
		} else if (session.currentLevelFails == 6)
		{
			session.currentLevelFails = 0;
			HintSuperShot();
		} else
		{
			RestartLevel();
		}		
	}
	
	override public void Update()
	{
		_chain.Update();
	}
	
	/// <summary>
	/// The level restarts whether or not the purchase succeeded.
	/// </summary>
	private void OnBuyComplete(bool pSuccess)
	{
		RestartLevel();
	}
	
	private void RestartLevel()
	{
		ClearViews();
		FadeToBlack(delegate {
			session.ClearGame();
			session.arena.arenaCamera.ImmidiateToState(ArenaCamera.ArenaCameraTransition.OverviewToGame);
			ChangeState(new ApplicationMatchPlayState());
		}, 0.14f);
	}
	
	private void BuySuperShot()
	{
		session.store.BuySuperShots(OnBuyComplete, true);
	}
	
	private void GiveFreeSuperShot()
	{
		ClearViews();
		var popup = session.viewmanager.AddToActiveViews<GenericPopupView>();
		var flow = new PopupFlow
		{
			identifier = GenericPopupView.SUPERSHOT,
			title = GetText("Popup/SuperShotGift/Title"),
			info = GetText("Popup/SuperShotGift/Info"),
			OnContinue = delegate {
				session.store.GiftSuperShot();
				RestartLevel();
			},
		};
		popup.SetContent(flow);
	}
	
	private void HintSuperShot()
	{
		ClearViews();
		var popup = session.viewmanager.AddToActiveViews<GenericPopupView>();
		var flow = new PopupFlow
		{
			identifier = GenericPopupView.SUPERSHOT,
			title = GetText("Popup/SuperShotUseHint/Title"),
			info = GetText("Popup/SuperShotUseHint/Info"),
			OnContinue = delegate {
				RestartLevel();
			},
		};
		popup.SetContent(flow);
	}
}
