using UnityEngine;
using RenvaTra.ChainReaction;

/// <summary>
/// What players and opponents share: a type, the node and grid they stand on, the action decided
/// for this turn and the ball they may hold. Only active characters can be picked by a touch.
/// </summary>
public abstract class PlayerBase : Interactable
{
	public enum PlayerType
	{
		NORMAL,
		BLOCKER,
		DRIBBLER,
		STATIC,
		SLENDER,
		TURRET
	}

	public enum State
	{
		WAIT,
		MOVE,
		PASS_SHORT,
		PASS_LONG,
		PASS_RECIEVE,
		SHOOT
	}

	public PlayerType playerType = PlayerType.NORMAL;
	public GridNode startNode;

	[HideInInspector]
	public State action = State.WAIT;
	[HideInInspector]
	public GridNode targetNode;

	public Ball ballReference { get; set; }
	public GridWalk gridWalk { get; protected set; }
	public bool isMoving { get; set; }
	public bool didMoveThisTurn { get; set; }
	public bool isFocused { get; private set; }
	public bool isLocked { get; private set; }

	public GridNode node { get { return gridWalk != null ? gridWalk.node : null; } }

	public Grid grid { get { return startNode.gridRef; } }

	/// <summary>
	/// Where the ball lies when this character holds it: just in front of its feet.
	/// </summary>
	public Vector3 ballPosition { get { return position + transform.forward * GameSettings.ballOffset; } }

	public bool hasBall { get { return ballReference != null && ballReference.IsControlledBy(this); } }

	/// <summary>
	/// Static characters never leave their node.
	/// </summary>
	public virtual bool canMove { get { return playerType != PlayerType.STATIC; } }

	public abstract void Prepare();
	public abstract void Dispose();
	public abstract void TriggerEvent(string pEvent);
	public abstract void React(PlayerBase pPlayer, bool pState);
	public abstract void BallStatus(bool pStatus);

	/// <summary>
	/// Plays one of the given events, picked at random.
	/// </summary>
	public void TriggerRandomEvent(params string[] pEvents)
	{
		TriggerEvent(pEvents[UnityEngine.Random.Range(0, pEvents.Length)]);
	}

	/// <summary>
	/// Puts the character on a node of its grid at once, starting its walk there if it has none.
	/// </summary>
	public void MoveToNode(GridNode pNode)
	{
		if(gridWalk == null)
		{
			gridWalk = new GridWalk(grid, new GridNode[0], GridWalk.WalkPattern.LOOP, 1);
		}
		gridWalk.Move(pNode, this);
		transform.position = pNode.GetFreePosition(this, 0);
	}

	public void ResetAction()
	{
		action = State.WAIT;
	}

	/// <summary>
	/// Turns about the vertical axis only, so the character stays upright.
	/// </summary>
	public override void LookAt(Vector3 pTarget)
	{
		Vector3 flat = new Vector3(pTarget.x, position.y, pTarget.z);
		if(Vector3.Distance(flat, position) > 0.01f)
		{
			transform.LookAt(flat);
		}
	}

	/// <summary>
	/// An active character takes touches: its collider is on.
	/// </summary>
	public void Activate()
	{
		if(collider != null) collider.enabled = true;
	}

	public void Deactivate()
	{
		if(collider != null) collider.enabled = false;
	}

	public override void Focus(bool pValue)
	{
		isFocused = pValue;
	}

	public override void Lock(bool pValue)
	{
		isLocked = pValue;
	}

	/// <summary>
	/// Slides pPlayer to its place on pNode over pTime, facing the way it goes.
	/// </summary>
	public IChainReactionEvent CreateMoveEventToFreeNodePosition(PlayerBase pPlayer, GridNode pNode, float pTime)
	{
		Vector3 from = pPlayer.transform.position;
		Vector3 to = pNode.GetFreePosition(pPlayer, 0);
		if(Vector3.Distance(from, to) > 0.01f)
		{
			pPlayer.LookAt(to);
		}
		return new ChainReactionLerpEvent<Vector3>(from, to, pTime, Vector3.Lerp, (pValue) => {
			pPlayer.transform.position = pValue;
		});
	}

	protected virtual void OnDrawGizmos()
	{
		Gizmos.DrawIcon(position, customGizmoIcon);
	}

	protected virtual string customGizmoIcon
	{
		get { return "Gizmo-Player.psd"; }
	}
}
