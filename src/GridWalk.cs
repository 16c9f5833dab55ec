/*
 * Tracks a player's walk along a fixed path of grid nodes and keeps node populations in step,
 * because ChangeNode removes the player from the node it leaves and adds it to the node it enters.
 * Next advances the index in the current direction, wrapping for LOOP or bouncing for PINGPONG.
 * Peek computes the same next node without changing any state. Move jumps to any grid node and
 * resyncs the index when that node lies on the path.
 */
using UnityEngine;

public class GridWalk 
{
	public enum WalkPattern : int
	{
		LOOP = 0,
		PINGPONG = 1,
	}

	private GridNode[] _path;
	private Grid _grid;
	private int _index;
	private int _direction = 1;
	private WalkPattern _pattern;
	private GridNode _node;
	
	public GridWalk(Grid pGrid, GridNode[] pPath, WalkPattern pPattern, int pStartDirection)
	{
		_grid =  pGrid;
		_path = pPath;
		_pattern = pPattern;
		_direction = pStartDirection;
	}
	
	public int length { get { return _path.Length; } }
	
	public void ForceNode(GridNode pNode)
	{
		_node = pNode;
	}
	
	public void ToggleDirection()
	{
		_direction = _direction * -1;
	}
	
	public GridNode Peek()
	{
		// With an empty path Peek returns the current node.
		if (_path.Length == 0)
		{
			return _node;
		}
		
		int i = _index + _direction;
		
		switch (_pattern)
		{
			case WalkPattern.PINGPONG :
			{
				// PINGPONG with 4 nodes: at index 3 moving +1, i is 4 and becomes 2, the node
				// before the end.
				if (i < 0)
				{
					i = 1;
				}
				else if (i >= _path.Length)
				{
					i = _path.Length - 2;
				}

				break;
			}
			
			case WalkPattern.LOOP :
			default :
			{
				// LOOP with 4 nodes: index 3 plus 1 gives 0, and index 0 minus 1 gives 3.
				if (i < 0)
				{
					i = _path.Length - 1;
				}
				else if (i >= _path.Length)
				{
					i = 0;
				}

				break;
			}
		}
		
		return _path[i];
	}
	
	public Vector3 GetFreePosition(PlayerBase pPlayer)
	{
		return _node.GetFreePosition(pPlayer, 0);
	}
	
	public GridNode node { get { return _node; } }
	
	public void Next(PlayerBase pPlayer)
	{
		_index += _direction;
		
		switch (_pattern)
		{
			case WalkPattern.PINGPONG :
			{
				if (_index < 0)
				{
					// Bouncing also flips the direction, so later steps keep going back along the
					// path.
					_index = 1;
					_direction = 1;
				}
				else if (_index >= _path.Length)
				{
					_index = _path.Length - 2;
					_direction = -1;
				}

				break;
			}
			
			case WalkPattern.LOOP :
			default :
			{
				if (_index < 0)
				{
					_index = _path.Length - 1;
				}
				else if (_index >= _path.Length)
				{
					_index = 0;
				}

				break;
			}
		}

		ChangeNode(_path[_index], pPlayer);
	}
	
	/// <summary>
	/// A node not in the grid's connections is ignored. A grid node off the path moves the player
	/// but keeps the old index.
	/// </summary>
	public void Move(GridNode pNode, PlayerBase pPlayer)
	{
		for (int i = 0; i < _grid.connections.Length; i++)
		{
			if (_grid.connections[i] == pNode)
			{
				ChangeNode(pNode, pPlayer);
				UpdatePathIndex(pNode);
				
				break;
			}
		}
	}
	
	private void UpdatePathIndex(GridNode pNode)
	{
		for (int i = 0; i < _path.Length; i++)
		{
			if (_path[i] == pNode)
			{
				_index = i;
				break;
			}
		}
	}
	
	private void ChangeNode(GridNode pNode, PlayerBase pPlayer)
	{
		// _node is null before the first move, so that move only adds the player.
		if (_node != null)
		{
			_node.population.Remove(pPlayer);
		}
		
		_node = pNode;
		_node.population.Add(pPlayer);
	}
}
