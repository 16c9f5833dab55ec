/*
 * Returns a GameObject's existing component of type T, adding one only when none is attached.
 */
using RenvaTra.ProgrammableResource;
using UnityEngine;

public static class GameObjectExtensions
{
	public static T GetOrAddComponent<T>(this GameObject pSelf) where T:Component
	{
		T t = pSelf.GetComponent<T>();
		if(t == null) t = pSelf.AddComponent<T>();
		return t;
	}
}
