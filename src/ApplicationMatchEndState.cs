/*
 * Runs the screen shown after a match. Begin fills MatchEndView with the level, turn count, side
 * and cheat flag, wires its four buttons to the handlers here and shows it. Home, Next and level
 * changes fade to black over 0.14 seconds, and their callbacks clear the game and snap the arena
 * camera before changing state. Escape goes to the champion state when no next level follows, and
 * otherwise acts like Home.
 */
using UnityEngine;

internal class ApplicationMatchEndState : ApplicationBaseState
{
	public ApplicationMatchEndState()
	{
	}

	override public void Begin()
	{
		ClearViews();
		var view = session.viewmanager.GetView<MatchEndView>();
		view.SetContents(session.currentLevel, session.gamesession.turns, session.isHomeTeam, session.didCheat);
		view.buttonHome.onClick = OnClickHome;
		view.buttonReplay.onClick = OnClickReplay;
		view.buttonNext.onClick = OnClickNext;
		view.buttonMusic.onClick = OnClickMusic;
		session.viewmanager.AddToActiveViews<MatchEndView>();
		
	}
	
	override public void Update()
	{
		// Ticks the base state's shared chain so its queued steps advance.
		_chain.Update();
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			// After the final level there is no next level to return to, so Escape leads to the
			// champion screen, matching the null branch of OnClickNext.
			if (LevelDatabase.GetNextLevel(session.currentLevel) == null)
			{
				ChangeState(new ApplicationChampionState());
				return;
			} else
			{
				OnClickHome(null);
				return;
			}
		}
	}
	
	private void OnClickNext(SimpleButton pButton)
	{	
		var next = LevelDatabase.GetNextLevel(session.currentLevel);
		if (next != null)
		{
			// A partly locked next level starts the pack purchase once the screen is black;
			// success loads that level, failure falls back to pack selection.
			if (session.currentPack.CheckPartlyLocked(next.levelID))
			{
				FadeToBlack(delegate {
					ClearViews();
					session.ClearGame();
					session.arena.arenaCamera.ImmidiateToState(ArenaCamera.ArenaCameraTransition.PresentedByToHome);
					session.store.BuyLevelPack("se.renvatra.findawaysoccer2.levelpack1and2", delegate (bool pSuccess)
					{
						if (pSuccess)
						{
							ChangeLevel(next);
						} else
						{
							ChangeState(new ApplicationSelectPackState());
						}
					});
				}, 0.14f);
			} else
			{
				ChangeLevel(next);
			}
		} else
		{
			ChangeState(new ApplicationChampionState());
		}
	}
	
	private void OnClickReplay(SimpleButton pButton)
	{
		// Resetting the count makes the retry state treat this replay as a first retry, so the
		// SuperShot offers start counting again.
		session.currentLevelFails = 0;
		ChangeState(new ApplicationMatchRetryState());
	}
	
	private void OnClickHome(SimpleButton pButton)
	{
		FadeToBlack(delegate {
			session.ClearGame();
			session.arena.arenaCamera.ImmidiateToState(ArenaCamera.ArenaCameraTransition.PresentedByToHome);
			ChangeState(new ApplicationSelectLevelState());
		}, 0.14f);
	}

	private void OnClickMusic(SimpleButton pButton)
	{
		ApplicationSettings.OpenMusic();
	}
	
	private void ChangeLevel(LevelSettings pLevel)
	{
		// The session switches level before the fade, so the match-begin state that follows reads
		// the new level.
		session.ChangeLevel(pLevel);
		FadeToBlack(delegate {
			session.ClearGame();
			MusicHandler.FadeToState(MusicHandler.MusicState.Ambient, 1f, 0.1f, 0);
			session.arena.arenaCamera.ImmidiateToState(ArenaCamera.ArenaCameraTransition.HomeToOverview);
			ChangeState(new ApplicationMatchBeginState());
		}, 0.14f);
	}
}
