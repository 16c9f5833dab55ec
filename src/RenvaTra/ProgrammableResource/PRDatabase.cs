/*
 * Gives typed lookup over one ScriptableObject asset that holds a list of resources. The asset is
 * loaded lazily from Resources under the name "PRDatabase". Every static helper goes through
 * instance, so if the asset is absent instance is null and the lookups throw.
 */
using RenvaTra.ProgrammableResource;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace RenvaTra.ProgrammableResource
{
	public class PRDatabase : ScriptableObject
	{
		private static PRDatabase _instance;

		public List<PRScriptableObject> attributes;

		/// <summary>
		/// Cached after the first load. Unity's overloaded null check also triggers a reload if the
		/// cached asset was destroyed.
		/// </summary>
		public static PRDatabase instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = Resources.Load("PRDatabase") as PRDatabase;
				}
			
				return _instance;
			}
		}

		public static T GetAttribute<T>(string pName) where T : PRScriptableObject
		{
			return GetFirstAttribute<T>(p => p.name == pName);
		}

		public static T GetFirstAttribute<T>() where T : PRScriptableObject
		{
			return instance.attributes.Find(p => p is T) as T;
		}

		/// <summary>
		/// Returns the first entry that is of type T and satisfies the predicate, or null.
		/// </summary>
		public static T GetFirstAttribute<T>(System.Predicate<T> pPredicate) where T : PRScriptableObject
		{
			return instance.attributes.Find(p => p is T && pPredicate(p as T)) as T;
		}

		public static IEnumerable<T> GetAll<T>() where T : PRScriptableObject
		{
			foreach(var a in instance.attributes)
			{
				if(a is T)
				{
					yield return a as T;
				}
			}
		}
	}
}
