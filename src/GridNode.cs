using System.Collections.Generic;
using UnityEngine;
using RenvaTra.ProgrammableResource;

/// <summary>
/// A spot on a grid that players and opponents stand on. Its look comes from the NodeGraphicsPool.
/// </summary>
public class GridNode : Interactable
{
	public enum NodeType
	{
		DEFAULT,
		SHOOT,
		TOGGLE,
		PASS
	}

	public NodeType nodeType = NodeType.DEFAULT;

	[HideInInspector]
	public Grid gridRef;

	/// <summary>
	/// Everyone standing on the node, in the order they arrived.
	/// </summary>
	public List<PlayerBase> population = new List<PlayerBase>();

	private GridNodeGraphics _graphics;

	/// <summary>
	/// A blocker on the node keeps others off it.
	/// </summary>
	public bool hasBlocker
	{
		get { return population.Exists(p => p.playerType == PlayerBase.PlayerType.BLOCKER); }
	}

	/// <summary>
	/// Within pDistance of pNode; unless pAllowDiagonal, also on the same row or column, so moves
	/// follow the grid's lines.
	/// </summary>
	public bool inRange(GridNode pNode, float pDistance, bool pAllowDiagonal)
	{
		Vector3 delta = pNode.position - position;
		if(delta.magnitude > pDistance)
			return false;

		return pAllowDiagonal || Mathf.Abs(delta.x) < 0.01f || Mathf.Abs(delta.z) < 0.01f;
	}

	/// <summary>
	/// Where pPlayer stands on the node: the centre when alone, otherwise a place on a small ring
	/// given by its turn in the population plus pOffset.
	/// </summary>
	public Vector3 GetFreePosition(PlayerBase pPlayer, int pOffset)
	{
		int count = Mathf.Max(population.Count, 1);
		if(count == 1)
			return position;

		int index = population.IndexOf(pPlayer) + pOffset;
		float angle = index * Mathf.PI * 2f / count;
		return position + new Vector3(Mathf.Cos(angle), 0f, Mathf.Sin(angle)) * GameSettings.unitQuarter;
	}

	public void Show()
	{
		if(_graphics == null)
		{
			_graphics = PRDatabase.GetFirstAttribute<NodeGraphicsPool>().Fetch();
			_graphics.transform.parent = transform;
			_graphics.transform.localPosition = Vector3.zero;
		}
		_graphics.SetState(nodeType, new bool[] {
			HasNeighbour(Vector3.forward), HasNeighbour(Vector3.right * -1f), HasNeighbour(Vector3.right), HasNeighbour(Vector3.back)
		});
		_graphics.Show();
	}

	public void Hide()
	{
		if(_graphics != null)
		{
			_graphics.Hide();
		}
	}

	private bool HasNeighbour(Vector3 pDirection)
	{
		foreach(GridNode node in gridRef.connections)
		{
			if(node != this && inRange(node, GameSettings.interactionLimit * 1.25f, false) &&
			   Vector3.Dot((node.position - position).normalized, pDirection) > 0.9f)
				return true;
		}
		return false;
	}

	public override void Focus(bool pValue)
	{
		if(_graphics != null)
		{
			_graphics.Focus(pValue);
		}
	}

	public override void Lock(bool pValue)
	{
		if(_graphics != null)
		{
			_graphics.Lock(pValue);
		}
	}

	public override void LookAt(Vector3 pTarget)
	{
		transform.LookAt(new Vector3(pTarget.x, position.y, pTarget.z));
	}
}
