using UnityEngine;
using RenvaTra.ProgrammableResource;

/// <summary>
/// The two shared kit materials: every home player wears homeTeam and every away player awayTeam.
/// </summary>
public class TeamMaterials : PRScriptableObject
{
	public Material homeTeam;
	public Material awayTeam;

	/// <summary>
	/// Puts a team's own six colours on the home material.
	/// </summary>
	public void SetHomeTeamColors(TeamSettings pTeam)
	{
		LevelSettings.SetColors(homeTeam, pTeam, false);
	}
}
