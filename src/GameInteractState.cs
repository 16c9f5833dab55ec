/*
 * Runs the player's input phase of a turn. Begin shoots at once if the ball is on a SHOOT node;
 * otherwise it activates everyone, replays input buffered during the previous animations and hooks
 * target highlighting. While a player is held, Update picks a nearby teammate or node as the
 * target. On release, a teammate target triggers a pass and a node target a move, and a valid one
 * starts GameStepState. End unhooks the handler and deactivates everyone.
 */
using RenvaTra.ApplicationStates;
using System.Collections.Generic;
using UnityEngine;

public class GameInteractState : GameBaseState
{
	/// <summary>
	/// Set only at the end of Begin, so an early exit for a shot leaves mouse input unread.
	/// </summary>
	private bool _enableValidation = false;
	private IInteractable _lastInteraction = null;
	private List<GridNode> _interactableNodes;
	private List<Player> _interactablePlayers;
	/// <summary>
	/// Last target picked during the drag, kept while the pointer strays more than 1.5 units from
	/// the held player.
	/// </summary>
	private IInteractable _fallbackInteraction;

	public GameInteractState() {}

	public override void Begin()
	{
		if(session.ball.node.nodeType == GridNode.NodeType.SHOOT && session.Shoot()) {
			ChangeState(new GameScoreState());
			return;
		}
		
		session.OnGameChangeInteraction(true);

		foreach(Player p in session.players)
		{
			p.OnInteract = OnInteract;
			p.Activate();
		}
		
		foreach(Opponent p in session.opponents)
		{
			p.Activate();
		}
		
		// A buffered screen position is replayed as a press on the player under it, then cleared
		// so it is replayed only once.
		if(session.futureInputExists) {
			Player player = ValidateInteraction(session.futureInput);
			
			if(player != null) {
				OnInteract(player, Player.InteractionState.State.DOWN);
			}
			
			session.ResetFuture();
		}		
		
		_enableValidation = true;
		
		// Unhighlights the previous target before highlighting the new one.
		session.interaction.OnChangeTarget = (IInteractable pTarget) => {
			if(_lastInteraction != null)
			{
				React(_lastInteraction, false);
				_lastInteraction = null;
			}
			if(pTarget != null)
			{
				React(pTarget, true);
			}
			_lastInteraction = pTarget;
		};
	}

	/// <summary>
	/// A node and a player both resolve to one node's occupants, and each reacts to the selected
	/// player; other target types are ignored.
	/// </summary>
	private void React(IInteractable pInteractable, bool pValue)
	{
		if(pInteractable is GridNode)
		{
			foreach(PlayerBase p in (pInteractable as GridNode).population)
			{
				p.React(session.selectedPlayer, pValue);
			}
		}
		else if(pInteractable is PlayerBase)
		{
			foreach(PlayerBase p in (pInteractable as PlayerBase).node.population)
			{
				p.React(session.selectedPlayer, pValue);
			}
		}
	}

	public override void End()
	{	
		session.interaction.OnChangeTarget = null;
		
		foreach(Player p in session.players)
		{
			p.Deactivate();
		}
		
		foreach(Opponent p in session.opponents)
		{
			p.Deactivate();
		}
	}

	/// <summary>
	/// UP reuses the lists cached on DOWN, so a release needs a prior press; the target is read
	/// before the selection and target are cleared.
	/// </summary>
	private void OnInteract(PlayerBase pPlayer, Player.InteractionState.State pState)
	{
		switch(pState)
		{
			case Player.InteractionState.State.DOWN:
			// Select player
				session.SelectPlayer(pPlayer);
				session.camera.LockCamera = true;
				
				_interactableNodes = session.GetInteractableNodes();
				_interactablePlayers = session.GetInteractablePlayers();
				
				// Focus
				foreach(GridNode n in _interactableNodes)
				{
					n.Focus(true);
				}
				
				foreach(Player p in _interactablePlayers)
				{
					p.Focus(true);
					p.LookAt(session.selectedPlayer.node.position);
				}
				break;
			
			case Player.InteractionState.State.UP:
				session.camera.LockCamera = false;
				// Defocus
				foreach(GridNode n in _interactableNodes)
				{
					n.Focus(false);
				}
				
				foreach(Player p in _interactablePlayers)
				{
					p.Focus(false);
				}
				
				// Check if we have target in interaction
				IInteractable target = session.interaction.currentTarget;
				
				session.SelectPlayer(null);
				session.interaction.Target(null);
				
				// Check if Target is Player, or Node
				bool validAction = false;
				
				if(target is Player)
				{
				// If player, pass
					Player player = target as Player;
					// A pass also needs the released player to hold the ball; a failed pass or
					// move leaves the state waiting for new input.
					validAction = player != null && pPlayer.hasBall && session.Pass(pPlayer, player);
				}
				else if(target is GridNode)
				{
				// if grid, move
					GridNode node = target as GridNode;
					validAction = node != null && session.Move(pPlayer, node);
				}
				
				if(validAction)
				{
					ChangeState(new GameStepState());
				}
				break;
		}
	}
	
	/// <summary>
	/// Casts up to 100 units from the camera through the screen point against the Player layer
	/// only; returns null on a miss or when the hit object has no Player component.
	/// </summary>
	private Player ValidateInteraction(Vector3 pPosition)
	{
		Ray ray = Camera.main.ScreenPointToRay(pPosition);
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit, 100f, 1 << LayerMask.NameToLayer("Player")))
		{
			return hit.collider.gameObject.GetComponent<Player>();
		}
		return null;
	}

	private void ValidateInput()
	{
		if(Input.GetMouseButtonDown(0))
		{
			Player player = ValidateInteraction(Input.mousePosition);
			
			if(player != null)
				{
					OnInteract(player, Player.InteractionState.State.DOWN);
				}
		}
		if(Input.GetMouseButtonUp(0) && session.selectedPlayer != null)
		{
			OnInteract(session.selectedPlayer, Player.InteractionState.State.UP);
		}
	}
	
	public override void Update()
	{
		// A pending super shot overrides input this frame; the flag is cleared so it fires once.
		if(session.isExecutingSuperShot)
		{
			session.isExecutingSuperShot = false;
			ChangeState(new GameSuperShotState());
			return;
		}
		
		if(_enableValidation) 
		{
			ValidateInput();
		}
		
		session.interaction.Update();
		
		if(session.selectedPlayer != null)
		{
			// get interacted node
			GridNode newNode = session.GetInteractedNode(session.selectedPlayer, _interactableNodes);
			Player newPlayer = session.GetInteractedPlayer(session.selectedPlayer, _interactablePlayers);
			
			// A teammate wins over a node; PASS_LONG is used only when holder and receiver both
			// stand on PASS nodes, otherwise PASS_SHORT.
			if(newPlayer != null  && newPlayer != session.selectedPlayer) 
			{
				if(session.selectedPlayer.node.nodeType == GridNode.NodeType.PASS && newPlayer.node.nodeType == GridNode.NodeType.PASS)
				{
					session.interaction.SetType(PlayerBase.State.PASS_LONG);
				}
				else 
				{
					session.interaction.SetType(PlayerBase.State.PASS_SHORT);
				}
				
				_fallbackInteraction = newPlayer;
				session.interaction.Target(newPlayer);
				
				session.selectedPlayer.LookAt(newPlayer.position);
				newPlayer.LookAt(session.selectedPlayer.position);
				
				if(session.ball.IsControlledBy(session.selectedPlayer)) {
					session.ball.transform.position = session.selectedPlayer.ballPosition;
				}
			}
			else if(newNode != null && (newNode.gridRef == session.selectedPlayer.grid))
			{
				_fallbackInteraction = newNode;
				session.interaction.SetType(PlayerBase.State.MOVE);
				session.interaction.Target(newNode);
				
				session.selectedPlayer.LookAt(newNode.position);
				
				if(session.ball.IsControlledBy(session.selectedPlayer)) {
					session.ball.transform.position = session.selectedPlayer.ballPosition;
				}
			} 
			else 
			{
				// Example: with a fallback set, a pointer 2 units away keeps the fallback as
				// target; at 1 unit both the target and the fallback are cleared.
				float dist = Vector3.Distance(session.inputPosition, session.selectedPlayer.position);
				if(_fallbackInteraction != null && dist > 1.5f) {
					session.interaction.Target(_fallbackInteraction);
				} else {	
					session.interaction.Target(null);
					_fallbackInteraction = null;
				}
			}
		}
		else
		{
			session.interaction.Target(null);
			_fallbackInteraction = null;
		}
	}
	
	public override void OnDrawGizmos()
	{
		if(session.selectedPlayer == null) { return; }
		
		Gizmos.color = Color.red;
		foreach(GridNode n in _interactableNodes)
		{
			Gizmos.DrawLine(session.selectedPlayer.position, n.position);
		}
		
		foreach(Player p in _interactablePlayers)
		{
			Gizmos.DrawLine(session.selectedPlayer.position, p.position);
		}
	}
}
