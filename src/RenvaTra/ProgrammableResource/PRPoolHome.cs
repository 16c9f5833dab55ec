using RenvaTra.ProgrammableResource;
using System.Collections.Generic;
using UnityEngine;

namespace RenvaTra.ProgrammableResource
{
	/// <summary>
	/// Attached to each resource pool. Contains the pool itself and which instances are in use.
	/// </summary>
	public class PRPoolHome : MonoBehaviour
	{
		/// <summary>
		/// The programmable resource pool.
		/// </summary>
		public IPRPool targetPool;
		
		/// <summary>
		/// The pool.
		/// </summary>
		public Queue<Component> pool = new Queue<Component>();
		
		
		/// <summary>
		/// Each instance of a resource from the pool.
		/// </summary>
		public List<Component> inUse = new List<Component>();
		
		/// <summary>
		/// Gets the current size of the pool.
		/// </summary>
		/// <value>The size of the pool.</value>
		public int poolSize
		{
			// Counts pooled and in-use instances together, so the size never drops when instances
			// are fetched.
			get { return pool.Count + inUse.Count; }
		}
		
		/// <summary>
		/// Clears the pool.
		/// </summary>
		public void Teardown()
		{
			// Only the lists are emptied; the instances themselves are not destroyed.
			pool.Clear();
			inUse.Clear();
		}
	}
}
