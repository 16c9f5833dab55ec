/*
 * Drives the goalkeeper model through an Animator looked up during validation. Prepare resets the
 * local pose to 0.15 units above the parent with no rotation, and event names are fired as
 * Animator triggers.
 */
using UnityEngine;
using RenvaTra.ProgrammableValidation;
using RenvaTra.InCommon;

public class GoalkeeperAppearance : PVMonobehaviour
{
	Animator _animator;
	
	#region Validation
	
	protected override void OnValidation (OperationResultHandler pResultHandler)
	{
		_animator = this.GetElement<Animator>(string.Empty);
	}
	
	#endregion
	
	public void Prepare()
	{
		transform.localPosition = new Vector3(0f, .15f, 0f);
		transform.localRotation = Quaternion.identity;
	}
	
	/// <summary>
	/// pEvents needs at least one name; the integer Random.Range excludes its upper bound, so
	/// indices 0 to Length-1 can be picked.
	/// </summary>
	public void TriggerRandomEvent(params string[] pEvents)
	{
		Trigger(pEvents[UnityEngine.Random.Range(0, pEvents.Length)]);
	}
	
	public void TriggerEvent(string pEvent, System.Action pCallback = null)
	{
		Trigger(pEvent);
	}
	
	void Trigger(string pName)
	{
		_animator.SetTrigger(pName);
	}
}
