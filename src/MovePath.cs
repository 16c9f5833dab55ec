/*
 * Walks back and forth along the MovePathNode children. Next steps the index and bounces at either
 * end, and currentPosition returns that node's world position. Nodes are gathered in Start, so
 * neither member works before then.
 */
using UnityEngine;

public class MovePath : MonoBehaviour 
{
	private MovePathNode[] _nodes;
	private int _index;
	private int _direction = 1;
	
	public int length { get { return _nodes.Length; } }

	public Vector3 currentPosition
	{
		get
		{
			return _nodes[_index].transform.position;
		}
	}	

	void Start () 
	{
		_nodes = GetComponentsInChildren<MovePathNode>();
	}
	
	public void Next()
	{
		_index += _direction;
		
		// With 3 nodes, index 2 plus 1 gives 3, which becomes 1 with direction -1.
		if (_index < 0)
		{
			Debug.Log("--");
			_index = 1;
			_direction = 1;
		}
		else if (_index >= _nodes.Length)
		{
			Debug.Log("++");
			_index = _nodes.Length - 2;
			_direction = -1;
		}
	}
	
	void OnDrawGizmos () 
	{
		Gizmos.color = Color.cyan;
		
		MovePathNode[] nodes = GetComponentsInChildren<MovePathNode>();
		
		for (int i = 0; i < nodes.Length; i++)
		{
			// Drawing gizmos also renames the nodes Node-1, Node-2 and so on, in child order.
			nodes[i].name = "Node-" + (i + 1);

			if (i > 0)
			{
				Gizmos.DrawLine(nodes[i - 1].transform.position, nodes[i].transform.position);
			}
		}
	}
}
