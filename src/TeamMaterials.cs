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
		homeTeam.SetColor("_Color1", pTeam.color1);
		homeTeam.SetColor("_Color2", pTeam.color2);
		homeTeam.SetColor("_Color3", pTeam.color3);
		homeTeam.SetColor("_Color4", pTeam.color4);
		homeTeam.SetColor("_Color5", pTeam.color5);
		homeTeam.SetColor("_Color6", pTeam.color6);
	}
}
