/*
 * Builds the tournament packs from resources, attaches each level's best saved turn count from
 * PlayerPrefs, and sorts each pack. Load must run before the other methods, because the lookup
 * collections stay null until then. Save writes the record as a JSON string under the level
 * identifier, keeping the lower turn count.
 */
using UnityEngine;
using RenvaTra.ProgrammableResource;
using System.Collections.Generic;

public static class LevelDatabase
{
	private static Dictionary<string, LevelPack> levelPacksLookup;
	private static List<LevelPack> levelPacks;
	public static void Load()
	{
		levelPacksLookup = new Dictionary<string, LevelPack>();
		levelPacks = new List<LevelPack>();

		// Dictionary.Add throws on a duplicate tournamentName. Clear empties each pack so that
		// calling Load again does not add the levels twice.
		foreach(var levelPack in PRDatabase.GetAll<LevelPack>())
		{
			levelPack.Clear();
			levelPacks.Add(levelPack);
			levelPacksLookup.Add(levelPack.tournamentName, levelPack);
		}

		// A record of -1 means nothing is saved. level.tournament must match a pack's
		// tournamentName, or the indexer throws KeyNotFoundException.
		foreach(var level in PRDatabase.GetAll<LevelSettings>())
		{
			var save = LevelSaveData.Load(level.identifier);
			
			if(save != null)
			{
				level.record = save.turns;
			}
			else
			{
				level.record = -1;
			}
			
			levelPacksLookup[level.tournament].Add(level);
		}

		foreach(var levelPack in levelPacks)
		{
			levelPack.Sort();
		}
	}
	
	/// <summary>
	/// Keeps the fewer turns. With 7 saved, a new 9 is written as 7 and a new 5 as 5. The level's
	/// record is updated in both cases.
	/// </summary>
	public static void Save(LevelSaveData pData, LevelSettings pLevel)
	{
		var save = LevelSaveData.Load(pData.identifier);

		if(save != null)
		{
			if(save.turns < pData.turns)
			{
				pData.turns = save.turns;
			}
		}

		Debug.Log(string.Format("Save -> {0}", pData.ToString()));
		PlayerPrefs.SetString(pData.identifier, pData.ToString());
		pLevel.record = pData.turns;
	}

	public static LevelPack GetPackByIndex(int pIndex)
	{
		foreach(var pack in levelPacks)
		{
			if(pack.index == pIndex)
			{
				return pack;
			}
		}

		return null;
	}

	/// <summary>
	/// Only IDs above the pack's Count return null here. All other IDs are resolved by the pack,
	/// and an unknown tournament throws.
	/// </summary>
	public static LevelSettings GetLevelByID(string pTournament, int pLevelID)
	{
		if(pLevelID > levelPacksLookup[pTournament].Count)
		{
			Debug.Log("out of range");
			return null;
		}
		return levelPacksLookup[pTournament].GetLevelByID(pLevelID);
	}

	public static LevelSettings GetNextLevel(LevelSettings pLevel)
	{
		return GetLevelByID(pLevel.tournament, pLevel.levelID + 1);
	}

	/// <summary>
	/// A LOCKED level reports UNLOCKED once the level before it is completed. A level that cannot
	/// be found reports LOCKED.
	/// </summary>
	public static LevelSettings.State GetLevelState(LevelPack pPack, int pId)
	{
		var level = GetLevelByID(pPack.tournamentName, pId);

		if(level != null)
		{
			if(level.state == LevelSettings.State.LOCKED)
			{
				var prevLevel = GetLevelByID(pPack.tournamentName, pId - 1);
				
				if(prevLevel != null)
				{
					if(prevLevel.isCompleted)
					{
						return LevelSettings.State.UNLOCKED;
					}
				}
			}

			return level.state;
		}

		return LevelSettings.State.LOCKED;
	}

	public static List<LevelPack> GetPacks()
	{
		return levelPacks;
	}
}

/// <summary>
/// One saved record per level, serialised by ToString as JSON with four fields. Load returns null
/// when no string is stored under the identifier.
/// </summary>
public class LevelSaveData
{
	public string identifier;
	public string winner;
	public string loser;
	public int turns;

	public override string ToString ()
	{
		var node = new JohJSON.JSONNode();
		node["identifier"].asText = identifier;
		node["winner"].asText = winner;
		node["loser"].asText = loser;
		node["turns"].asInt = turns;
		
		return node.ToString();
	}

	public static LevelSaveData Load(string pIdentifier)
	{
		var saveStr = PlayerPrefs.GetString(pIdentifier, string.Empty);
		
		if(saveStr != string.Empty)
		{
			var node = JohJSON.JSONNode.CreateFromString(saveStr);
			return new LevelSaveData()
			{
				identifier = node["identifier"].asText,
				winner = node["winner"].asText,
				loser = node["loser"].asText,
				turns = node["turns"].asInt
			};
		}
		else
		{
			return null;			
		}
	}
}
