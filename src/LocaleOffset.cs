using UnityEngine;

/// <summary>
/// Moves a text mesh by the current locale's font offset, always measured from where it started.
/// </summary>
public class LocaleOffset : MonoBehaviour
{
	private bool _hasOrigin;
	private Vector3 _origin;

	public void ApplyOffset(Vector3 pOffset)
	{
		if (!_hasOrigin)
		{
			_origin = transform.localPosition;
			_hasOrigin = true;
		}
		transform.localPosition = _origin + pOffset;
	}
}
