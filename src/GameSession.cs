/*
 * Holds the state of one match and turns a player's input into moves, passes and shots. Move and
 * Pass do not move anything themselves: they set action states, targets and the ball's receiver,
 * and other code carries these out. Step counts the turn and reports the total through OnGameStep.
 * SelectPlayer passes the selection to the interaction object, and that object's locked position
 * then drives GetInteractedPlayer, GetInteractedNode and CheckInteractionOutOfBounds. The ball,
 * goal, goalkeeper, interaction and the node and player arrays must all be assigned before use,
 * because no method checks them for null.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameSession
{
	public System.Action OnGameSuccess;
	public System.Action OnGameFail;
	public System.Action OnGameScore;
	public System.Action OnGameScoreBegin;
	public System.Action<int> OnGameStep;
	public System.Action<bool> OnGameChangeInteraction;

	public GameObject root;
	public PlayerBase selectedPlayer;
	public GridNode[] interactableNodes {get;set;}
	public Arena arena {get; set;}
	public ArenaCamera camera {get; set;}
	public GameInteraction interaction;

	public bool levelComplete {get; set;}
	public bool levelFail {get; set;}
	public int turns {get; set;}
	public bool isExecutingSuperShot {get; set;}

	// entities
	public Ball ball {get; set;}
	public Goal goal {get; set;}
	public Player[] players {get;set;}
	public Opponent[] opponents{get;set;}
	public Goalkeeper goalkeeper {get;set;}
	public Player[] interactablePlayers{get;set;}

	/// <summary>
	/// A handler must be subscribed to OnGameStep before this is called, because Invoke is called
	/// on the delegate directly.
	/// </summary>
	public void Step()
	{
		turns++;
		OnGameStep.Invoke(turns);
	}

	/// <summary>
	/// Only a node listed in the player's grid connections is accepted, and the player's own node
	/// returns false. BallMovedLastTurn becomes true only when the mover controls the ball, so the
	/// ball travels with this move.
	/// </summary>
	public bool Move(PlayerBase pPlayer, GridNode pNode)
	{
		if(pPlayer.node == pNode)
			return false;

		foreach(var node in pPlayer.grid.connections)
		{
			if(node == pNode)
			{
				pPlayer.action = PlayerBase.State.MOVE;
				pPlayer.targetNode = pNode;

				if(ball.IsControlledBy(pPlayer))
				{
					ball.BallMovedLastTurn = true;
				}
				else
				{
					ball.BallMovedLastTurn = false;
				}

				return true;
			}
		}

		return false;
	}

	public void OpponentToggle()
	{
		foreach(var s in opponents)
		{
			s.ToggleDirection();
		}
	}

	/// <summary>
	/// The ball validates the pass against the receiver's position. When both players stand on PASS
	/// nodes the passer gets PASS_LONG, otherwise PASS_SHORT. On failure only the receiver changes,
	/// to WAIT, and the passer and ball are left as they were.
	/// </summary>
	public bool Pass(PlayerBase pPasser, PlayerBase pReciever)
	{
		var succeed = ball.ValidatePass(pReciever.position);

		if(succeed)
		{
			if(pPasser.node.nodeType == GridNode.NodeType.PASS && pReciever.node.nodeType == GridNode.NodeType.PASS)
			{
				pPasser.action = PlayerBase.State.PASS_LONG;
			}
			else
			{
				pPasser.action = PlayerBase.State.PASS_SHORT;
			}

			pReciever.action = PlayerBase.State.PASS_RECIEVE;

			ball.action = Ball.State.PASS;
			pReciever.LookAt(pPasser.node.position);
			ball.SetReciever(pReciever);
			ball.BallMovedLastTurn = true;
		}
		else
		{
			pReciever.action = PlayerBase.State.WAIT;
		}

		return succeed;
	}

	/// <summary>
	/// Runs the same check as Shoot but changes no state.
	/// </summary>
	public bool canScore
	{
		get
		{
			return ball.ValidateShot(goal.transform.position);
		}
	}

	/// <summary>
	/// On success the level is marked complete at once, while the shot is only started. Its aim
	/// point comes from goal.GetRandomPosition.
	/// </summary>
	public bool Shoot()
	{
		var succeed = ball.ValidateShot(goal.transform.position);

		if(succeed)
		{
			ball.Shoot(goal.GetRandomPosition(), goalkeeper);
			levelComplete = true;
		}

		return succeed;
	}

	public Player GetPlayerClosestToBall(Player[] pPlayers)
	{
		return GetPlayerClosestToPosition(pPlayers, ball.transform.position);
	}

	public Player GetPlayerClosestToInput(Player[] pPlayers)
	{
		return GetPlayerClosestToPosition(pPlayers, interaction.currentPosition);
	}

	/// <summary>
	/// Linear scan using a strict comparison, so on a tie the earlier player in the array wins. An
	/// empty array returns null.
	/// </summary>
	public Player GetPlayerClosestToPosition(Player[] pPlayers, Vector3 pPosition)
	{
		Player closestPlayer = null;
		var closest = float.MaxValue;
		foreach(var p in pPlayers)
		{
			var distance = Vector3.Distance(p.transform.position, pPosition);
			if(distance < closest)
			{
				closest = distance;
				closestPlayer = p;
			}
		}

		return closestPlayer;
	}

	public void SelectPlayer(PlayerBase pPlayer)
	{
		selectedPlayer = pPlayer;

		if(pPlayer != null)
		{
			interaction.Select(pPlayer);
		}
		else
		{
			interaction.Deselect();
		}
	}

	/// <summary>
	/// Uses the locked position, whereas GetPlayerClosestToInput uses interaction.currentPosition.
	/// </summary>
	public Vector3 inputPosition
	{
		get
		{
			return this.interaction.lockedPosition;
		}
	}

	/// <summary>
	/// Returns the first player in list order within interactionReleaseLimit of the locked input,
	/// skipping pPlayer, or null if there is none.
	/// </summary>
	public Player GetInteractedPlayer(PlayerBase pPlayer, List<Player> pList)
	{
		foreach(var p in pList)
		{
			if(p == pPlayer)
				continue;

			if(Vector3.Distance(p.position, inputPosition) <= GameSettings.interactionReleaseLimit)
			{
				return p;
			}
		}

		return null;
	}

	/// <summary>
	/// A node must lie within the release limit of the input and also within 1.25 ×
	/// interactionLimit of the player's node. For example, with interactionLimit 2 the node must be
	/// at most 2.5 units away. The node that the player's gridWalk occupies is skipped.
	/// </summary>
	public GridNode GetInteractedNode(PlayerBase pPlayer, List<GridNode> pList)
	{
		foreach(var p in pList)
		{
			if(p == pPlayer.gridWalk.node)
				continue;

			if(Vector3.Distance(p.position, inputPosition) <= GameSettings.interactionReleaseLimit)
			{
				if(Vector3.Distance(p.position, pPlayer.node.position) <= GameSettings.interactionLimit * 1.25f)
					return p;
			}
		}

		return null;
	}

	public void DrawGizmos()
	{
		if(selectedPlayer != null)
		{
			Gizmos.color = Color.cyan;
			Gizmos.DrawWireSphere(selectedPlayer.position, GameSettings.interactionDistance);
		}
	}

	public bool CheckInteractionOutOfBounds(PlayerBase pPlayer)
	{
		return Vector3.Distance(pPlayer.position, inputPosition) > GameSettings.interactionLimit;
	}

	/// <summary>
	/// selectedPlayer must be set. The result is empty when it cannot move. Otherwise a node is
	/// kept when it is another node on the same grid, in range, and free of blockers. When the
	/// player's own node has a blocker, the target must also be unpopulated.
	/// </summary>
	public List<GridNode> GetInteractableNodes()
	{
		var list = new List<GridNode>();

		if(!selectedPlayer.canMove)
			return list;

		foreach(var node in interactableNodes)
		{
			if(node != selectedPlayer.node)
			{
				if(node.gridRef == selectedPlayer.grid)
				{
					if(node.inRange(selectedPlayer.node, GameSettings.interactionDistance, false))
					{
						if(!node.hasBlocker && !(selectedPlayer.node.hasBlocker && node.population.Count > 0))
						{
							if(selectedPlayer.playerType == PlayerBase.PlayerType.DRIBBLER)
							{
								list.Add(node);
							}
							else
							{
								list.Add(node);
							}
						}
					}
				}
			}
		}

		return list;
	}

	/// <summary>
	/// Returns a list only while the selected player controls the ball. When both stand on PASS
	/// nodes, a player is added regardless of distance. Otherwise the player must be a different
	/// one within interactionDistance.
	/// </summary>
	public List<Player> GetInteractablePlayers()
	{
		List<Player> list = new List<Player>();
		if(ball.IsControlledBy(selectedPlayer))
		{
			foreach(var player in interactablePlayers)
			{
				if(selectedPlayer.node.nodeType == GridNode.NodeType.PASS && player.node.nodeType == GridNode.NodeType.PASS)
				{
					list.Add(player);
				}
				else
				{
					if(player != selectedPlayer)
					{
						if(selectedPlayer.node.inRange(player.node, GameSettings.interactionDistance, true))
						{
							list.Add(player);
						}
					}
				}
			}
		}

		return list;
	}

	// long interaction
	private bool _futureInputExists;
	private Vector3 _futureInput;
	/// <summary>
	/// Must be called every frame, because GetMouseButtonDown and GetMouseButtonUp are true only in
	/// the frame of the press or release.
	/// </summary>
	public void CheckForFutureInput()
	{
		if(Input.GetMouseButtonDown(0))
		{
			_futureInput = Input.mousePosition;
			_futureInputExists = true;

		}

		if(Input.GetMouseButtonUp(0))
		{
			_futureInputExists = false;
		}
	}

	public bool futureInputExists
	{
		get
		{
			return _futureInputExists;
		}	
	}

	public Vector3 futureInput
	{
		get
		{
			return _futureInput;
		}	
	}

	public void ResetFuture()
	{
		_futureInputExists = false;
	}

	/// <summary>
	/// Returns the first player in array order whose hasBall is set, or null.
	/// </summary>
	public Player GetPlayerWithBall()
	{
		foreach(var p in players)
		{
			if(p.hasBall)
			{
				return p;
			}
		}

		return null;
	}
}
