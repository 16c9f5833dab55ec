/*
 * Draws a grid node as a mark sprite chosen by node type and four line sprites switched on per
 * direction. Every animation runs through one ChainReaction that Update steps. Change, Show and
 * Hide each clear it first, so a new request replaces any running one. NodeGraphicsPool
 * reactivates a fetched instance and snaps it fully transparent, so it stays invisible until Show
 * fades it in.
 */
using UnityEngine;
using RenvaTra.ProgrammableResource;
using RenvaTra.ChainReaction;
using Hello.Validation;

public class NodeGraphicsPool : PRPool<GridNodeGraphics>
{
	public override void OnReturnedToPool(GridNodeGraphics pInstance)
	{
		pInstance.gameObject.SetActive(false);
	}

	public override void OnFetchedFromPool(GridNodeGraphics pInstance)
	{
		pInstance.gameObject.SetActive(true);
		pInstance.HideInstant();
	}

	protected override void OnPoolCreated() {}
}

public class GridNodeGraphics : ValidatableMonoBehaviour
{
	private const string SPRITE_MARK_DEFAULT = "game_default";
	private const string SPRITE_MARK_SHOOT = "game_shoot";
	private const string SPRITE_MARK_TOGGLE = "game_reverse";
	private const string SPRITE_MARK_PASS = "game_pass";
	/// <summary>
	/// Focus grows the mark to 1.3 times its default scale over 0.11 s. Show fades in over half of
	/// FADE_TIME (0.5 s), and Hide fades out over the full 1 s.
	/// </summary>
	private const float SCALE_MAX = 1.3f;
	private const float SCALE_TIME = 0.11f;
	private const float FADE_TIME = 1.0f;

	public Color highlightColor = Color.cyan;
	
	// Line refs
	tk2dSprite _lineUp;
	tk2dSprite _lineLeft;
	tk2dSprite _lineRight;
	tk2dSprite _lineDown;
	tk2dSprite _markSprite;
	
	/// <summary>
	/// Only alpha differs, so a fade also resets every sprite's tint to white, including a mark
	/// tinted by Change.
	/// </summary>
	Color fadeColorShow = new Color(1f, 1f, 1f, 1f);
	Color fadeColorHide = new Color(1f, 1f, 1f, 0f);
	
	Vector3 _markDefaultScale;
	
	ChainReaction _chain = new ChainReaction();
	
	protected override void OnValidateComponent(ValidationResultHandler pResultHandler)
	{
		_lineUp = this.GetElement<tk2dSprite>("*/Lines/Up");
		_lineLeft = this.GetElement<tk2dSprite>("*/Lines/Left");
		_lineRight = this.GetElement<tk2dSprite>("*/Lines/Right");
		_lineDown = this.GetElement<tk2dSprite>("*/Lines/Down");
		_markSprite = this.GetElement<tk2dSprite>("*/Marks/Normal");
		
		// The default scale is read once, at validation, so Change always scales from the scene's
		// size and never compounds an enlarged one.
		_markDefaultScale = _markSprite.scale;
	}
	
	/// <summary>
	/// pNodeLines needs at least four flags, ordered up, left, right, down; an unlisted node type
	/// falls back to the default mark.
	/// </summary>
	public void SetState(GridNode.NodeType pNodeType, bool[] pNodeLines)
	{
		switch (pNodeType)
		{
			case GridNode.NodeType.DEFAULT :
			default :
			{
				_markSprite.SetSprite(SPRITE_MARK_DEFAULT);
				break;
			}
			
			case GridNode.NodeType.SHOOT :
			{
				_markSprite.SetSprite(SPRITE_MARK_SHOOT);
				break;
			}
			
			case GridNode.NodeType.TOGGLE :
			{
				_markSprite.SetSprite(SPRITE_MARK_TOGGLE);
				break;
			}
			
			case GridNode.NodeType.PASS :
			{
				_markSprite.SetSprite(SPRITE_MARK_PASS);
				break;
			}
		}
		
		_lineUp.renderer.enabled = pNodeLines[0];
		_lineLeft.renderer.enabled = pNodeLines[1];
		_lineRight.renderer.enabled = pNodeLines[2];
		_lineDown.renderer.enabled = pNodeLines[3];
	}
	
	public void Focus(bool pEnabled)
	{
		if (pEnabled)
		{
			Change(0f, 1f);
		}
		else
		{
			Change(1f, 0f);
		}
	}
	
	/// <summary>
	/// pValue runs from pFrom to pTo over SCALE_TIME: at 1 the mark is 1.3 times default size and
	/// fully highlightColor, and at 0 it is default size and white. Focus(false) runs 1 to 0, so it
	/// starts from full highlight even if the mark was at rest.
	/// </summary>
	public void Change(float pFrom, float pTo)
	{
		_chain.Clear();
		
		_chain.Add(new ChainReactionLerpEvent<float>(pFrom, pTo, SCALE_TIME, Mathf.Lerp)
		{
			OnChange = (float pValue) => 
			{ 
				_markSprite.scale = Vector3.Lerp(_markDefaultScale, _markDefaultScale * SCALE_MAX, pValue);
				
				_markSprite.color = Color.Lerp(Color.white, highlightColor, pValue);
			},
		});
	}
	
	public void Lock(bool pValue) {}
	
	#region MonoBehaviour
	
	/// <summary>
	/// Animations advance only while this component updates, so a disabled or inactive object
	/// freezes mid-fade.
	/// </summary>
	void Update()
	{
		_chain.Update();
	}
	
	#endregion

	public void Show()
	{
		_chain.Clear();
		
		_chain.Add(new ChainReactionLerpEvent<float>(0f, 1f, FADE_TIME * 0.5f, Mathf.Lerp)
		{
			OnChange = (float pValue) =>
			{
				ChangeAllSpriteColors(fadeColorHide, fadeColorShow, pValue);
			},
		});
	}
	
	public void Hide()
	{
		_chain.Clear();
		
		_chain.Add(new ChainReactionLerpEvent<float>(0f, 1f, FADE_TIME, Mathf.Lerp)
		{
			OnChange = (float pValue) =>
			{
				ChangeAllSpriteColors(fadeColorShow, fadeColorHide, pValue);
			},
		});
	}
	
	public void HideInstant()
	{
		ChangeAllSpriteColors(fadeColorShow, fadeColorHide, 1f);
	}
	
	/// <summary>
	/// pValue 0 gives pSource and 1 gives pTarget; for example, 0.5 between the show and hide
	/// colours gives white at alpha 0.5.
	/// </summary>
	void ChangeAllSpriteColors(Color pSource, Color pTarget, float pValue)
	{
		_markSprite.color = Color.Lerp(pSource, pTarget, pValue);
		
		_lineUp.color = Color.Lerp(pSource, pTarget, pValue);
		_lineLeft.color = Color.Lerp(pSource, pTarget, pValue);
		_lineRight.color = Color.Lerp(pSource, pTarget, pValue);
		_lineDown.color = Color.Lerp(pSource, pTarget, pValue);
	}
}
