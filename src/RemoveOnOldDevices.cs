/*
 * A component with no members beyond an empty constructor.
 */
using UnityEngine;

public class RemoveOnOldDevices : MonoBehaviour {

	public RemoveOnOldDevices() {
	}
}
