using System;

using UnityEngine;
using RenvaTra.ProgrammableValidation;

/// <summary>
/// Base for pooled looks. Subclasses turn event names into animator triggers.
/// </summary>
public abstract class CharacterAppearance : PVMonobehaviour
{
	public abstract void Prepare();
	public abstract void TriggerEvent(string pEvent);
	public abstract void TriggerEvent(string pEvent, Action pCallback);

	#region Validation
	
	protected override void OnValidation (RenvaTra.InCommon.OperationResultHandler pResultHandler)
	{
		
	}

	#endregion
	
	/// <summary>
	/// Fires one of the names given, picked at random, so at least one name is required.
	/// </summary>
	public void TriggerRandomEvent(params string[] pEvents)
	{
		TriggerEvent(pEvents[UnityEngine.Random.Range(0, pEvents.Length)]);
	}
	
	public virtual void Show()
	{
		gameObject.SetActive(true);
	}
	
	protected void Hide()
	{
		gameObject.SetActive(false);
	}
	
	public virtual void ChangePlatform(bool pUseAlternative) {}
}
