/*
 * Opponent look driven by an Animator found during validation. Prepare resets the local transform
 * to the parent's origin at unit scale and hides the object, and single-name events become
 * Animator triggers.
 */
using System;

using UnityEngine;
using RenvaTra.InCommon;

public class OpponentAppearance : CharacterAppearance
{
	Animator _animator;
	
	#region Validation
	
	protected override void OnValidation (OperationResultHandler pResultHandler)
	{
		_animator = this.GetElement<Animator>(string.Empty);
	}
	
	#endregion
	
	public override void Prepare()
	{
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		transform.localScale = Vector3.one;
		
		Hide();
	}
	
	public override void TriggerEvent(string pEvent)
	{
		Trigger(pEvent);
	}
	
	void Trigger(string pName)
	{
		_animator.SetTrigger(pName);
	}

	public override void TriggerEvent (string pEvent, Action pCallback)
	{
		
	}
}
