/*
 * Intro screen view that binds its two logo sprites during validation and does nothing when
 * enabled or disabled; the presented-by state only shows and clears it.
 */
using UnityEngine;
using Hello.Validation;
using RenvaTra.ChainReaction;

public class PresentedByView : View
{
	private tk2dSprite _spriteRenmerex = null;
	private tk2dSprite _spriteRenvaTra = null;

	public PresentedByView()
	{
	}
	
	override protected void OnValidateGUIElement(ValidationResultHandler pResultHandler)
	{
		_spriteRenmerex = GetElement<tk2dSprite>("*/Sprite-RENMEREX");
		_spriteRenvaTra = GetElement<tk2dSprite>("*/Sprite-RenvaTra");
	}
	
	override protected void OnViewEnabled()
	{
	}
	
	override protected void OnViewDisabled()
	{
	}
}
