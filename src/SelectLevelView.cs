/*
 * Level grid for one pack. Validation collects 24 level buttons row by row and two trophy
 * transforms, and SetContent picks the pack and its trophy. Enabling the view numbers each button
 * and sets its state from LevelDatabase using the stored pack. A click is turned into a zero-based
 * index and passed to OnSelectLevel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Hello.Validation;
using RenvaTra.ProgrammableResource;
using RenvaTra.ChainReaction;

public class SelectLevelView : LocalizedView
{
	public Action<int> OnSelectLevel = null;

	public SimpleButton buttonHome { get; set; }
	
	private LevelPack _pack = null;
	
	private List<LevelButton> buttons = null;
	
	private tk2dTextMesh _labelHeadline;
	
	private Transform[] trophies = null;
	
	public SelectLevelView() : base()
	{
	}
	
	override protected void OnValidateGUIElement(ValidationResultHandler pResultHandler)
	{
		buttonHome = GetElement<SimpleButton>("*/Button Home");
		
		buttons = new List<LevelButton>();
		
		trophies = new Transform[] {GetElement<Transform>("*/Trophy1 GUI"), GetElement<Transform>("*/Trophy2 GUI")};
		
		// Four rows of six give 24 buttons in reading order, so list index 0 is row 1 button 1 and
		// index 6 is row 2 button 1.
		for (int i = 1; i <= 4; i++)
		{
			for (int j = 1; j <= 6; j++)
			{
				LevelButton levelButton = GetElement<LevelButton>(string.Format("*/LevelRow-{0}/LevelButton-{1}", i, j));
				buttons.Add(levelButton);
			}
		}
		_labelHeadline = GetElement<tk2dTextMesh>("*/Headline");
	}
	
	override protected void OnViewEnabled()
	{
		for (int i = 0; i < buttons.Count; i++)
		{
			LevelButton levelButton = buttons[i];
			levelButton.onClick = OnClickLevelButton;
			// Button i shows level i+1 of the stored pack.
			levelButton.SetState(LevelDatabase.GetLevelState(_pack, i+1));
			levelButton.SetText((i+1).ToString());
		}
		_labelHeadline.text = GetText("LevelSelect/Title");
	}
	
	override protected void OnViewDisabled()
	{
		foreach (LevelButton levelButton in buttons)
		{
			levelButton.onClick = null;
		}
	}
	
	private void OnClickLevelButton(SimpleButton pButton)
	{
		OnSelectLevel(buttons.FindIndex(p => p == pButton));
	}

	public void SetContent(LevelPack pPack)
	{
		_pack = pPack;
		for (int i = 0; i < trophies.Length; i++)
		{
			// Only the trophy whose position matches the pack index stays visible.
			trophies[i].gameObject.SetActive(i == pPack.index);
		}
	}
	
	public void ShowButtons()
	{
		int id = 0;
		foreach (LevelButton button in buttons)
		{
			// Each button starts 0.015 s after the previous one, so the last of 24 starts 0.345 s
			// after the first.
			button.Show(id * 0.015f);
			id++;
		}
	}
	
	public void HideButtons()
	{
		int id = 0;
		foreach (LevelButton button in buttons)
		{
			button.Hide(id * 0.015f);
			id++;
		}
	}
}
