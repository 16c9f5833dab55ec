/*
 * Editor markers for a path node: a cyan sphere of radius 0.5, plus a green one of radius 0.3 when
 * selected.
 */
using UnityEngine;

public class MovePathNode : MonoBehaviour 
{
	void OnDrawGizmos()
	{
		Gizmos.color = Color.cyan;
		Gizmos.DrawSphere(transform.position, 0.5f);
	}
	
	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.green;
		
		Gizmos.DrawSphere(transform.position, 0.3f);
	}
}
