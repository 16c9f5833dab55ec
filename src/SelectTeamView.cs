/*
 * Team grid. Validation collects 24 flag buttons in four rows of six, and SetContent stores the
 * teams. Enabling the view gives buttons, in enumeration order, a flag and a click handler for
 * their team. Teams past the 24th get no button, and buttons past the last team keep their old
 * content. A selection reaches OnSelectTeam as the TeamSettings itself.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Hello.Validation;
using RenvaTra.ProgrammableResource;
using RenvaTra.ChainReaction;

public class SelectTeamView : LocalizedView
{
	public Action<TeamSettings> OnSelectTeam = null;

	public SimpleButton buttonHome { get; set; }
	
	private List<TeamFlagButton> buttons = null;
	
	private tk2dTextMesh _labelHeadline;
	
	private IEnumerable<TeamSettings> _teams;
	
	public SelectTeamView() : base()
	{
	}
	
	override protected void OnValidateGUIElement(ValidationResultHandler pResultHandler)
	{
		buttonHome = GetElement<SimpleButton>("*/Button Home");
		
		buttons = new List<TeamFlagButton>();
		
		for (int i = 1; i <= 4; i++)
		{
			for (int j = 1; j <= 6; j++)
			{
				TeamFlagButton teamButton = GetElement<TeamFlagButton>(string.Format("*/TeamRow-{0}/TeamButton-{1}", i, j));
				buttons.Add(teamButton);
			}
		}
		_labelHeadline = GetElement<tk2dTextMesh>("*/Headline");
	}
	
	override protected void OnViewEnabled()
	{
		int i = 0;
		foreach (var team in _teams)
		{
			// Stops once every button is used, so extra teams are not shown.
			if (i >= buttons.Count)
				break;
			
			var button = buttons[i];
			button.SetContent(team.flagSprite);
			// The handler passes the team object rather than a button index.
			button.onClick = delegate(SimpleButton pButton) {
				OnClickTeamButton(team);
			};
			i++;
		}
		_labelHeadline.text = GetText("TeamSelect/Title");
	}
	
	override protected void OnViewDisabled()
	{
		foreach (TeamFlagButton teamButton in buttons)
		{
			teamButton.onClick = null;
		}
	}
	
	private void OnClickTeamButton(TeamSettings pTeam)
	{
		OnSelectTeam(pTeam);
	}

	public void SetContent(IEnumerable<TeamSettings> pTeams)
	{
		_teams = pTeams;
	}
	
	public void ShowButtons()
	{
		int id = 0;
		foreach (TeamFlagButton button in buttons)
		{
			// Each button starts 0.015 s after the previous one, as in the level grid.
			button.Show(id * 0.015f);
			id++;
		}
	}
	
	public void HideButtons()
	{
		int id = 0;
		foreach (TeamFlagButton button in buttons)
		{
			button.Hide(id * 0.015f);
			id++;
		}
	}
}
