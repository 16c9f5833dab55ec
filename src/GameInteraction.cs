using System;
using UnityEngine;

/// <summary>
/// The pointer on the pitch during a match: where it points, the player it drags from and the node
/// or player it targets, drawn as a line between the two. A ghost marks a touch made while the
/// pitch was busy.
/// </summary>
public class GameInteraction
{
	public Action<IInteractable> OnChangeTarget;

	public IInteractable currentTarget { get; private set; }
	public PlayerBase selected { get; private set; }
	public PlayerBase.State type { get; private set; }

	/// <summary>
	/// Where the pointer meets the pitch.
	/// </summary>
	public Vector3 currentPosition { get; private set; }
	/// <summary>
	/// The pointer's position while a player is dragged from; it stays put otherwise.
	/// </summary>
	public Vector3 lockedPosition { get; private set; }

	private GameObject _indicator;
	private LineRenderer _line;
	private GameObject _ghost;

	public GameInteraction()
	{
		_indicator = new GameObject("Interaction");
		_line = _indicator.AddComponent<LineRenderer>();
		_line.SetVertexCount(2);
		_ghost = new GameObject("Interaction Ghost");
		_ghost.SetActive(false);
	}

	public void Select(PlayerBase pPlayer)
	{
		selected = pPlayer;
		pPlayer.Lock(true);
		lockedPosition = pPlayer.position;
		_ghost.SetActive(false);
	}

	public void Deselect()
	{
		if(selected != null)
		{
			selected.Lock(false);
		}
		selected = null;
		_line.enabled = false;
	}

	public void SetType(PlayerBase.State pType)
	{
		type = pType;
	}

	/// <summary>
	/// A new target is focused and reported through OnChangeTarget; the same one again changes
	/// nothing.
	/// </summary>
	public void Target(IInteractable pTarget)
	{
		if(pTarget == currentTarget)
			return;

		if(currentTarget != null)
		{
			currentTarget.Focus(false);
		}
		currentTarget = pTarget;
		if(currentTarget != null)
		{
			currentTarget.Focus(true);
		}
		if(OnChangeTarget != null)
		{
			OnChangeTarget(pTarget);
		}
	}

	public void Update()
	{
		currentPosition = ToPitch(Input.mousePosition);
		if(selected != null)
		{
			lockedPosition = currentPosition;
			_line.enabled = true;
			_line.SetPosition(0, selected.position);
			_line.SetPosition(1, currentTarget != null ? currentTarget.position : lockedPosition);
		}
	}

	/// <summary>
	/// Shows the ghost where a touch was made while the pitch could not take it.
	/// </summary>
	public void GhostUpdate(Vector3 pScreenPosition)
	{
		_ghost.SetActive(true);
		_ghost.transform.position = ToPitch(pScreenPosition);
	}

	public void Destroy()
	{
		OnChangeTarget = null;
		UnityEngine.Object.Destroy(_indicator);
		UnityEngine.Object.Destroy(_ghost);
	}

	private Vector3 ToPitch(Vector3 pScreenPosition)
	{
		Camera camera = Camera.main;
		if(camera == null)
			return currentPosition;

		Ray ray = camera.ScreenPointToRay(pScreenPosition);
		if(Mathf.Abs(ray.direction.y) < 0.0001f)
			return currentPosition;

		return ray.GetPoint(-ray.origin.y / ray.direction.y);
	}
}
