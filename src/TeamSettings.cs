/*
 * Data asset with a team's six kit colors, an away color and a color tag. LevelSettings compares
 * tags to choose the away palette and compares teamShortName, the upper-cased asset name, to tell
 * teams apart.
 */
using UnityEngine;
using System;
using RenvaTra.ProgrammableResource;
using RenvaTra.ProgrammableValidation;

public class TeamSettings : PRScriptableObject
{
    public enum ColorTag
    {
        STANDARD,
        RED,
        WHITE,
        BLUE,
        YELLOW,
        GREEN
    }

    public Color color1;
    public Color color2;
    public Color color3;
    public Color color4;
    public Color color5;
    public Color color6;
    public Color awayColor;
    public ColorTag colorTag;
    
    [SpriteProperty]
    public IconDefinition flagSprite;

    public bool hasColorTag
    {
        get { return (colorTag != ColorTag.STANDARD); } 
    }
    
    public string teamShortName 
    { 
        get { return name.ToUpper(); } 
    }

	public override void OnGenerate(RenvaTra.InCommon.OperationResultHandler pHandler)
	{
        
	}
}
