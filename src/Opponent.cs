using System;
using System.Collections;
using UnityEngine;
using RenvaTra.InCommon;
using RenvaTra.ChainReaction;

/// <summary>
/// An opponent walks its path on its grid one node a turn (LOOP or PINGPONG), unless it is static
/// or a turret. A blocker keeps players off its node; a turret tackles a ball carrier anywhere on its
/// grid.
/// </summary>
public class Opponent : PlayerBase, IStepAgent
{
	public GridNode[] path = new GridNode[0];
	public GridWalk.WalkPattern walkPattern = GridWalk.WalkPattern.LOOP;
	public int startDirection = 1;

	private AppearancePool _appearancePool;
	private CharacterAppearance _appearance;
	private GridNode _prevNode;
	private ChainReaction _motion = new ChainReaction();

	protected override void OnValidation(OperationResultHandler pResultHandler)
	{
		base.OnValidation(pResultHandler);

		switch (playerType)
		{
			case PlayerType.BLOCKER : _appearancePool = GetPool<OpponentBlockerAppearancePool>(); break;
			case PlayerType.STATIC : _appearancePool = GetPool<OpponentStaticAppearancePool>(); break;
			case PlayerType.TURRET : _appearancePool = GetPool<OpponentTurretAppearancePool>(); break;
			default : _appearancePool = GetPool<OpponentNormalAppearancePool>(); break;
		}
	}

	public override bool canMove
	{
		get { return playerType != PlayerType.STATIC && playerType != PlayerType.TURRET; }
	}

	/// <summary>
	/// A turret can tackle while the ball's holder stands on its grid.
	/// </summary>
	public bool canTackle
	{
		get
		{
			return playerType == PlayerType.TURRET && ballReference != null && ballReference.hasController &&
				ballReference.controller.grid == grid;
		}
	}

	public override void Prepare()
	{
		transform.localRotation = Quaternion.Euler(0f, -90f, 0f);

		_appearance = _appearancePool.Fetch();
		_appearance.transform.parent = transform;
		_appearance.Prepare();

		gridWalk = new GridWalk(grid, path, walkPattern, startDirection);
		MoveToNode(startNode);
	}

	public override void Dispose()
	{
		if (_appearance != null)
		{
			_appearancePool.ReturnToPool(_appearance);
			_appearance = null;
		}
	}

	public void Show()
	{
		_appearance.Show();
		_appearance.TriggerEvent(AvatarEvents.SPAWN);
	}

	public void ToggleDirection()
	{
		gridWalk.ToggleDirection();
	}

	/// <summary>
	/// Decides this turn's node: a walker takes the next node of its path, and the node's population
	/// changes at once. The move itself is played by EnumerableStep.
	/// </summary>
	public void Step(Action pOnComplete)
	{
		_prevNode = node;
		didMoveThisTurn = false;

		if (canMove && gridWalk.length > 0)
		{
			gridWalk.Next(this);
			didMoveThisTurn = node != _prevNode;
		}

		if (pOnComplete != null)
		{
			pOnComplete();
		}
	}

	/// <summary>
	/// Plays the move decided by Step into the chain: everyone on the node left and the node reached
	/// slides to their places.
	/// </summary>
	public void EnumerableStep(ChainReaction pLogic)
	{
		if (!didMoveThisTurn)
			return;

		ChainReactionGroupEvent group = new ChainReactionGroupEvent();
		foreach (PlayerBase p in _prevNode.population)
		{
			group.Add(CreateMoveEventToFreeNodePosition(p, _prevNode, GameSettings.playerMoveTime));
		}
		foreach (PlayerBase p in node.population)
		{
			group.Add(CreateMoveEventToFreeNodePosition(p, node, GameSettings.playerMoveTime));
		}

		pLogic.AddAction(() => {
			isMoving = true;
			_appearance.TriggerEvent(AvatarEvents.MOVE);
		});
		pLogic.Add(group);
		pLogic.AddAction(() => isMoving = false);
	}

	/// <summary>
	/// A turret dashes to the holder's position; isMoving stays set until it arrives.
	/// </summary>
	public bool TryTackle()
	{
		if (!canTackle)
			return false;

		PlayerBase target = ballReference.controller;
		isMoving = true;
		LookAt(target.position);
		_appearance.TriggerEvent(AvatarEvents.MOVE_TACKLE);

		_motion.Clear();
		_motion.Add(new ChainReactionLerpEvent<Vector3>(transform.position, target.position, GameSettings.playerMoveTime, Vector3.Lerp, (pValue) => {
			transform.position = pValue;
		}));
		_motion.AddAction(() => isMoving = false);
		return true;
	}

	private void Update()
	{
		_motion.Update();
	}

	public override void TriggerEvent(string pEvent)
	{
		_appearance.TriggerEvent(pEvent);
	}

	/// <summary>
	/// Turns to a player that points at its node; a blocker also shows that it blocks.
	/// </summary>
	public override void React(PlayerBase pPlayer, bool pState)
	{
		if (pState && pPlayer != null)
		{
			LookAt(pPlayer.position);
			if (playerType == PlayerType.BLOCKER)
			{
				_appearance.TriggerEvent(AvatarEvents.BLOCKER_REACT);
			}
		}
	}

	public override void BallStatus(bool pStatus)
	{
		if (pStatus)
		{
			_appearance.TriggerEvent(AvatarEvents.CHEERING_TEAM);
		}
	}
}
