/*
 * Treats the GridNode children of this object as the grid's nodes and points each one back to the
 * grid. On Start it traces them in child order with an optional LineRenderer. GetNodeAt searches
 * connections, so it needs RefreshConnections to have run first.
 */
using UnityEngine;

public class Grid : MonoBehaviour 
{
	/* Public members */
	
	public GridNode[] connections;
	
	/* Public methods */
	
	public void RefreshConnections()
	{
		connections = GetComponentsInChildren<GridNode>();
		
		foreach (GridNode node in connections)
		{
			node.gridRef = this;
		}
	}
	
	/* Mono */
	
	void Start()
	{
		RefreshConnections();

		LineRenderer ln = GetComponent<LineRenderer>();
		
		if (ln != null)
		{
			// There is one vertex per node, in GetComponentsInChildren order.
			ln.SetVertexCount(connections.Length);
			
			for (int i = 0; i < connections.Length; i++)
			{
				ln.SetPosition(i, connections[i].position);
			}
		}
	}
	
	void Update () 
	{
		
	}
	
	void OnDrawGizmos()
	{
		
	}
	
	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.yellow;
		
		// Refreshing here lets the editor show current children even before Start has run.
		connections = GetComponentsInChildren<GridNode>();
		
		foreach (GridNode node in connections)
		{
			Gizmos.DrawWireSphere(node.position, GameSettings.unitQuarter);
		}
	}
	
	public void ForceDrawGizmosSelected()
	{
		OnDrawGizmosSelected();
	}
	
	public GridNode GetNodeAt(Vector3 pPosition)
	{
		foreach (GridNode node in connections)
		{
			// Unity's Vector3 == tolerates only very small differences, so a position not on a
			// node falls through to null.
			if (node.position == pPosition)
			{
				return node;
			}
		}
		
		return null;
	}
}
