/*
 * Plays each part of the game through the host from launch, asserting on the text screen, whose
 * second line names the state. Play.Launch starts on an empty prefs folder unless told not to, so
 * saved records, language and gifts carry over only where a test relaunches on the same folder.
 * Most flows go through Play.ToLevel and Kickoff, then Walk, Replays or raw Run commands with
 * waits long enough for each transition. Win walks level 1's four-move route to its shot, and the
 * win test uses it three times.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a part of the game, each played through the host from a fresh start.
/// </summary>
public class PlayThroughTests
{
	[Fact]
	public void LaunchShowsLoadingThenPresentedByThenHome()
	{
		// A new empty prefs folder, so nothing saved by an earlier test shows.
		PlayerPrefs.folder = Play.FreshFolder();
		Host.Start();
		// The loading view is up at 0.5 seconds and the presented-by view by 4 seconds. Home is
		// reached by 10 seconds, in Latin text.
		Assert.Contains("view LoadingView", Play.Run("wait 0.5", "screen"));
		Assert.Contains("view PresentedByView", Play.Run("wait 3.5", "screen"));
		string home = Play.Run("wait 6", "screen");
		Assert.Contains("state: ApplicationHomeState", home);
		Assert.Contains("\"Official album\" (Font Latin)", home);

		// Starting from the Arena scene still ends on the home state line.
		Host.Start("Arena");
		Assert.Equal("state: ApplicationHomeState", Play.Run("wait 10", "screen").Split('\n')[1]);

		// A simplified Chinese system language gives Chinese text and font. The finally block sets
		// English back, so the static setting does not carry into other tests.
		Application.systemLanguage = SystemLanguage.ChineseSimplified;
		try
		{
			Assert.Contains("\"官方专辑\" (Font Chinese)", Play.Launch() + Play.Screen());
		}
		finally
		{
			Application.systemLanguage = SystemLanguage.English;
		}
	}

	[Fact]
	public void HomeSwapsLanguageOpensMusicAndQuitsOnEscape()
	{
		Play.Launch();
		// The engine records opened URLs, and one click opens the music URL once.
		Play.Run("click Button Music");
		Assert.Equal(ApplicationSettings.musicURL, Engine.openedUrls.Single());

		// The swap turns home text and font to Chinese and shows the English sprite on the button.
		// A relaunch on the same prefs stays Chinese, so the choice is saved. E swaps back.
		string chinese = Play.Run("click Button Language Swap", "wait 3", "screen");
		Assert.Contains("\"官方专辑\" (Font Chinese)", chinese);
		Assert.Contains("[language_en]", chinese);
		Assert.Contains("\"官方专辑\"", Play.Launch(pFreshPrefs: false) + Play.Screen());
		Assert.Contains("\"Official album\" (Font Latin)", Play.Run("key E", "screen"));

		// Escape on home asks the engine to quit.
		Play.Run("key Escape");
		Assert.True(Engine.quitRequested);
	}

	[Fact]
	public void PackSelectShowsStatesAndStarsAndGoesBack()
	{
		// With records of 4 and 3, pack 1 shows partly unlocked with two of three stars, pack 2
		// stays locked, and Restore is offered.
		Play.LaunchWithRecords(("PACK1-1", 4), ("PACK1-2", 3));
		string packs = Play.Run("click Button Play", "wait 2", "screen");
		Assert.Contains("PackButton-1 [pack_partly_unlocked]", packs);
		Assert.Contains("PackButton-1/SubTitle: \"2/3\"", packs);
		Assert.Contains("PackButton-2 [pack_locked]", packs);
		Assert.Contains("button Button-Restore", packs);
		// Only the ambient music source may be playing on pack select.
		var music = UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying && a.name.StartsWith("Audio Music"));
		Assert.Equal(new[] { "Audio Music Ambient" }, music.Select(a => a.name));
		Assert.Contains("ApplicationHomeState", Play.Run("click SelectPackView/Button Home", "wait 2", "screen"));
	}

	[Fact]
	public void TeamSelectShowsAFlagOnEachTeamAndGoesBack()
	{
		Play.Launch();
		string teams = Play.Run("click Button Play", "wait 2", "click PackRow-1/PackButton-1", "wait 2", "screen");
		Assert.Contains("TeamButton-1/Flag [flag_swe]", teams);
		Assert.Contains("TeamButton-6/Flag [flag_ned]", teams);
		// Escape on team select goes back to pack select.
		Assert.Contains("ApplicationSelectPackState", Play.Run("key Escape", "wait 2", "screen"));
	}

	[Fact]
	public void LevelSelectShowsEachLevelsStateAndGoesBack()
	{
		// A record of 6 misses level 1's four-move star, so it shows as played. It still unlocks
		// level 2, while level 3 stays locked and disabled.
		Play.LaunchWithRecords(("PACK1-1", 6));
		string levels = Play.Run("click Button Play", "wait 2", "click PackRow-1/PackButton-1", "wait 2",
			"click TeamRow-1/TeamButton-1", "wait 2", "screen");
		Assert.Contains("LevelButton-1 [level_played]", levels);
		Assert.Contains("LevelButton-2 [level_unlocked]", levels);
		Assert.Contains("LevelButton-3 [level_locked] (disabled)", levels);
		Assert.Contains("sprite Trophy1 GUI", levels);
		Assert.Contains("ApplicationSelectTeamState", Play.Run("click SelectLevelView/Button Home", "wait 2", "screen"));
	}

	[Fact]
	public void MatchStartShowsTheLevelAndTeamsThenTheTutorial()
	{
		Play.Launch();
		Play.ToLevel(1);
		string start = Play.Screen();
		// Level 1's start screen shows its four-move star target and Sweden against Brazil. After
		// 3.5 seconds the shooting tutorial appears, and OK leads to the HUD.
		Assert.Contains("Headline: \"Match 1\"", start);
		Assert.Contains("Star Text: \"Score in 4 moves for a star\"", start);
		Assert.Contains("Team1/TeamName: \"Sweden\"", start);
		Assert.Contains("Team2/Flags/Flag Sprite [flag_bra]", start);
		Assert.Contains("Text-Title: \"Shooting\"", Play.Run("wait 3.5", "screen"));
		Assert.Contains("view MatchHUDView", Play.Run("click GenericPopupView/Button-OK", "wait 3", "screen"));
	}

	[Fact]
	public void MatchPlayMovesStepsOpponentsAndScoresWithASuperShot()
	{
		Play.Launch();
		// One gifted super shot, so the button shows 1 before the level.
		Play.Session().store.GiftSuperShot();
		Play.ToLevel(1);
		Play.Kickoff();
		// After one move the counter reads 1, the striker holds the ball on B and the defender has
		// moved to F.
		string first = Play.Walk("Striker", "Grid-1/B");
		Assert.Contains("Level: \"Moves: 1\"", first);
		Assert.Contains("Button-SuperShot/Text: \"1\"", first);
		Assert.Contains("player Striker NORMAL on B (DEFAULT), holds the ball", first);
		Assert.Contains("opponent Defender NORMAL on F", first);
		// The click spends the shot and sets the striker to SHOOT. The shot counts as a second
		// turn, and the goal ends the match.
		Assert.Contains("Button-SuperShot/Text: \"0\"", Play.Run("click Button-SuperShot", "wait 0.5", "screen"));
		Assert.Equal(PlayerBase.State.SHOOT, Play.Session().gamesession.players.Single().action);
		string end = Play.Run("wait 4", "screen");
		Assert.Contains("turn 2, scored", end);
		Assert.Contains("goalkeeper (GoalieThrow", end);
		Assert.Contains("ApplicationMatchEndState", end);
	}

	[Fact]
	public void PauseStopsPlayShowsTheLevelResumesReplaysAndGoesHome()
	{
		Play.Launch();
		Play.ToLevel(1);
		Play.Kickoff();
		// While paused, the drag is ignored and the turn stays at 0.
		string paused = Play.Run("click Paus", "wait 1", "drag Players/Striker Grid-1/B", "wait 3", "screen");
		Assert.Contains("view MatchPauseView", paused);
		Assert.Contains("Level: \"Match 1\"", paused);
		Assert.Contains("turn 0", paused);
		// Escape resumes, so a move now counts. Replay from the pause view resets to turn 0, and
		// Home goes to level select.
		Assert.Contains("view MatchHUDView", Play.Run("key Escape", "wait 1", "screen"));
		Assert.Contains("turn 1", Play.Walk("Striker", "Grid-1/B"));
		Assert.Contains("turn 0", Play.Run("click Paus", "wait 1", "click MatchPauseView/Button Replay", "wait 3", "screen"));
		Play.Run("key Escape", "wait 1", "click MatchPauseView/Button Home", "wait 3");
		Assert.Contains("ApplicationSelectLevelState", Play.State());
	}

	[Fact]
	public void FailsRestartTheFourthGivesAFreeSuperShotOnceAndTheSixthAHint()
	{
		Play.Launch();
		Play.ToLevel(1);
		Play.Kickoff();
		Play.Walk("Striker", "Grid-1/B");
		// Each HUD replay counts as a fail and restarts at turn 0. The fourth fail brings the gift
		// popup and stores one super shot in prefs.
		string restarted = Play.Replays(1);
		Assert.Contains("view MatchHUDView", restarted);
		Assert.Contains("turn 0", restarted);
		Play.Replays(3);
		Assert.Contains("Text-Title: \"A gift for you\"", Play.Screen());
		Assert.Contains("Button-SuperShot/Text: \"1\"", Play.Run("click GenericPopupView/Button-OK", "wait 3", "screen"));
		Assert.Equal(1, PlayerPrefs.GetInt(UnibillStore.CURRENCY_SUPER_SHOT));
		// Fails five to nine leave no popup on screen, so the gift is given once. The tenth shows
		// the super shot hint.
		Assert.DoesNotContain("GenericPopupView", Play.Replays(5));
		string hint = Play.Replays(1);
		Assert.Contains("Text-Info: \"You have super shots left: tap the super shot button to score from anywhere.\"", hint);
		Assert.Contains("view MatchHUDView", Play.Run("click GenericPopupView/Button-OK", "wait 3", "screen"));
	}

	/// <summary>
	/// Walks level 1's shortest way to its shoot node and returns the end screen.
	/// </summary>
	static string Win()
	{
		// Four moves, three seconds each, then four seconds for the shot and the end screen.
		Play.Walk("Striker", "Grid-1/B", "Grid-1/C", "Grid-1/D", "Grid-1/E");
		return Play.Run("wait 4", "screen");
	}

	[Fact]
	public void WinningSavesTheRecordAndTheEndScreenReplaysGoesHomeAndPlaysTheNextLevel()
	{
		Play.Launch();
		Play.ToLevel(1);
		Play.Kickoff();
		string end = Win();
		// Four turns meets the star target: perfect banner, star sprite and a saved record of 4.
		Assert.Contains("turn 4, scored", end);
		Assert.Contains("Banner/Moves: \"Perfect! Right on target.\"", end);
		Assert.Contains("sprite Star [star]", end);
		Assert.Equal(4, LevelSaveData.Load("PACK1-1").turns);
		Play.Run("click MatchEndView/Button Music");
		Assert.Equal(ApplicationSettings.musicURL, Engine.openedUrls.Single());

		// Replay resets to turn 0. Home from the end screen goes to level select, and Play after a
		// win opens match 2.
		Assert.Contains("turn 0", Play.Run("click MatchEndView/Button Replay", "wait 3", "screen"));
		Win();
		Assert.Contains("ApplicationSelectLevelState", Play.Run("click MatchEndView/Button Home", "wait 3", "screen"));
		Play.Run("click LevelRow-1/LevelButton-1", "wait 3");
		Play.Kickoff();
		Win();
		Assert.Contains("Headline: \"Match 2\"", Play.Run("click MatchEndView/Button Play", "wait 4", "screen"));
	}

	[Fact]
	public void TheLastLevelLeadsToTheChampionScreenAndBackHome()
	{
		// The record on PACK1-2 unlocks level 3, which is entered with a plain wait and no
		// Kickoff.
		Play.LaunchWithRecords(("PACK1-2", 4));
		Play.ToLevel(3);
		Play.Run("wait 5");
		Play.Walk("Dribbler", "Grid-1/B", "Grid-1/C", "Grid-1/D", "Grid-1/E");
		string end = Play.Run("wait 4", "screen");
		Assert.Contains("ApplicationMatchEndState", end);
		// The last level's end screen has no Home button. Play leads to the champion state
		// instead, and dragging the trophy onto itself returns home.
		Assert.DoesNotContain("button Button Home", end);
		string champion = Play.Run("click MatchEndView/Button Play", "wait 4", "screen");
		Assert.Contains("state: ApplicationChampionState", champion);
		Assert.Contains("trophy Trophy-1 (SHOW)", champion);
		Assert.Contains("ApplicationHomeState", Play.Run("drag Trophy-1 Trophy-1", "wait 3", "screen"));
	}

	[Fact]
	public void StoreFailsUnpaidAndShowsItsErrorOffline()
	{
		Play.Launch();
		// The store is ready after launch. With no super shots, the button opens an offer, and OK
		// without payment leaves the count at 0 and closes the popup.
		Assert.True(Play.Session().store.isInitialized);
		Play.ToLevel(1);
		Play.Kickoff();
		string offer = Play.Run("click Button-SuperShot", "wait 1", "screen");
		Assert.Contains("Text-Title: \"Super shot\"", offer);
		Assert.Contains("Text-Extra", offer);
		Assert.Contains("Button-SuperShot/Text: \"0\"", Play.Run("click GenericPopupView/Button-OK", "wait 1", "screen"));
		Assert.DoesNotContain("GenericPopupView", Play.Screen());

		// Offline, the same path ends on the store error, and Cancel closes it.
		string error = Play.Run("offline", "click Button-SuperShot", "wait 1", "click GenericPopupView/Button-OK", "wait 1", "screen");
		Assert.Contains("Text-Title: \"Store unavailable\"", error);
		Assert.DoesNotContain("GenericPopupView", Play.Run("click GenericPopupView/Button-Cancel", "wait 1", "screen"));
	}
}
