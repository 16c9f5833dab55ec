/*
 * Destroys its whole GameObject as soon as the component wakes.
 */
using UnityEngine;

public class RemoveOnAwake : MonoBehaviour {

	public RemoveOnAwake() {
	}
	
	void Awake()
	{
		Destroy(gameObject);
	}
}
