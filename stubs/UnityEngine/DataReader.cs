/*
 * Stand-in for the Unity engine (UnityEngine): reads the scene and asset data files that stand in for
 * Unity's serialized scenes, prefabs and assets, and clones objects for Instantiate.
 *
 * A game object: {"name", "active", "layer", "tag", "position", "rotation" (Euler angles), "scale",
 * "components": [{"type": "ClassName", field: value, ...}], "children": [...]}.
 * A field value is a number, string, enum name, [x,y,z] vector, [r,g,b,a] colour, a list, an object of
 * its fields, {"ref": "Root/Child"} for an object of the same scene (its component of the field's
 * type), or {"asset": "Name"} for a named asset. An asset object may name its class with "$type";
 * a game object field given an object holds a prefab.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	internal class DataReader
	{
		const BindingFlags ALL = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();
		readonly List<Action> _fixups = new List<Action>();
		readonly Dictionary<string, GameObject> _paths = new Dictionary<string, GameObject>();

		public List<GameObject> ReadScene(string pJson)
		{
			var created = new List<GameObject>();
			Engine.building = true;
			try
			{
				using (var doc = JsonDocument.Parse(pJson))
				{
					foreach (var e in doc.RootElement.GetProperty("objects").EnumerateArray())
						created.Add(ReadGameObject(e, null, false, string.Empty));
					foreach (var fix in _fixups) fix();
				}
			}
			finally { Engine.building = false; }
			return created;
		}

		public Object ReadAsset(JsonElement pElement)
		{
			var result = (Object)Read(pElement, typeof(Object));
			foreach (var fix in _fixups) fix();
			return result;
		}

		public static Type FindType(string pName)
		{
			if (_types.TryGetValue(pName, out var t)) return t;
			try { Assembly.Load("Game"); } catch (Exception) { }
			var all = AppDomain.CurrentDomain.GetAssemblies()
				.Where(a => a.GetName().Name == "Game" || a.GetName().Name == "Stubs")
				.SelectMany(a => a.GetTypes()).ToArray();
			t = all.FirstOrDefault(x => x.FullName == pName) ?? all.FirstOrDefault(x => x.Name == pName);
			if (t == null) throw new ArgumentException("No class named " + pName);
			return _types[pName] = t;
		}

		GameObject ReadGameObject(JsonElement e, Transform pParent, bool pPrefab, string pParentPath)
		{
			var go = new GameObject(e.GetProperty("name").GetString(), pPrefab);
			string path = pParentPath.Length == 0 ? go.name : pParentPath + "/" + go.name;
			_paths[path] = go;
			if (pParent != null) go.transform.SetParent(pParent, false);
			if (e.TryGetProperty("active", out var active)) go.activeFlag = active.GetBoolean();
			if (e.TryGetProperty("layer", out var layer)) go.layer = LayerMask.NameToLayer(layer.GetString());
			if (e.TryGetProperty("tag", out var tag)) go.tag = tag.GetString();
			if (e.TryGetProperty("position", out var pos)) go.transform.localPosition = (Vector3)Read(pos, typeof(Vector3));
			if (e.TryGetProperty("rotation", out var rot)) go.transform.localRotation = Quaternion.Euler((Vector3)Read(rot, typeof(Vector3)));
			if (e.TryGetProperty("scale", out var scale)) go.transform.localScale = (Vector3)Read(scale, typeof(Vector3));
			if (e.TryGetProperty("components", out var comps))
			{
				var populated = new HashSet<Component>();
				foreach (var c in comps.EnumerateArray())
				{
					var type = FindType(c.GetProperty("type").GetString());
					var component = go.components.FirstOrDefault(x => x.GetType() == type && !populated.Contains(x)) ?? go.AddComponent(type);
					populated.Add(component);
					Populate(component, c);
				}
			}
			if (e.TryGetProperty("children", out var children))
				foreach (var child in children.EnumerateArray()) ReadGameObject(child, go.transform, pPrefab, path);
			return go;
		}

		void Populate(object pTarget, JsonElement e)
		{
			foreach (var p in e.EnumerateObject())
			{
				if (p.Name == "type" || p.Name == "$type") continue;
				var field = FindField(pTarget.GetType(), p.Name);
				if (field != null)
				{
					var value = p.Value;
					Assign(field.FieldType, value, v => field.SetValue(pTarget, v));
					continue;
				}
				var prop = pTarget.GetType().GetProperty(p.Name, ALL);
				if (prop == null || !prop.CanWrite) throw new ArgumentException(pTarget.GetType().Name + " has no field " + p.Name);
				Assign(prop.PropertyType, p.Value, v => prop.SetValue(pTarget, v));
			}
		}

		internal static FieldInfo FindField(Type pType, string pName)
		{
			for (var t = pType; t != null; t = t.BaseType)
			{
				var f = t.GetField(pName, ALL | BindingFlags.DeclaredOnly);
				if (f != null) return f;
			}
			return null;
		}

		void Assign(Type pType, JsonElement e, Action<object> pSet)
		{
			if (IsReference(e)) _fixups.Add(() => pSet(Resolve(pType, e)));
			else pSet(Read(e, pType));
		}

		static bool IsReference(JsonElement e)
		{
			return e.ValueKind == JsonValueKind.Object && (e.TryGetProperty("ref", out _) || e.TryGetProperty("asset", out _));
		}

		object Resolve(Type pType, JsonElement e)
		{
			if (e.TryGetProperty("asset", out var asset))
			{
				var found = Resources.FindNamed(asset.GetString());
				if (found == null) throw new ArgumentException("No asset named " + asset.GetString());
				return found;
			}
			string path = e.GetProperty("ref").GetString();
			if (!_paths.TryGetValue(path, out var go)) throw new ArgumentException("No object at " + path);
			if (pType == typeof(GameObject)) return go;
			return go.GetComponent(pType);
		}

		object Read(JsonElement e, Type t)
		{
			if (e.ValueKind == JsonValueKind.Null) return null;
			if (t == typeof(string)) return e.GetString();
			if (t == typeof(bool)) return e.GetBoolean();
			if (t == typeof(int)) return e.GetInt32();
			if (t == typeof(float)) return e.GetSingle();
			if (t == typeof(double)) return e.GetDouble();
			if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString()) : Enum.ToObject(t, e.GetInt32());
			if (t == typeof(Vector3) || t == typeof(Color) || t == typeof(Quaternion))
			{
				var f = e.EnumerateArray().Select(x => x.GetSingle()).ToArray();
				if (t == typeof(Vector3)) return new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0);
				if (t == typeof(Quaternion)) return Quaternion.Euler(f[0], f[1], f[2]);
				return new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1f);
			}
			if (t.IsArray)
			{
				var items = e.EnumerateArray().ToArray();
				var array = Array.CreateInstance(t.GetElementType(), items.Length);
				for (int i = 0; i < items.Length; i++)
				{
					int index = i;
					Assign(t.GetElementType(), items[i], v => array.SetValue(v, index));
				}
				return array;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				var itemType = t.GetGenericArguments()[0];
				foreach (var item in e.EnumerateArray())
				{
					int index = list.Count;
					list.Add(itemType.IsValueType ? Activator.CreateInstance(itemType) : null);
					Assign(itemType, item, v => list[index] = v);
				}
				return list;
			}
			if (t == typeof(GameObject)) return ReadGameObject(e, null, true, "#prefab");
			if (e.TryGetProperty("$type", out var typeName)) t = FindType(typeName.GetString());
			if (t == typeof(Object)) throw new ArgumentException("An asset needs a $type");
			var obj = Activator.CreateInstance(t, true);
			Populate(obj, e);
			if (obj is Object named && !string.IsNullOrEmpty(named.name)) Resources.named[named.name] = named;
			return obj;
		}
	}

	internal static class Cloner
	{
		const BindingFlags ALL = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static GameObject Clone(GameObject pSource)
		{
			var map = new Dictionary<Object, Object>();
			GameObject result;
			Engine.building = true;
			try
			{
				result = Build(pSource, null, map);
				foreach (var pair in map.ToArray())
					if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			}
			finally { Engine.building = false; }
			Engine.AwakeTree(result);
			return result;
		}

		static GameObject Build(GameObject pSource, Transform pParent, Dictionary<Object, Object> pMap)
		{
			var go = new GameObject(pSource.name) { layer = pSource.layer, tag = pSource.tag };
			go.activeFlag = pSource.activeFlag;
			pMap[pSource] = go;
			pMap[pSource.transform] = go.transform;
			if (pParent != null) go.transform.SetParent(pParent, false);
			go.transform.localPosition = pSource.transform.localPosition;
			go.transform.localRotation = pSource.transform.localRotation;
			go.transform.localScale = pSource.transform.localScale;
			foreach (var c in pSource.components)
			{
				if (c is Transform) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.AttachComponent(copy);
				pMap[c] = copy;
			}
			foreach (var child in pSource.transform.children) Build(child.gameObject, go.transform, pMap);
			return go;
		}

		/// <summary>
		/// Copies what Unity serializes: public fields and [SerializeField] ones.
		/// </summary>
		static void CopyFields(object pFrom, object pTo, Dictionary<Object, Object> pMap)
		{
			for (var t = pFrom.GetType(); t != null && t != typeof(Object); t = t.BaseType)
			{
				foreach (var f in t.GetFields(ALL))
				{
					if (f.IsInitOnly || f.IsNotSerialized) continue;
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					f.SetValue(pTo, CopyValue(f.GetValue(pFrom), pMap));
				}
			}
		}

		static object CopyValue(object pValue, Dictionary<Object, Object> pMap)
		{
			if (pValue is Object o) return pMap.TryGetValue(o, out var mapped) ? mapped : o;
			if (pValue is Array array)
			{
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), pMap), i);
				return copy;
			}
			if (pValue is IList list && pValue.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(pValue.GetType());
				foreach (var item in list) copy.Add(CopyValue(item, pMap));
				return copy;
			}
			// A value that is not an Object, an array or a generic list comes back as the same
			// instance, so a [Serializable] class field is shared by source and copy; Unity's
			// Instantiate gives the copy its own copy of such a value.
			return pValue;
		}

		public static object CopyAsset(Object pSource)
		{
			var m = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
			return m.Invoke(pSource, null);
		}
	}
}
