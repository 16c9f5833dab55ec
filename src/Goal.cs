using UnityEngine;
using RenvaTra.ProgrammableValidation;

[RequireComponent(typeof(BoxCollider))]
public class Goal : Interactable 
{
	/* Public members */
	
	public Vector3[] positions;
	/// <summary>
	/// Width and height, 8 and 4 by default.
	/// </summary>
	public float width = 8f;
	public float height = 4f;
	
	/* Public methods */
	
	public Vector3 GetRandomPosition()
	{
		// The upper bound of the integer Random.Range is exclusive, so any index from 0 to
		// Length-1 can come up. An empty array throws.
		return positions[Random.Range(0, positions.Length)];
	}
	
	/* implementation of Interactable */
	
	public override void Focus(bool pValue) {}
	public override void Lock(bool pValue) {}
	public override void LookAt(Vector3 pTarget) {}
	
	private void OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		foreach (Vector3 p in positions)
		{
			Gizmos.DrawSphere(p, .55f);
		}
	}
}
