/*
 * Stand-in for Hello.Validation: components that look up their elements by path and validate once,
 * and GUI elements that find their sequence players by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CalmefenSequences;

namespace Hello
{
	public static class ArrayExtensions
	{
		/// <summary>
		/// The first element that matches, or the default.
		/// </summary>
		public static T Find<T>(this T[] pArray, Predicate<T> pMatch)
		{
			foreach (var item in pArray) if (pMatch(item)) return item;
			return default(T);
		}
	}
}

namespace Hello.Validation
{
	public class ValidationResultHandler
	{
		public readonly List<string> errors = new List<string>();
		public void AddError(string pMessage)
		{
			errors.Add(pMessage);
		}
	}

	public static class ElementPath
	{
		/// <summary>
		/// string.Empty is the object itself; "*/A/B" is the first descendant, inactive ones
		/// included, whose path ends in A/B; "A/B" is the path below the object.
		/// </summary>
		public static T Find<T>(Component pRoot, string pPath)
		{
			GameObject target = null;
			if (string.IsNullOrEmpty(pPath)) target = pRoot.gameObject;
			else if (pPath.StartsWith("*/"))
			{
				string[] tail = pPath.Substring(2).Split('/');
				target = Descendants(pRoot.transform).FirstOrDefault(t => EndsWith(t, pRoot.transform, tail))?.gameObject;
			}
			else
			{
				var t = pRoot.transform;
				foreach (var part in pPath.Split('/')) { t = t?.Find(part); }
				target = t?.gameObject;
			}
			if (target == null) return default(T);
			if (typeof(T) == typeof(GameObject)) return (T)(object)target;
			return target.GetComponent<T>();
		}

		static IEnumerable<Transform> Descendants(Transform pRoot)
		{
			for (int i = 0; i < pRoot.childCount; i++)
			{
				var child = pRoot.GetChild(i);
				yield return child;
				foreach (var d in Descendants(child)) yield return d;
			}
		}

		static bool EndsWith(Transform pNode, Transform pRoot, string[] pTail)
		{
			var t = pNode;
			for (int i = pTail.Length - 1; i >= 0; i--)
			{
				if (t == null || t == pRoot || t.name != pTail[i]) return false;
				t = t.parent;
			}
			return true;
		}
	}

	public abstract class ValidatableMonoBehaviour : MonoBehaviour
	{
		public bool isValidated { get; private set; }
		protected ValidationResultHandler validationResult { get; private set; }

		protected abstract void OnValidateComponent(ValidationResultHandler pResultHandler);

		/// <summary>
		/// An element validates itself as it wakes, unless something did so before.
		/// </summary>
		void Awake()
		{
			if (!isValidated) Validate();
		}

		/// <summary>
		/// Runs the lookups; each missing element is reported once.
		/// </summary>
		public void Validate()
		{
			validationResult = new ValidationResultHandler();
			OnValidateComponent(validationResult);
			isValidated = true;
			foreach (var e in validationResult.errors) Debug.LogError(name + ": " + e);
		}

		public T GetElement<T>(string pPath)
		{
			var found = ElementPath.Find<T>(this, pPath);
			if (found == null && validationResult != null) validationResult.AddError("no " + typeof(T).Name + " at '" + pPath + "'");
			return found;
		}
	}

	public abstract class ValidatableGUIElement : ValidatableMonoBehaviour
	{
		/// <summary>
		/// The sequence player of that name on this element or below it.
		/// </summary>
		protected CalmefenSequencePlayer ValidateCalmefenSequencePlayer(string pName)
		{
			var player = GetComponentsInChildren<CalmefenSequencePlayer>(true).FirstOrDefault(p => p.sequenceName == pName);
			if (player == null) validationResult.AddError("no sequence player named " + pName);
			return player;
		}
	}
}
