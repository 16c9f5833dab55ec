/*
 * Shows the pre-match card for a level: a headline with the level number, an objective with the
 * turn count, and each team's localized name and flag. The state supplies the data through SetData
 * and a continue action through OnContinue. The continue button calls that action while the view
 * is enabled.
 */
using System;
using UnityEngine;
using Hello.Validation;

public class MatchStartView : LocalizedView
{
    public Action OnContinue;

    tk2dTextMesh _labelHeadline, _labelStarText;
    tk2dTextMesh _labelHomeTeam, _labelAwayTeam;
    tk2dSprite _flagHomeTeam, _flagAwayTeam;
    SimpleButton _buttonContinue;

    tk2dTextMesh _labelVS;

    protected override void OnValidateGUIElement(ValidationResultHandler pResultHandler)
    {
        _buttonContinue = GetElement<SimpleButton>("*/Button-Continue");

        _labelHomeTeam = GetElement<tk2dTextMesh>("*/Team1/TeamName");
        _labelAwayTeam = GetElement<tk2dTextMesh>("*/Team2/TeamName");
        _labelHeadline = GetElement<tk2dTextMesh>("*/Orange Banner/Headline");
        _labelStarText = GetElement<tk2dTextMesh>("*/Star Text");
        _flagHomeTeam = GetElement<tk2dSprite>("*/Team1/Flags/Flag Sprite");
        _flagAwayTeam = GetElement<tk2dSprite>("*/Team2/Flags/Flag Sprite");
        _labelVS = GetElement<tk2dTextMesh>("*/VS Text");
    }

    protected override void OnViewEnabled()
    {
        // OnContinue must be assigned before the button is pressed, because the handler calls it
        // directly.
        _buttonContinue.onClick = (pButton) =>
        {
            OnContinue();
        };

        _labelVS.text = string.Format(GetText("LevelStart/VS"));
    }

    protected override void OnViewDisabled()
    {
        _buttonContinue.onClick = null;
    }

    public void SetData(LevelSettings pLevel)
    {
        // The localized format strings receive the level ID and the turn count as their single
        // argument.
        _labelHeadline.text = string.Format(GetText("LevelStart/Level-no"), pLevel.levelID);
        _labelStarText.text = string.Format(GetText("LevelStart/Objective"), pLevel.turns);

        // Team names come from localized keys formed by prefixing the team's short name with
        // Country-.
        _labelHomeTeam.text = GetText("Country-" + pLevel.homeTeam.teamShortName);
        pLevel.homeTeam.flagSprite.Apply(_flagHomeTeam);

        _labelAwayTeam.text = GetText("Country-" + pLevel.awayTeam.teamShortName);
        pLevel.awayTeam.flagSprite.Apply(_flagAwayTeam);
    }
}
