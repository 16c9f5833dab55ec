/*
 * Stand-in for the Unity engine (UnityEngine): the frame loop, scene loading, Time, Input,
 * Application, PlayerPrefs and Resources. Scenes and assets are JSON data files (see DataReader).
 * A host drives it: Engine.Boot, then Engine.Step once a frame at a fixed time step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		static readonly List<KeyValuePair<float, Action>> _scheduled = new List<KeyValuePair<float, Action>>();
		static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
		internal static bool building;

		/// <summary>
		/// Exceptions thrown by scripts during a frame; they are logged and the frame goes on, as in Unity.
		/// </summary>
		public static readonly List<Exception> errors = new List<Exception>();
		public static bool quitRequested;
		public static readonly List<string> openedUrls = new List<string>();

		static string _dataPath;
		/// <summary>
		/// The folder holding Scenes/ and Resources/: set by a setting, or found upwards from the program.
		/// </summary>
		public static string dataPath
		{
			get
			{
				if (_dataPath == null)
				{
					_dataPath = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
					var dir = new DirectoryInfo(AppContext.BaseDirectory);
					while (_dataPath == null && dir != null)
					{
						if (Directory.Exists(Path.Combine(dir.FullName, "Scenes")) && Directory.Exists(Path.Combine(dir.FullName, "Resources")))
							_dataPath = dir.FullName;
						dir = dir.Parent;
					}
				}
				return _dataPath;
			}
		}

		public static string[] buildScenes
		{
			get { return JsonSerializer.Deserialize<string[]>(File.ReadAllText(Path.Combine(dataPath, "Scenes", "build.json"))); }
		}

		public static IEnumerable<GameObject> rootObjects { get { return roots.ToArray(); } }

		/// <summary>
		/// Drops every scene object and the frame state, for a fresh start in the same process;
		/// loaded assets stay, as they would in one process.
		/// </summary>
		public static void Reset()
		{
			foreach (var root in roots.ToArray()) root.DestroyTree();
			roots.Clear(); behaviours.Clear(); coroutines.Clear(); loads.Clear(); _scheduled.Clear(); errors.Clear();
			quitRequested = false;
			openedUrls.Clear();
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reload();
			Application.loadedLevelName = null;
		}

		/// <summary>
		/// Loads build scene 0, or the named scene, as the first scene.
		/// </summary>
		public static void Boot(string pScene = null)
		{
			LoadScene(pScene ?? buildScenes[0], false);
		}

		public static void Step(float pDeltaTime)
		{
			Time.Advance(pDeltaTime);
			foreach (var item in _scheduled.Where(s => s.Key <= Time.time).ToArray())
			{
				_scheduled.Remove(item);
				Guard(item.Value);
			}
			var snapshot = behaviours.ToArray();
			foreach (var mb in snapshot)
			{
				if (!mb.destroyed && mb.awoken && !mb.started && mb.isActiveAndEnabled)
				{
					mb.started = true;
					Call(mb, "Start");
				}
			}
			foreach (var mb in snapshot)
			{
				if (!mb.destroyed && mb.started && mb.isActiveAndEnabled) Call(mb, "Update");
			}
			foreach (var co in coroutines.ToArray())
			{
				Guard(co.Step);
				if (co.done) coroutines.Remove(co);
			}
			foreach (var op in loads.ToArray())
			{
				op.progress = Math.Min(0.9f, op.progress + 0.3f);
				if (op.progress >= 0.9f && op.allowSceneActivation)
				{
					loads.Remove(op);
					LoadScene(op.scene, op.additive);
					op.progress = 1f;
					op.isDone = true;
				}
			}
			Input.EndFrame();
		}

		internal static void Schedule(float pDelay, Action pAction)
		{
			_scheduled.Add(new KeyValuePair<float, Action>(Time.time + pDelay, pAction));
		}

		static void Guard(Action pAction)
		{
			try { pAction(); }
			catch (Exception e)
			{
				if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
				errors.Add(e);
				Debug.LogError(e.ToString());
			}
		}

		static void Call(MonoBehaviour pBehaviour, string pMethod)
		{
			var m = FindMethod(pBehaviour.GetType(), pMethod);
			if (m != null) Guard(() => m.Invoke(pBehaviour, null));
		}

		/// <summary>
		/// The most derived parameterless method of that name, whatever its access.
		/// </summary>
		internal static MethodInfo FindMethod(Type pType, string pName)
		{
			string key = pType.FullName + "::" + pName;
			if (_methods.TryGetValue(key, out var found)) return found;
			for (var t = pType; t != null && found == null; t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == pName && m.GetParameters().Length == 0);
			}
			_methods[key] = found;
			return found;
		}

		internal static void AddRoot(GameObject pObject)
		{
			if (!roots.Contains(pObject)) roots.Add(pObject);
		}

		internal static void Register(MonoBehaviour pBehaviour)
		{
			behaviours.Add(pBehaviour);
		}

		internal static void Unregister(MonoBehaviour pBehaviour)
		{
			behaviours.Remove(pBehaviour);
		}

		internal static void Awake(Component pComponent)
		{
			if (pComponent is MonoBehaviour mb && !mb.awoken && !mb.destroyed)
			{
				mb.awoken = true;
				Call(mb, "Awake");
			}
		}

		internal static void AwakeTree(GameObject pObject)
		{
			if (building || !pObject.activeInHierarchy) return;
			foreach (var c in pObject.components.ToArray()) Awake(c);
			foreach (var child in pObject.transform.children.ToArray()) AwakeTree(child.gameObject);
		}

		internal static void LoadScene(string pName, bool pAdditive)
		{
			string file = Path.Combine(dataPath, "Scenes", pName + ".json");
			// A missing scene throws here, and a load taken from the queue in Step runs outside
			// Guard, so the exception reaches the host; Unity logs an error and keeps running
			// instead.
			if (!File.Exists(file)) throw new ArgumentException("Scene '" + pName + "' is not in the build");
			if (!pAdditive)
			{
				foreach (var root in roots.ToArray()) if (!root.persistent) Object.Destroy(root);
				Application.loadedLevelName = pName;
			}
			var created = new DataReader().ReadScene(File.ReadAllText(file));
			foreach (var root in created) AwakeTree(root);
		}

		internal static string SceneName(int pIndex)
		{
			return buildScenes[pIndex];
		}

		internal static AsyncOperation QueueLoad(string pScene, bool pAdditive)
		{
			var op = new AsyncOperation { scene = pScene, additive = pAdditive };
			loads.Add(op);
			return op;
		}
	}

	public class AsyncOperation
	{
		internal string scene;
		internal bool additive;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
		public bool allowSceneActivation = true;
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		internal static void Advance(float pDelta)
		{
			deltaTime = pDelta;
			time += pDelta;
			// Here realtimeSinceStartup moves only by the host's steps, just like time; in Unity
			// it follows the real clock.
			realtimeSinceStartup += pDelta;
		}

		internal static void Reset()
		{
			time = deltaTime = realtimeSinceStartup = 0;
		}
	}

	public enum KeyCode
	{
		/// <summary>
		/// This stub knows only these six keys, numbered 0 to 5 by their order; Unity's KeyCode
		/// lists every key, each with its own code.
		/// </summary>
		Escape, E, C, Alpha1, Alpha2, DownArrow
	}

	/// <summary>
	/// Keys and the mouse, fed by the host: a press or release is seen for one frame.
	/// </summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>(), _up = new HashSet<KeyCode>();
		static bool _mouseHeld, _mouseDown, _mouseUp;
		public static Vector3 mousePosition { get; private set; }

		public static bool GetKeyDown(KeyCode k)
		{
			return _down.Contains(k);
		}

		public static bool GetKeyUp(KeyCode k)
		{
			return _up.Contains(k);
		}

		/// <summary>
		/// Only button 0 is tracked, so buttons 1 and 2 always read false here, while Unity reports
		/// them too.
		/// </summary>
		public static bool GetMouseButton(int b)
		{
			return b == 0 && _mouseHeld;
		}

		public static bool GetMouseButtonDown(int b)
		{
			return b == 0 && _mouseDown;
		}

		public static bool GetMouseButtonUp(int b)
		{
			return b == 0 && _mouseUp;
		}

		public static void PressKey(KeyCode k)
		{
			_down.Add(k);
		}

		public static void ReleaseKey(KeyCode k)
		{
			_up.Add(k);
		}

		public static void PressMouse(Vector3 pPosition)
		{
			mousePosition = pPosition;
			_mouseHeld = true;
			_mouseDown = true;
		}

		public static void MoveMouse(Vector3 pPosition)
		{
			mousePosition = pPosition;
		}

		public static void ReleaseMouse(Vector3 pPosition)
		{
			mousePosition = pPosition;
			_mouseHeld = false;
			_mouseUp = true;
		}

		internal static void EndFrame()
		{
			_down.Clear();
			_up.Clear();
			_mouseDown = _mouseUp = false;
		}

		internal static void Reset()
		{
			EndFrame();
			_mouseHeld = false;
			mousePosition = Vector3.zero;
		}
	}

	public enum SystemLanguage { English, Chinese, ChineseSimplified, ChineseTraditional }
	public enum RuntimePlatform { LinuxPlayer, WindowsEditor, OSXEditor }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		/// <summary>
		/// These are fixed values in this stub that only the host can change; Unity reads the
		/// language, platform and network state from the device.
		/// </summary>
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		/// <summary>
		/// Ends the host's run.
		/// </summary>
		public static void Quit()
		{
			Engine.quitRequested = true;
		}

		/// <summary>
		/// Stands in for the browser: the address is printed.
		/// </summary>
		public static void OpenURL(string pUrl)
		{
			Engine.openedUrls.Add(pUrl);
			Console.WriteLine("[browser opens] " + pUrl);
		}

		/// <summary>
		/// Replaces the scene at the end of the frame.
		/// </summary>
		public static void LoadLevel(string pName)
		{
			// The load waits in Step's queue, where progress gains 0.3 per pass (0.3, 0.6, then
			// 0.9). So the old scene goes in the third load pass, counting the pass of the frame
			// the call is made in; Unity's LoadLevel completes by the next frame.
			Engine.QueueLoad(pName, false);
		}

		public static AsyncOperation LoadLevelAsync(string pName)
		{
			return Engine.QueueLoad(pName, false);
		}

		public static AsyncOperation LoadLevelAsync(int pIndex)
		{
			return LoadLevelAsync(Engine.SceneName(pIndex));
		}

		public static void LoadLevelAdditive(string pName)
		{
			Engine.QueueLoad(pName, true);
		}
	}

	/// <summary>
	/// Kept in a JSON file in PlayerPrefs.folder (the PLAYERPREFS_DIR setting, else the user's
	/// local application data), written on every change.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> _values;
		static string _folder;

		public static string folder
		{
			get
			{
				return _folder ?? Environment.GetEnvironmentVariable("PLAYERPREFS_DIR")
					?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "pitch-puzzle");
			}
			set { _folder = value; _values = null; }
		}

		static string file { get { return Path.Combine(folder, "playerprefs.json"); } }

		static Dictionary<string, string> values
		{
			get
			{
				if (_values == null)
				{
					_values = File.Exists(file)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
						: new Dictionary<string, string>();
				}
				return _values;
			}
		}

		internal static void Reload()
		{
			_values = null;
		}

		public static string GetString(string pKey, string pDefault = "")
		{
			return values.TryGetValue(pKey, out var v) ? v : pDefault;
		}

		public static int GetInt(string pKey, int pDefault = 0)
		{
			// Any stored text that parses counts, so a key set by SetString("5") gives 5; Unity
			// keeps int and string values apart and returns the default for such a key.
			return values.TryGetValue(pKey, out var v) && int.TryParse(v, out int i) ? i : pDefault;
		}

		public static void SetString(string pKey, string pValue)
		{
			values[pKey] = pValue;
			Save();
		}

		public static void SetInt(string pKey, int pValue)
		{
			SetString(pKey, pValue.ToString());
		}

		public static void Save()
		{
			Directory.CreateDirectory(folder);
			File.WriteAllText(file, JsonSerializer.Serialize(values));
		}
	}

	/// <summary>
	/// Loads Resources/PATH.json: a text asset, or, when its root object names a "$type",
	/// an asset read by DataReader. Loaded assets are kept, so a second load gives the same object.
	/// </summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();
		internal static readonly Dictionary<string, Object> named = new Dictionary<string, Object>();
		static bool _allLoaded;

		public static Object Load(string pPath)
		{
			return Load(pPath, typeof(Object));
		}

		public static Object Load(string pPath, Type pType)
		{
			string key = pPath + "|" + (pType == typeof(TextAsset) ? "text" : "asset");
			if (_loaded.TryGetValue(key, out var cached)) return cached;
			string file = Path.Combine(Engine.dataPath, "Resources", pPath + ".json");
			if (!File.Exists(file)) return null;
			string text = File.ReadAllText(file);
			Object result;
			using (var doc = JsonDocument.Parse(text))
			{
				bool isAsset = doc.RootElement.ValueKind == JsonValueKind.Object && doc.RootElement.TryGetProperty("$type", out _);
				result = isAsset && pType != typeof(TextAsset)
					? (Object)new DataReader().ReadAsset(doc.RootElement)
					: new TextAsset { text = text, name = Path.GetFileName(pPath) };
			}
			_loaded[key] = result;
			return pType.IsInstanceOfType(result) ? result : null;
		}

		/// <summary>
		/// A named asset, loading every asset file under Resources the first time one is missing.
		/// </summary>
		internal static Object FindNamed(string pName)
		{
			if (!named.ContainsKey(pName) && !_allLoaded)
			{
				_allLoaded = true;
				string dir = Path.Combine(Engine.dataPath, "Resources");
				foreach (var f in Directory.GetFiles(dir, "*.json", SearchOption.AllDirectories))
				{
					string rel = Path.GetRelativePath(dir, f).Replace('\\', '/');
					Load(rel.Substring(0, rel.Length - 5));
				}
			}
			return named.TryGetValue(pName, out var o) ? o : null;
		}
	}
}
