/*
 * Checks level states, lookups, language fallback and the record rule on the game's own level
 * data. Each test starts from a new prefs folder holding a record of 4 on PACK1-1 and 6 on
 * PACK1-2, and only then loads the level database.
 */
using System.IO;
using RenvaTra.ProgrammableResource;
using UnityEngine;
using Xunit;

/// <summary>
/// The level and pack rules behind the menus, on the game's own data.
/// </summary>
public class MenuRuleTests
{
	public MenuRuleTests()
	{
		PlayerPrefs.folder = Play.FreshFolder();
		Play.SaveRecord("PACK1-1", 4);
		Play.SaveRecord("PACK1-2", 6);
		LevelDatabase.Load();
	}

	LevelPack pack1 { get { return LevelDatabase.GetPackByIndex(0); } }

	[Fact]
	public void LevelStateFollowsTheRecordAgainstItsTurns()
	{
		// A record of 4 meets level 1's four-move target, so it shows a star. Level 1 of the
		// second pack has no record and is only unlocked.
		Assert.Equal(LevelSettings.State.STAR, pack1.GetLevelByID(1).state);
		Assert.Equal(LevelSettings.State.UNLOCKED, LevelDatabase.GetPackByIndex(1).GetLevelByID(1).state);
	}

	[Fact]
	public void LookupsOutOfRangeGiveNothing()
	{
		// An ID or a pack index past the data gives null rather than throwing.
		Assert.Null(LevelDatabase.GetLevelByID("PACK1", 4));
		Assert.Null(LevelDatabase.GetPackByIndex(2));
	}

	[Fact]
	public void AnUnknownLanguageCodeFallsBackToEnglish()
	{
		var session = new ApplicationSession();
		// An unknown code falls back to English. "cn" maps to Chinese.
		Assert.Equal(ApplicationLanguages.Languages.ENGLISH, session.FindLocaleSetting("xx").language);
		Assert.Equal(ApplicationLanguages.Languages.CHINESE, session.FindLocaleSetting("cn").language);
	}

	[Fact]
	public void TheRecordKeepsTheFewestMoves()
	{
		var level = pack1.GetLevelByID(1);
		// A worse result of 7 leaves the record at 4. A better 3 replaces it in the saved data.
		LevelDatabase.Save(new LevelSaveData { identifier = level.identifier, turns = 7 }, level);
		Assert.Equal(4, level.record);
		LevelDatabase.Save(new LevelSaveData { identifier = level.identifier, turns = 3 }, level);
		Assert.Equal(3, LevelSaveData.Load(level.identifier).turns);
	}
}
