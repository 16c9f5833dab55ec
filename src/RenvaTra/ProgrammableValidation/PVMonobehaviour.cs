/*
 * A behaviour that looks up its elements in OnValidation once, before it is used: on Awake, or
 * earlier when a ValidationComponent or a caller asks.
 */
using UnityEngine;
using RenvaTra.InCommon;
using RenvaTra.ProgrammableResource;

namespace RenvaTra.ProgrammableValidation
{
	public abstract class PVMonobehaviour : MonoBehaviour
	{
		OperationResultHandler _result;

		public bool isValidated { get; private set; }

		protected abstract void OnValidation(OperationResultHandler pResultHandler);

		public void Validate()
		{
			if(isValidated) return;
			isValidated = true;
			_result = new OperationResultHandler();
			OnValidation(_result);
			foreach(string error in _result.errors)
			{
				Debug.LogError(string.Format("{0}: {1}", name, error));
			}
		}

		void Awake()
		{
			Validate();
		}

		/// <summary>
		/// Same lookup as Hello.Validation: string.Empty is this object, "*/A/B" a descendant whose
		/// path ends in A/B. A missing element is reported as a validation error.
		/// </summary>
		public T GetElement<T>(string pPath)
		{
			T element = Hello.Validation.ElementPath.Find<T>(this, pPath);
			if(element == null && _result != null)
			{
				_result.AddError(string.Format("no {0} at '{1}'", typeof(T).Name, pPath));
			}
			return element;
		}

		/// <summary>
		/// The pool asset of that type in the PRDatabase.
		/// </summary>
		public T GetPool<T>() where T : PRScriptableObject, IPRPool
		{
			return PRDatabase.GetFirstAttribute<T>();
		}
	}

	/// <summary>
	/// Validates every PVMonobehaviour on its object and below, inactive ones included, as it wakes.
	/// </summary>
	public class ValidationComponent : MonoBehaviour
	{
		void Awake()
		{
			foreach(PVMonobehaviour behaviour in GetComponentsInChildren<PVMonobehaviour>(true))
			{
				behaviour.Validate();
			}
		}
	}
}
