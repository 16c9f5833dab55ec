using System;
using UnityEngine;

/// <summary>
/// Names a sprite of the GUI atlas, such as a flag or a language icon.
/// </summary>
[Serializable]
public class IconDefinition
{
	public string spriteDefinitionID;

	public void Apply(tk2dSprite pSprite)
	{
		pSprite.SetSprite(spriteDefinitionID);
	}
}

/// <summary>
/// Marks a field that holds an IconDefinition, so the editor shows a sprite picker.
/// </summary>
public class SpriteProperty : PropertyAttribute
{
}
