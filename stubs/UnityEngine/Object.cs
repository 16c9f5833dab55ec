/*
 * Stand-in for the Unity engine (UnityEngine): objects, game objects, components and transforms.
 * Only the members the game scripts call. A destroyed object compares equal to null, as in Unity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string _name = string.Empty;

		public virtual string name { get { return _name; } set { _name = value; } }

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object o)
		{
			return o is Object u ? this == u : (o == null && IsNull(this));
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		public static void Destroy(Object pObject)
		{
			// Destruction takes effect at once here, so the object compares equal to null on the
			// very next line, whereas Unity's Destroy waits until the end of the current frame.
			if (IsNull(pObject)) return;
			if (pObject is GameObject go) go.DestroyTree();
			else if (pObject is Component c) c.gameObject.RemoveComponent(c);
			else pObject.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object pObject)
		{
			GameObject go = pObject is Component c ? c.gameObject : pObject as GameObject;
			// A child object marks its whole root as persistent here, whereas Unity's
			// DontDestroyOnLoad acts only on root objects and warns for others.
			if (go != null) go.transform.root.gameObject.persistent = true;
		}

		public static T Instantiate<T>(T pOriginal) where T : Object
		{
			return (T)Instantiate((Object)pOriginal);
		}

		public static Object Instantiate(Object pOriginal)
		{
			if (pOriginal is GameObject go) return Cloner.Clone(go);
			if (pOriginal is Component c) return Cloner.Clone(c.gameObject).GetComponent(c.GetType());
			return (Object)Cloner.CopyAsset(pOriginal);
		}

		public static Object FindObjectOfType(Type pType)
		{
			foreach (var root in Engine.roots.ToArray())
			{
				var found = root.GetComponentInChildren(pType, false);
				if (found != null) return found;
			}
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.roots.ToArray().SelectMany(r => r.GetComponentsInChildren<T>()).ToArray();
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeFlag = true;
		internal bool persistent;
		internal bool isPrefab;
		public int layer;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string pName)
		{
			name = pName;
			transform = new Transform();
			transform.Attach(this);
			components.Add(transform);
			Engine.AddRoot(this);
		}

		internal GameObject(string pName, bool pIsPrefab)
		{
			name = pName;
			isPrefab = pIsPrefab;
			transform = new Transform();
			transform.Attach(this);
			components.Add(transform);
			if (!pIsPrefab) Engine.AddRoot(this);
		}

		public bool activeSelf { get { return activeFlag; } }
		public bool activeInHierarchy
		{
			get { return !destroyed && !isPrefab && activeFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool pValue)
		{
			if (activeFlag == pValue) return;
			activeFlag = pValue;
			if (activeInHierarchy) Engine.AwakeTree(this);
		}

		public Component AddComponent(Type pType)
		{
			foreach (RequireComponent req in pType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(req.type) == null) AddComponent(req.type);
			}
			var c = (Component)Activator.CreateInstance(pType, true);
			AttachComponent(c);
			if (activeInHierarchy && !Engine.building) Engine.Awake(c);
			return c;
		}

		internal void AttachComponent(Component c)
		{
			c.Attach(this);
			components.Add(c);
			if (c is MonoBehaviour mb && !isPrefab) Engine.Register(mb);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		internal void RemoveComponent(Component c)
		{
			c.destroyed = true;
			components.Remove(c);
			if (c is MonoBehaviour mb) Engine.Unregister(mb);
		}

		internal void DestroyTree()
		{
			foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyTree();
			foreach (var c in components.ToArray())
			{
				if (c is MonoBehaviour mb) Engine.Unregister(mb);
				c.destroyed = true;
			}
			destroyed = true;
			if (transform.parent != null) transform.parent.children.Remove(transform);
			Engine.roots.Remove(this);
		}

		public Component GetComponent(Type pType)
		{
			foreach (var c in components) if (!c.destroyed && pType.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponentInChildren(Type pType, bool pIncludeInactive)
		{
			if (!pIncludeInactive && !activeInHierarchy && !isPrefab) return null;
			var own = GetComponent(pType);
			if (own != null) return own;
			foreach (var child in transform.children.ToArray())
			{
				var found = child.gameObject.GetComponentInChildren(pType, pIncludeInactive);
				if (found != null) return found;
			}
			return null;
		}
		public T GetComponentInChildren<T>(bool pIncludeInactive = false)
		{
			return (T)(object)GetComponentInChildren(typeof(T), pIncludeInactive);
		}

		public T[] GetComponentsInChildren<T>(bool pIncludeInactive = false)
		{
			var list = new List<T>();
			Collect(list, pIncludeInactive);
			return list.ToArray();
		}

		void Collect<T>(List<T> pList, bool pIncludeInactive)
		{
			if (!pIncludeInactive && !activeInHierarchy && !isPrefab) return;
			foreach (var c in components) if (!c.destroyed && c is T t) pList.Add(t);
			foreach (var child in transform.children.ToArray()) child.gameObject.Collect(pList, pIncludeInactive);
		}

		/// <summary>
		/// Calls the named method on every component that has one, whatever its access.
		/// </summary>
		public void SendMessage(string pMethod)
		{
			// When no component has the method, nothing happens here, whereas Unity's default
			// RequireReceiver option logs an error.
			foreach (var c in components.ToArray())
			{
				var m = Engine.FindMethod(c.GetType(), pMethod);
				if (m != null && !c.destroyed) m.Invoke(c, null);
			}
		}

		/// <summary>
		/// The object's path from its root, names joined by '/'.
		/// </summary>
		public string path { get { return transform.parent == null ? name : transform.parent.gameObject.path + "/" + name; } }
	}

	public class Component : Object
	{
		GameObject _gameObject;
		internal void Attach(GameObject pOwner)
		{
			_gameObject = pOwner;
		}

		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject.transform; } }
		public override string name { get { return _gameObject != null ? _gameObject.name : base.name; } set { if (_gameObject != null) _gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>(bool pIncludeInactive = false)
		{
			return gameObject.GetComponentInChildren<T>(pIncludeInactive);
		}

		public T[] GetComponentsInChildren<T>(bool pIncludeInactive = false)
		{
			return gameObject.GetComponentsInChildren<T>(pIncludeInactive);
		}

		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	}

	public class Behaviour : Component
	{
		[SerializeField] internal bool _enabled = true;
		public bool enabled { get { return _enabled; } set { _enabled = value; } }
		public bool isActiveAndEnabled { get { return _enabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(System.Collections.IEnumerator pRoutine)
		{
			// Nothing checks whether the object is active here, whereas Unity refuses to start a
			// coroutine on an inactive game object and logs an error.
			var co = new Coroutine(this, pRoutine);
			Engine.coroutines.Add(co);
			co.Step();
			return co;
		}
	}

	public class ScriptableObject : Object
	{
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public sealed class Coroutine
	{
		readonly MonoBehaviour _owner;
		readonly Stack<System.Collections.IEnumerator> _stack = new Stack<System.Collections.IEnumerator>();
		object _waitFor;
		internal bool done;

		internal Coroutine(MonoBehaviour pOwner, System.Collections.IEnumerator pRoutine)
		{
			_owner = pOwner;
			_stack.Push(pRoutine);
		}

		internal void Step()
		{
			// The routine ends only when its owner is destroyed, whereas Unity also stops a
			// behaviour's coroutines when its game object is deactivated.
			if (_owner == null) { done = true; return; }
			// Any yielded value other than an unfinished AsyncOperation is cleared at the next
			// Step, so it holds the routine back by one Step only, whereas Unity's yield
			// instructions such as WaitForSeconds wait their full time.
			if (_waitFor is AsyncOperation op && !op.isDone) return;
			_waitFor = null;
			while (_stack.Count > 0)
			{
				var top = _stack.Peek();
				if (!top.MoveNext()) { _stack.Pop(); continue; }
				if (top.Current is System.Collections.IEnumerator inner) { _stack.Push(inner); continue; }
				_waitFor = top.Current;
				return;
			}
			done = true;
		}
	}
}
