using UnityEngine;

/// <summary>
/// Interpolations beyond Mathf's.
/// </summary>
public static class Mathfx
{
	/// <summary>
	/// Eases in and out: slow at both ends, for example 0.5 gives the middle value.
	/// </summary>
	public static float Hermite(float pStart, float pEnd, float pValue)
	{
		return Mathf.Lerp(pStart, pEnd, pValue * pValue * (3.0f - 2.0f * pValue));
	}
}
