/*
 * Resource assets in the PRDatabase, and pools of prefab instances. A pool keeps its instances on a
 * PRPoolHome object that outlives scene loads: Fetch hands out a pooled instance or a new one made
 * from the prefab, and ReturnToPool takes it back.
 */
using UnityEngine;
using RenvaTra.InCommon;

namespace RenvaTra.ProgrammableResource
{
	public abstract class PRScriptableObject : ScriptableObject
	{
		/// <summary>
		/// Called when the asset is generated; an asset with derived values overrides it to set them.
		/// </summary>
		public virtual void OnGenerate(OperationResultHandler pHandler)
		{
		}
	}

	public interface IPRPool
	{
		PRPoolHome poolHome { get; }
	}

	public abstract class PRPool<T> : PRScriptableObject, IPRPool where T : Component
	{
		public GameObject prefab;

		PRPoolHome _poolHome;

		/// <summary>
		/// Created on first use, and again if a scene change has taken it.
		/// </summary>
		public PRPoolHome poolHome
		{
			get
			{
				if(_poolHome == null)
				{
					GameObject home = new GameObject("Pool " + name);
					Object.DontDestroyOnLoad(home);
					_poolHome = home.AddComponent<PRPoolHome>();
					_poolHome.targetPool = this;
					OnPoolCreated();
				}
				return _poolHome;
			}
		}

		public T Fetch()
		{
			T instance = null;
			while(instance == null && poolHome.pool.Count > 0)
			{
				instance = poolHome.pool.Dequeue() as T;
			}
			if(instance == null)
			{
				instance = Object.Instantiate(prefab).GetComponent<T>();
			}
			poolHome.inUse.Add(instance);
			OnFetchedFromPool(instance);
			return instance;
		}

		public void ReturnToPool(T pInstance)
		{
			poolHome.inUse.Remove(pInstance);
			poolHome.pool.Enqueue(pInstance);
			OnReturnedToPool(pInstance);
		}

		public abstract void OnReturnedToPool(T pInstance);
		public abstract void OnFetchedFromPool(T pInstance);
		protected abstract void OnPoolCreated();
	}
}
