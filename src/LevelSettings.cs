/*
 * Data asset for one level: match details, teams, a turn limit and a tutorial type. Its state
 * comes from record and from the ID parsed out of the asset name. It also writes team colors into
 * the shared team materials.
 */
using System;
using RenvaTra.ProgrammableResource;
using RenvaTra.ProgrammableValidation;
using RenvaTra.InCommon;
using UnityEngine;
using System.Text.RegularExpressions;

public class LevelSettings : PRScriptableObject
{
	public enum MatchType
	{
		GROUP,
		ROUND_OF_16,
		QUARTER_FINAL,
		SEMI_FINAL,
		FINAL,
        BRONZE
	}
	public enum State
	{
		LOCKED,
		UNLOCKED,
		PLAYED,
		STAR
	}

	public enum Tutorial
	{
		NONE,
		DRIBBLER,
		BLOCKER,
		TURRET,
		PASS,
		TOGGLE,
		SHOOT
	}

	public enum Tournament
	{
		PACK1,
		PACK2,
		DEBUG
	}

	public Tournament tournamentType;
	public MatchType matchType;
	public int scoreHome, scoreAway;

	[HideInInspector]
	public TeamSettings homeTeam;
	[HideInInspector]
	public TeamSettings awayTeam;
    public TeamSettings[] teams;
	/// <summary>
	/// -1 marks an ID not yet parsed; OnGenerate resets it so the next levelID read parses the name
	/// again.
	/// </summary>
	private int _levelID = -1;
	
	public int turns = 10;
	public Tutorial tutorial = Tutorial.NONE;

	public override void OnGenerate(RenvaTra.InCommon.OperationResultHandler pHandler)
	{
		_levelID = -1;
	}

	public TeamSettings GetMatchingTeam(TeamSettings pTeamToMatch)
	{
		// Returns the first team whose short name differs from pTeamToMatch, or null when teams is
		// empty or every entry matches.
		for (int i = 0; i < teams.Length; i++)
		{
			if (teams[i].teamShortName != pTeamToMatch.teamShortName)
				return teams[i];
		}

		return null;
	}

	public State state
	{
		get
		{
			// A completed level (record > 0) earns STAR when record is within turns: with turns
			// 10, record 8 gives STAR and 12 gives PLAYED. An uncompleted level is LOCKED only
			// when record is -1 and it is not level 1. So level 1 is never locked, and record 0
			// means UNLOCKED.
			if (isCompleted)
			{
				if(record <= turns)
				{
					return State.STAR;
				}
                return State.PLAYED;
            }

			else if (record == -1 && levelID != 1)
				return State.LOCKED;
			else
				return State.UNLOCKED;
		}
	}

	public int levelID
	{
		get
		{
			if (_levelID == -1)
			{
				// Takes the name from its first '-' and keeps only digits and dots, e.g.
				// "PACK1-12" yields 12; names therefore need a '-' followed by the number.
				_levelID = int.Parse(Regex.Replace(name.Substring(name.IndexOf('-')), "[^0-9.]", String.Empty));
			}

			return _levelID;
		}
	}

	public String sceneID
	{
		get
		{
			return name;
		}
	}

	public int record
	{
		get;
		set;
	}

    public bool isCompleted { get { return record > 0; }}

    public bool hasTutorial { get { return (tutorial != Tutorial.NONE); } }

	public string identifier { get { return this.tournamentType + "-" + levelID; } }

	public string tournament { get { return this.tournamentType.ToString(); } }

    public static void SetColors(Material pMaterial, TeamSettings pSettings, bool pUseAlternative)
    {
        if (pUseAlternative)
        {
            pMaterial.SetColor("_Color1", pSettings.awayColor);
            pMaterial.SetColor("_Color2", pSettings.awayColor);
            pMaterial.SetColor("_Color3", pSettings.awayColor);
        }
        else
        {
            pMaterial.SetColor("_Color1", pSettings.color1);
            pMaterial.SetColor("_Color2", pSettings.color2);
            pMaterial.SetColor("_Color3", pSettings.color3);
        }
        pMaterial.SetColor("_Color4", pSettings.color4);
        pMaterial.SetColor("_Color5", pSettings.color5);
        pMaterial.SetColor("_Color6", pSettings.color6);
    }

    public void SetMaterials(bool pIsHomeTeam)
	{
		var teamMaterials = PRDatabase.GetFirstAttribute<TeamMaterials>();

        // The all-awayColor palette is used only when both teams share a non-STANDARD color tag,
        // and it always goes on the away-team material.
        var useAlternativeColor = homeTeam.hasColorTag && homeTeam.colorTag == awayTeam.colorTag;

        if (pIsHomeTeam)
        {
            SetColors(teamMaterials.homeTeam, homeTeam, false);
            SetColors(teamMaterials.awayTeam, awayTeam, useAlternativeColor);
        }
        else
        {
            //Swap the home to away to change the materials
            SetColors(teamMaterials.homeTeam, awayTeam, false);
            SetColors(teamMaterials.awayTeam, homeTeam, useAlternativeColor);
        }
	}
}
