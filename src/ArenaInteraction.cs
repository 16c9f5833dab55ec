using UnityEngine;

/// <summary>
/// The pointer over the arena: whether it is held down and how far it moved this frame, in
/// screen pixels, for dragging the camera.
/// </summary>
public class ArenaInteraction : MonoBehaviour
{
	public bool MouseDown { get; private set; }
	public Vector3 MouseDelta { get; private set; }

	private Vector3 _lastPosition;

	private void Update()
	{
		Vector3 position = Input.mousePosition;
		MouseDown = Input.GetMouseButton(0);
		MouseDelta = MouseDown && !Input.GetMouseButtonDown(0) ? position - _lastPosition : Vector3.zero;
		_lastPosition = position;
	}
}
