/*
 * Shows the result of a finished match. Validation binds the buttons, labels, flags and star
 * sprite by path, and SetContents fills them from the level, the turns used and both teams. The
 * owning state assigns the button handlers. Enabling the view only localises the music label and
 * refreshes the music button.
 */
using UnityEngine;
using Hello.Validation;
using System;

public class MatchEndView : LocalizedView
{
	internal SimpleButton buttonHome;
	internal SimpleButton buttonReplay;
	internal SimpleButton buttonNext;
	internal ExternalMusicButton buttonMusic;
	
	private tk2dTextMesh _labelResult;
	private tk2dTextMesh _labelFeedback;
	private tk2dTextMesh _labelHomeTeam;
	private tk2dTextMesh _labelAwayTeam;
	private tk2dSprite _flagHomeTeam;
	private tk2dSprite _flagAwayTeam;
	private tk2dSprite _spriteStar;
	private tk2dTextMesh _labelAnthem;
	
	public MatchEndView()
	{
	}
	
	override protected void OnValidateGUIElement(ValidationResultHandler pResultHandler)
	{
		buttonHome = GetElement<SimpleButton>("*/Button Home");
		buttonReplay = GetElement<SimpleButton>("*/Button Replay");
		buttonNext = GetElement<SimpleButton>("*/Button Play");
		buttonMusic = GetElement<ExternalMusicButton>("*/Button Music");
		
		_spriteStar = GetElement<tk2dSprite>("*/Star");
		
		_labelResult = GetElement<tk2dTextMesh>("*/Content/Star/Result");
		_labelFeedback = GetElement<tk2dTextMesh>("*/Banner/Moves");
		_labelHomeTeam = GetElement<tk2dTextMesh>("*/Team1");
		_labelAwayTeam = GetElement<tk2dTextMesh>("*/Team2");
		_flagHomeTeam = GetElement<tk2dSprite>("*/Team1/Flags/Flag Sprite");
		_flagAwayTeam = GetElement<tk2dSprite>("*/Team2/Flags/Flag Sprite");
		_labelAnthem = GetElement<tk2dTextMesh>("*/Button Music/Content/Text");
	}
	
	override protected void OnViewEnabled()
	{
		_labelAnthem.text = GetText("Shared/Button/Music");
		buttonMusic.UpdateVisability();
	}
	
	override protected void OnViewDisabled()
	{
	}
	
	public void SetContents(LevelSettings pLevel, int pTurns, bool pIsHomeTeam, bool pCheated)
	{
		var hasNext = LevelDatabase.GetNextLevel(pLevel) != null;
		// Turns over par, clamped at 0. For example, 7 turns on a par of 5 gives 2, and 4 turns
		// gives 0.
		var turnsOver = Math.Max(pTurns - pLevel.turns, 0);
		
		_labelResult.text = pTurns.ToString();

		// The star shows only at or under par. Under par uses Feedback-4, exactly par Feedback-1,
		// one over Feedback-5, two over Feedback-2, and three or more over Feedback-3, each
		// formatted with turnsOver.
		if (pTurns < pLevel.turns)
		{
			_spriteStar.renderer.enabled = true;
			_labelFeedback.text = GetText("LevelEnd/Feedback-4");
		} else if (turnsOver == 0)
		{
			_spriteStar.renderer.enabled = true;
			_labelFeedback.text = string.Format(GetText("LevelEnd/Feedback-1"), turnsOver);
		} else if (turnsOver == 1)
		{
			_spriteStar.renderer.enabled = false;
			_labelFeedback.text = string.Format(GetText("LevelEnd/Feedback-5"), turnsOver);
		} else if (turnsOver <= 2)
		{
			_spriteStar.renderer.enabled = false;
			_labelFeedback.text = string.Format(GetText("LevelEnd/Feedback-2"), turnsOver);
		} else
		{
			_spriteStar.renderer.enabled = false;
			_labelFeedback.text = string.Format(GetText("LevelEnd/Feedback-3"), turnsOver);
		}
		
		// Team names are localised through keys built from each team's short name.
		_labelHomeTeam.text = GetText("Country-" + pLevel.homeTeam.teamShortName);
		pLevel.homeTeam.flagSprite.Apply(_flagHomeTeam);
		
		_labelAwayTeam.text = GetText("Country-" + pLevel.awayTeam.teamShortName);
		pLevel.awayTeam.flagSprite.Apply(_flagAwayTeam);
		
		// The home button is hidden on the last level, where the owning state's Escape handling
		// leads to the champion screen instead.
		buttonHome.gameObject.SetActive(hasNext);
	}
}
