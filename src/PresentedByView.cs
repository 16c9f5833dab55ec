using UnityEngine;
using Hello.Validation;
using RenvaTra.ChainReaction;

/// <summary>
/// A plain View rather than a LocalizedView: it holds two sprites and no text.
/// </summary>
public class PresentedByView : View
{
	private tk2dSprite _sprite1 = null;
	private tk2dSprite _sprite2 = null;

	public PresentedByView()
	{
	}
	
	override protected void OnValidateGUIElement(ValidationResultHandler pResultHandler)
	{
		_sprite1 = GetElement<tk2dSprite>("*/Sprite-RENMEREX");
		_sprite2 = GetElement<tk2dSprite>("*/Sprite-RenvaTra");
	}
	
	override protected void OnViewEnabled()
	{
	}
	
	override protected void OnViewDisabled()
	{
	}
}
