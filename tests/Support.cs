using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game through the host as a user would: a fresh engine and fresh PlayerPrefs, then host
/// commands. Keeps the prefs folder so a test can restart on it.
/// </summary>
public static class Play
{
	const BindingFlags PRIVATE = BindingFlags.Instance | BindingFlags.NonPublic;

	public static string Launch(string pScene = null, bool pFreshPrefs = true)
	{
		if (pFreshPrefs) PlayerPrefs.folder = FreshFolder();
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Host.Start(pScene);
		return Run("wait 8");
	}

	/// <summary>
	/// A new, empty PlayerPrefs folder under one folder for all test runs.
	/// </summary>
	public static string FreshFolder()
	{
		return Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
	}

	/// <summary>
	/// Runs host commands; a command the host answers with a miss, or a script's exception, fails
	/// the test.
	/// </summary>
	public static string Run(params string[] pLines)
	{
		string output = string.Empty;
		foreach (string line in pLines)
		{
			string result = Host.Run(line);
			Assert.True(line == "screen" || result.Length == 0, line + ": " + result);
			output += result;
		}
		Assert.True(Engine.errors.Count == 0, Engine.errors.Count > 0 ? Engine.errors[0].ToString() : "");
		return output;
	}

	public static string Screen()
	{
		return Host.Screen();
	}

	public static ApplicationSession Session()
	{
		var runner = UnityEngine.Object.FindObjectOfType<ApplicationRunner>();
		return (ApplicationSession)typeof(ApplicationRunner).GetField("_session", PRIVATE).GetValue(runner);
	}

	public static string State()
	{
		return Screen().Split('\n')[1];
	}

	/// <summary>
	/// From the home screen to the start of a level of the first pack with the first team.
	/// </summary>
	public static void ToLevel(int pLevel, int pPack = 1)
	{
		Run("click Button Play", "wait 2", "click PackRow-1/PackButton-" + pPack, "wait 2",
			"click TeamRow-1/TeamButton-1", "wait 2", "click LevelRow-1/LevelButton-" + pLevel, "wait 3");
	}

	/// <summary>
	/// Drags a player to each node in turn, waiting out each turn, and returns the screen.
	/// </summary>
	public static string Walk(string pPlayer, params string[] pNodes)
	{
		foreach (var node in pNodes) Run("drag Players/" + pPlayer + " " + node, "wait 3");
		return Screen();
	}

	/// <summary>
	/// Fails the match by the HUD's replay button, pCount times, and returns the screen.
	/// </summary>
	public static string Replays(int pCount)
	{
		for (int i = 0; i < pCount; i++) Run("click Replay", "wait 3");
		return Screen();
	}

	/// <summary>
	/// Past the tutorial popup into play.
	/// </summary>
	public static void Kickoff()
	{
		Run("click Button-Continue", "wait 2", "click GenericPopupView/Button-OK", "wait 3");
	}

	/// <summary>
	/// A fresh start on levels already played: each identifier with its record.
	/// </summary>
	public static void LaunchWithRecords(params (string identifier, int turns)[] pRecords)
	{
		Launch();
		foreach (var record in pRecords) SaveRecord(record.identifier, record.turns);
		Launch(pFreshPrefs: false);
	}

	public static void SaveRecord(string pIdentifier, int pTurns)
	{
		PlayerPrefs.SetString(pIdentifier, new LevelSaveData { identifier = pIdentifier, winner = "SWE", loser = "BRA", turns = pTurns }.ToString());
	}
}
