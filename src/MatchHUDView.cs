/*
 * Draws the in-match HUD: the par turn target, the running move count and the SuperShot counter on
 * its button. SetSuperShots remembers the last count, so an animated update can pulse the button
 * once for each added shot. UpdateView advances the animation chain. Enabling or disabling the
 * view clears the chain, so no pulse outlives the view.
 */
using UnityEngine;
using Hello.Validation;
using RenvaTra.ChainReaction;

public class MatchHUDView : LocalizedView
{
	/// <summary>
	/// Move counts above this are shown capped with a plus sign.
	/// </summary>
	const int MAX_TURNS = 99;
	
	private tk2dTextMesh _turnsLabel;
	private tk2dTextMesh _labelStar;

	internal SimpleButton buttonReplay;
	internal SimpleButton buttonPause;
	
	internal SimpleButton buttonSuperShot;

	private int _superShots;
	private tk2dTextMesh _labelSuperShot;

	private ChainReaction _animationChain = new ChainReaction();
	
	public MatchHUDView()
	{
	}
	
	override protected void OnValidateGUIElement(ValidationResultHandler pResultHandler)
	{
		_turnsLabel = GetElement<tk2dTextMesh>("*/Level");
		_labelStar = GetElement<tk2dTextMesh>("*/Star/Target");
		buttonReplay = GetElement<SimpleButton>("*/Replay");
		buttonPause = GetElement<SimpleButton>("*/Paus");

		buttonSuperShot = GetElement<SimpleButton>("*/Button-SuperShot");
		_labelSuperShot = GetElement<tk2dTextMesh>("*/Button-SuperShot/Text");
	}
	
	override protected void OnViewEnabled()
	{
		_animationChain.Clear();
	}
	
	override protected void OnViewDisabled()
	{
		_animationChain.Clear();
	}

	public void SetLevel(LevelSettings pLevel)
	{
		_labelStar.text = string.Format("{0}", pLevel.turns);
		SetTurns(0);
	}

	public void SetSuperShots(int pAmount, bool pAnimate)
	{
		if (pAnimate)
		{
			AnimateSuperShots(_superShots, pAmount);
		} else
		{
			_labelSuperShot.text = string.Format("{0}", pAmount);
		}
		// Stored on both paths so the next animated call starts from this value.
		_superShots = pAmount;
	}

	public void SetTurns(int pTurns)
	{
		// Example: 120 turns show as 99+, while 42 shows as 42.
		var shownTurns = pTurns > MAX_TURNS ? Mathf.Min(pTurns, MAX_TURNS) + "+" : pTurns.ToString();
		_turnsLabel.text = string.Format(GetText("HUD/Moves"), shownTurns);
	}
	
	override protected void UpdateView()
	{
		_animationChain.Update();
	}
	
	private void AnimateSuperShots(int pFrom, int pTo)
	{
		_animationChain.Clear();
		if (pFrom >= pTo)
		{
			// No pulse for a count that does not grow; the label just shows it.
			_labelSuperShot.text = string.Format("{0}", pTo);
			return;
		}
		
		const float scale = 1.4f;
		const float animationTime = 0.14f;
		const float subDelay = 0.02f;

		// Each added shot queues a grow to 1.4 times size over 0.14 s, a label update to that
		// shot's number, a 0.02 s pause and a shrink back over 0.07 s. Going from 2 to 4 plays
		// this twice, showing 3 and then 4.
		for (int i = pFrom + 1; i <= pTo; i++)
		{
			// Copies the loop variable so each queued action shows its own number rather than the
			// value the loop ends on.
			var current = i;
			_animationChain.Add(new ChainReactionLerpEvent<Vector3>(Vector3.one, Vector3.one * scale, animationTime, Vector3.Lerp)
			{
				OnChange = delegate(Vector3 pValue) {
					buttonSuperShot.transform.localScale = pValue;
				}
			});
			_animationChain.AddAction(delegate {
				_labelSuperShot.text = string.Format("{0}", current);
			});
			_animationChain.AddDelay(subDelay);
			_animationChain.Add(new ChainReactionLerpEvent<Vector3>(Vector3.one * scale, Vector3.one, animationTime * 0.5f, Vector3.Lerp)
			{
				OnChange = delegate(Vector3 pValue) {
					buttonSuperShot.transform.localScale = pValue;
				}
			});
		}
	}
}
