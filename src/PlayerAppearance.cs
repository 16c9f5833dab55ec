/*
 * Player look driven by an Animator, with a normal and an alternative platform, only one of which
 * is active at a time. TriggerEvent with a callback stores the callback and fires the trigger.
 * ExecuteAnimationCallback runs the stored callback once and clears it, so a shot completes only
 * when that method is called. Prepare clears any stored callback, resets the local pose, selects
 * the normal platform and hides the look.
 */
using System;

using UnityEngine;

public class PlayerAppearance : CharacterAppearance
{
	public Action OnShootEvent;
	
	private Animator _animator;
	
	private Action _animationCallback;
	
	private Transform _platform;
	private Transform _platformAlternative;

	#region Validation
	
	protected override void OnValidation (RenvaTra.InCommon.OperationResultHandler pResultHandler)
	{
		_animator = this.GetElement<Animator>(string.Empty);
		_platform = this.GetElement<Transform>("*/Platform");
		_platformAlternative = this.GetElement<Transform>("*/PlatformAlternative");		
	}
	#endregion
	
	public override void Prepare()
	{
		// Dropping a leftover callback stops a reused look from calling back into its previous
		// owner.
		_animationCallback = null;
		
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		
		ChangePlatform(false);
		
		Hide();
	}

	private void Trigger(string pName)
	{
		_animator.SetTrigger(pName);
	}
	
	public override void TriggerEvent(string pEvent)
	{
		Trigger(pEvent);
	}
	
	/// <summary>
	/// A later call that passes a callback replaces any stored one that has not yet run; the
	/// single-argument overload leaves it in place.
	/// </summary>
	public override void TriggerEvent(string pEvent, Action pCallback = null)
	{
		_animationCallback = pCallback;
		Trigger(pEvent);
	}
	
	public void ExecuteAnimationCallback()
	{
		if (_animationCallback != null)
		{
			_animationCallback();
		}
		
		_animationCallback = null;
	}
	
	public override void ChangePlatform(bool pUseAlternative)
	{
		if (pUseAlternative)
		{
			_platform.gameObject.SetActive(false);
			_platformAlternative.gameObject.SetActive(true);
		}
		else
		{
			_platform.gameObject.SetActive(true);
			_platformAlternative.gameObject.SetActive(false);
		}
	}
}
