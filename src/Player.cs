/*
 * Player piece on the grid. It fetches a look from a pool chosen by player type and moves to its
 * start node. Each turn runs through EnumerableStep, which acts on the current action, waits for
 * the move and any ball step, checks the node reached and then resets the action. Passes step the
 * ball at once, while a shot waits for its animation to call OnGoal. Dispose gives the look back
 * to its pool.
 */
using UnityEngine;
using System;
using System.Collections;
using RenvaTra.InCommon;
using RenvaTra.ChainReaction;
using RenvaTra.ApplicationStates;

public class Player : PlayerBase, IStepAgent 
{
	// Delegates

	public Action OnBallShot;
	public Action<PlayerBase, InteractionState.State> OnInteract;
	/// <summary>
	/// Starting as an empty lambda lets ValidateTargetNode call it without a null check.
	/// </summary>
	public Action<Message> OnMessage = (Message pMessage) => {};
	
	// Private members


	private AppearancePool _appearancePool;
	CharacterAppearance _appearance;
	/// <summary>
	/// True while a ball step is in flight; EnumerableStep does not finish the turn until it
	/// clears.
	/// </summary>
	bool _ballStepInAction;
    
    
    public class InteractionState
    {
	    public enum State : int
		{
			DOWN = 0,
			UP = 1,
		}
	}
	
	public enum Message : int
	{
		NONE = 0,
		TOGGLE = 1,
	}
	
	#region Validation
	
	protected override void OnValidation (OperationResultHandler pResultHandler)
    {
	    base.OnValidation(pResultHandler);
	    
	    // A player type with no case of its own, such as SLENDER, takes the normal look.
	    switch (playerType)
	    {
		    case PlayerType.BLOCKER : _appearancePool = this.GetPool<PlayerBlockerAppearancePool>(); break;
		    case PlayerType.NORMAL : _appearancePool = this.GetPool<PlayerNormalAppearancePool>(); break;
		    case PlayerType.DRIBBLER : _appearancePool = this.GetPool<PlayerDribblerAppearancePool>(); break;
		    case PlayerType.STATIC : _appearancePool = this.GetPool<PlayerStaticAppearancePool>(); break;
		    default : _appearancePool = this.GetPool<PlayerNormalAppearancePool>(); break;
	    }
    }

    #endregion

    /// <summary>
    /// Prepare must run first, since _appearance is set only there.
    /// </summary>
    public void Show()
    {
	    _appearance.Show();
	    _appearance.TriggerEvent(AvatarEvents.SPAWN);
    }

	public override void Prepare ()
	{
		transform.localRotation = Quaternion.Euler(0f, 90f, 0f);
		
		// The look is parented to this player before its Prepare resets the local pose, so that
		// reset is relative to the player.
		_appearance = _appearancePool.Fetch();
		_appearance.transform.parent = transform;
		_appearance.Prepare();
		
		#region Create default collider
		
		// A 4 by 1 by 4 trigger box, centred half a unit up, is added only when no collider
		// exists, so repeated Prepare calls add no extra colliders.
		if (collider == null)
		{
			var boxCollider = gameObject.AddComponent<BoxCollider>();
			boxCollider.center = new Vector3(0f, 0.5f, 0f);
			boxCollider.size = new Vector3(4f, 1f, 4f);
			boxCollider.isTrigger = true;
		}
		
		#endregion
		
		MoveToNode(startNode);
	}

	public override void Dispose ()
	{
		// The reference is cleared after the return, so a second Dispose does nothing.
		if (_appearance != null)
		{
			_appearancePool.ReturnToPool(_appearance);
			_appearance = null;
		}
	}
	
	private void BallStep()
	{
		_ballStepInAction = true;
		ballReference.Step(() => { _ballStepInAction = false; });
	}

	/// <summary>
	/// Runs as the shoot animation's callback. It steps the ball, then fires OnBallShot once and
	/// clears it, so a later shot needs a new subscriber.
	/// </summary>
	private void OnGoal()
	{
		BallStep();
		
		if (OnBallShot != null)
		{
			OnBallShot();
			OnBallShot = null;
		}
	}
	
	public void Step(Action pOnComplete)
	{
		
	}
	
	public IEnumerator EnumerableStep()
	{
		// Cleared at the start of every turn and set again only in the MOVE case.
		didMoveThisTurn = false;
		
		GridNode prevNode = null;
		GridNode nextNode = null;
		
		ChainReactionGroupEvent moveEventGroup = null;

		switch (action)
		{
			case State.WAIT :
			{
				
				break;
			}
			
			case State.PASS_RECIEVE :
			{
				break;
			}
			
			// A pass steps the ball immediately and plays the matching animation; the end of the
			// turn waits for that ball step.
			case State.PASS_SHORT :
			{
				BallStep();
				_appearance.TriggerEvent(AvatarEvents.PASS_SHORT);
				
				break;
			}
			
			case State.PASS_LONG :
			{
				BallStep();
				_appearance.TriggerEvent(AvatarEvents.PASS_LONG);
				
				break;
			}
			
			case State.SHOOT :
			{
				LookAt(ballReference.ShootTarget);
				
				// The ball is placed at the foot before the shoot animation. It only steps once
				// the animation calls OnGoal, and the turn waits for that step from here on.
				ballReference.Move(ballPosition, false);
				_ballStepInAction = true;
				_appearance.TriggerEvent(AvatarEvents.SHOOT, OnGoal);

				break;
			}
			
			case State.MOVE :
			{
				prevNode = node;
				nextNode = targetNode;
				
				isMoving = true;
				didMoveThisTurn = true;
				
				// After this call the player is already in nextNode's population and out of
				// prevNode's, so the loops below re-space both nodes, this player included.
				gridWalk.Move(targetNode, this);
				
				moveEventGroup = new ChainReactionGroupEvent();

				// A dribbler with the ball plays Dribble, and pieces on the destination node shift
				// over playerDribbleTime instead of playerMoveTime.
				if (hasBall && playerType == PlayerType.DRIBBLER)
				{
					_appearance.TriggerEvent(AvatarEvents.DRIBBLE);
					GameAudio.MoveWithBall();
					
					foreach (var p in prevNode.population)
					{
						moveEventGroup.Add(CreateMoveEventToFreeNodePosition(p, prevNode, GameSettings.playerMoveTime));
					}
					
					foreach (var p in nextNode.population)
					{
						moveEventGroup.Add(CreateMoveEventToFreeNodePosition(p, nextNode, GameSettings.playerDribbleTime));
					}
				}
				else
				{
					_appearance.TriggerEvent(AvatarEvents.MOVE);
					GameAudio.Move();
					
					foreach (var p in prevNode.population)
					{
						moveEventGroup.Add(CreateMoveEventToFreeNodePosition(p, prevNode, GameSettings.playerMoveTime));
					}
					
					foreach (var p in nextNode.population)
					{
						moveEventGroup.Add(CreateMoveEventToFreeNodePosition(p, nextNode, GameSettings.playerMoveTime));
					}
				}
				
				// isMoving stays true until the enumerator is resumed past the yielded move group.
				yield return moveEventGroup;

				isMoving = false;
				
				break;
			}
		}
		
		// Polls once per resume until the ball's completion clears the flag. For a shot, OnGoal
		// sets it again when it steps the ball, so the turn also waits for that step.
		while (_ballStepInAction)
		{
			yield return null;
		}

		// The check reads node, the node now occupied, not targetNode itself.
		if (targetNode != null)
		{
			ValidateTargetNode();
		}

		ResetAction();

		targetNode = null;
	}
	
	private void ValidateTargetNode()
	{
		switch (node.nodeType)
		{
			case GridNode.NodeType.TOGGLE :
			{
				OnMessage(Message.TOGGLE);
				break;
			}
			
			case GridNode.NodeType.SHOOT :
			{
				if (hasBall)
				{
					// On a shoot node with the ball, the player turns toward +X, two units ahead.
					LookAt(transform.position + (Vector3.right * 2f));
				}
				
				break;
			}
		}
	}
	
	public override void TriggerEvent(string pEvent)
	{
		_appearance.TriggerEvent(pEvent);
	}
	
	public void RecieveTackle()
	{
		_appearance.ChangePlatform(false);
		// A tackled player goes back to the normal platform and plays Fall or CryBaby at random.
		TriggerRandomEvent(AvatarEvents.FALL, AvatarEvents.CRY_BABY);
		GameAudio.RecieveTackle();
	}

	protected override void OnDrawGizmos ()
	{
		base.OnDrawGizmos();
		
		Gizmos.color = Color.cyan;
		Gizmos.DrawLine(position, position + (transform.forward * 4f));
	}
	
	/// <summary>
	/// Player types without an icon here, such as NORMAL, use the base icon.
	/// </summary>
	protected override string customGizmoIcon
	{
		get
		{
			switch (playerType)
			{
				case PlayerType.BLOCKER : return "Gizmo-Player-Blocker.psd";
				case PlayerType.SLENDER : return "Gizmo-Player-Slender.psd";
				case PlayerType.DRIBBLER : return "Gizmo-Player-Dribbler.psd";
				case PlayerType.STATIC : return "Gizmo-Player-Static.psd";
				
				default :
				{
					return base.customGizmoIcon;
				}
			}
		}
	}

	public override void React (PlayerBase pPlayer, bool pState)
	{
	}
	
	/// <summary>
	/// Only blockers switch platform: true shows the alternative platform, false the normal one.
	/// </summary>
	public override void BallStatus(bool pStatus)
	{
		if (playerType == PlayerType.BLOCKER)
		{
			_appearance.ChangePlatform(pStatus);
		}
	}
}
