using UnityEngine;
using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;

/// <summary>
/// Something on the pitch that a drag can point at: a node, a player or the goal.
/// </summary>
public interface IInteractable
{
	Vector3 position { get; }
	void Focus(bool pValue);
	void Lock(bool pValue);
	void LookAt(Vector3 pTarget);
}

/// <summary>
/// Base of the pitch's interactables.
/// </summary>
public abstract class Interactable : PVMonobehaviour, IInteractable
{
	public Vector3 position { get { return transform.position; } }

	protected override void OnValidation(OperationResultHandler pResultHandler)
	{
	}

	public abstract void Focus(bool pValue);
	public abstract void Lock(bool pValue);
	public abstract void LookAt(Vector3 pTarget);
}

/// <summary>
/// Takes part in a turn: Step carries out what was decided and reports through the callback, which
/// may be null.
/// </summary>
public interface IStepAgent
{
	void Step(System.Action pOnComplete);
}
