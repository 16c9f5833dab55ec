/*
 * Data asset describing one selectable locale: its language enum and code, the tk2d font with a
 * position offset, and an icon sprite.
 */
using System;
using RenvaTra.ProgrammableResource;
using RenvaTra.ProgrammableValidation;
using RenvaTra.InCommon;
using UnityEngine;

public class LocaleSetting : PRScriptableObject
{
	public ApplicationLanguages.Languages language;
	public String languageCode = "en";
    public tk2dFontData fontData;
    [SpriteProperty]
    public IconDefinition sprite;
    public Vector3 fontOffset = Vector3.zero;
    public override void OnGenerate(OperationResultHandler pHandler)
    {
        
    }
}
