/*
 * The host: runs the stand-in engine's frames from build scene 0 (or --scene NAME), feeds it input
 * and prints the screen. Commands, one a line, come from the file given as argument or from
 * standard input:
 *   wait SECONDS   run frames at a fixed step
 *   click PATH     click a UI button by object path (a full path or its end)
 *   key NAME       press and release a key (a KeyCode name)
 *   drag FROM TO   press on one object, move to another and release there (to itself: a tap)
 *   screen         print what a person would see
 *   offline, online   the device's reachability
 *   quit
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Host
{
	public const float STEP = 1f / 30f;
	const BindingFlags PRIVATE = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

	public static int Main(string[] pArgs)
	{
		string scene = null, script = null;
		for (int i = 0; i < pArgs.Length; i++)
		{
			if (pArgs[i] == "--scene" && i + 1 < pArgs.Length) scene = pArgs[++i];
			else script = pArgs[i];
		}
		TextReader input = script != null ? new StreamReader(script) : Console.In;
		Start(scene);
		string line;
		while (!Engine.quitRequested && (line = input.ReadLine()) != null)
		{
			string result = Run(line);
			if (result.Length > 0) Console.Write(result);
		}
		return 0;
	}

	/// <summary>
	/// A fresh engine on the game's data, started from build scene 0 or the named scene.
	/// </summary>
	public static void Start(string pScene = null)
	{
		Engine.Reset();
		RuntimeHelpers.Touch();
		Engine.Boot(pScene);
	}

	static class RuntimeHelpers
	{
		/// <summary>
		/// Loads the game's assembly, so the scene data can name its classes.
		/// </summary>
		public static void Touch()
		{
			typeof(ApplicationRunner).TypeHandle.ToString();
		}
	}

	/// <summary>
	/// Runs one command and returns what it prints.
	/// </summary>
	public static string Run(string pLine)
	{
		string[] words = pLine.Trim().Split(' ', 2);
		string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
		switch (words[0].ToLowerInvariant())
		{
			case "": case "#": return string.Empty;
			case "wait": Wait(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); return string.Empty;
			case "click": return Click(arg);
			case "key": return Key(arg);
			case "drag": return Drag(arg);
			case "screen": return Screen();
			case "offline": Application.internetReachability = NetworkReachability.NotReachable; return string.Empty;
			case "online": Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; return string.Empty;
			case "quit": Application.Quit(); return string.Empty;
			default: return words[0].StartsWith("#") ? string.Empty : "unknown command: " + pLine + "\n";
		}
	}

	public static void Wait(float pSeconds)
	{
		int frames = Math.Max(1, (int)Math.Round(pSeconds / STEP));
		for (int i = 0; i < frames && !Engine.quitRequested; i++) Engine.Step(STEP);
	}

	static string Click(string pPath)
	{
		var target = Find(pPath, o => o.GetComponent<tk2dUIItem>() != null && o.GetComponent<tk2dUIItem>().canBeClicked);
		if (target == null || target.GetComponent<tk2dUIItem>() == null) return "no button at " + pPath + "\n";
		if (!target.GetComponent<tk2dUIItem>().SimulateClick()) return "cannot click " + pPath + " (hidden or not taking input)\n";
		Wait(STEP);
		return string.Empty;
	}

	static string Key(string pName)
	{
		if (!Enum.TryParse(pName, true, out KeyCode key)) return "no key " + pName + "\n";
		Input.PressKey(key);
		Wait(STEP);
		Input.ReleaseKey(key);
		Wait(STEP);
		return string.Empty;
	}

	static string Drag(string pArg)
	{
		string[] ends = pArg.Split(' ');
		if (ends.Length != 2) return "drag takes two object paths\n";
		var from = Find(ends[0], o => o.activeInHierarchy);
		var to = Find(ends[1], o => o.activeInHierarchy);
		if (from == null || to == null) return "no object at " + (from == null ? ends[0] : ends[1]) + "\n";
		var camera = Camera.main;
		if (camera == null) return "no camera to drag under\n";
		Vector3 start = camera.WorldToScreenPoint(from.transform.position);
		Input.PressMouse(start);
		Wait(STEP * 2);
		for (int i = 1; i <= 5; i++)
		{
			Vector3 end = camera.WorldToScreenPoint(to.transform.position);
			Input.MoveMouse(Vector3.Lerp(start, end, i / 5f));
			Wait(STEP);
		}
		Wait(STEP * 3);
		Input.ReleaseMouse(camera.WorldToScreenPoint(to.transform.position));
		Wait(STEP);
		return string.Empty;
	}

	static IEnumerable<GameObject> All()
	{
		foreach (var root in Engine.rootObjects)
			foreach (var t in root.GetComponentsInChildren<Transform>(true)) yield return t.gameObject;
	}

	/// <summary>
	/// The object whose path is pPath or ends in it, preferring those that pass the filter.
	/// </summary>
	public static GameObject Find(string pPath, Func<GameObject, bool> pPrefer)
	{
		var matches = All().Where(o => o.path == pPath || o.path.EndsWith("/" + pPath)).ToList();
		return matches.FirstOrDefault(pPrefer) ?? matches.FirstOrDefault();
	}

	/// <summary>
	/// The application state, each visible view with its texts, sprites and buttons, and in
	/// a match the pitch.
	/// </summary>
	public static string Screen()
	{
		var sb = new StringBuilder();
		sb.AppendFormat("== screen at {0:F1} s ==\n", Time.time);
		sb.AppendLine("state: " + StateName());
		foreach (var view in All().Select(o => o.GetComponent<View>()).Where(v => v != null && v.gameObject.activeInHierarchy && v.camera != null && v.camera.enabled))
		{
			sb.AppendFormat("view {0} ({1}{2})\n", view.viewName, view.state, view.uiCamera != null && view.uiCamera.enabled ? "" : ", no input");
			Describe(view.transform, view.transform, sb);
		}
		Pitch(sb);
		return sb.ToString();
	}

	static string StateName()
	{
		var runner = UnityEngine.Object.FindObjectOfType<ApplicationRunner>();
		if (runner == null) return Application.loadedLevelName == null ? "(none)" : "(scene " + Application.loadedLevelName + ")";
		var machine = typeof(ApplicationRunner).GetField("_statemachine", PRIVATE).GetValue(runner) as RenvaTra.ApplicationStates.ApplicationStateMachine;
		var state = machine != null ? machine.currentState : null;
		if (state == null) return "(none)";
		if (state is RenvaTra.ApplicationStates.ApplicationLoadState)
		{
			var next = typeof(RenvaTra.ApplicationStates.ApplicationLoadState).GetField("_nextState", PRIVATE).GetValue(state);
			return state.GetType().Name + (next != null ? " -> " + next.GetType().Name : "");
		}
		return state.GetType().Name;
	}

	static void Describe(Transform pNode, Transform pView, StringBuilder sb)
	{
		if (!pNode.gameObject.activeInHierarchy) return;
		string path = pNode.gameObject.path.Substring(pView.gameObject.path.Length).TrimStart('/');
		var button = pNode.GetComponent<SimpleButton>();
		var sprite = pNode.GetComponent<tk2dSprite>();
		var text = pNode.GetComponent<tk2dTextMesh>();
		string spriteName = sprite != null && sprite.renderer.enabled && sprite.spriteName.Length > 0 ? " [" + sprite.spriteName + "]" : "";
		if (button != null)
			sb.AppendFormat("  button {0}{1}{2}\n", path, spriteName, button.isEnabled ? "" : " (disabled)");
		else if (spriteName.Length > 0)
			sb.AppendFormat("  sprite {0}{1}\n", path, spriteName);
		if (text != null && text.renderer.enabled && text.text.Length > 0)
			sb.AppendFormat("  text {0}: \"{1}\"{2}\n", path, text.text.Replace("\n", "\\n"), text.font != null ? " (" + text.font.name + ")" : "");
		for (int i = 0; i < pNode.childCount; i++) Describe(pNode.GetChild(i), pView, sb);
	}

	static void Pitch(StringBuilder sb)
	{
		var arena = UnityEngine.Object.FindObjectOfType<Arena>();
		if (arena != null)
		{
			var trophies = (Animator[])typeof(Arena).GetField("trophies", PRIVATE).GetValue(arena);
			foreach (var trophy in trophies.Where(t => t != null && t.gameObject.activeInHierarchy))
				sb.AppendFormat("trophy {0} ({1})\n", trophy.name, trophy.lastTrigger);
		}
		var runner = UnityEngine.Object.FindObjectOfType<GameRunner>();
		if (runner == null) return;
		var session = (GameSession)typeof(GameRunner).GetField("_session", PRIVATE).GetValue(runner);
		if (session.players == null) return;
		sb.AppendFormat("pitch {0}: turn {1}{2}\n", runner.name, session.turns,
			session.levelComplete ? ", scored" : session.levelFail ? ", tackled" : "");
		foreach (PlayerBase p in session.players.Cast<PlayerBase>().Concat(session.opponents))
		{
			sb.AppendFormat("  {0} {1} {2} on {3}{4}\n", p is Player ? "player" : "opponent", p.name, p.playerType,
				p.node != null ? p.node.name + " (" + p.node.nodeType + ")" : "-", p.hasBall ? ", holds the ball" : "");
		}
		if (session.ball != null && !session.ball.hasController) sb.AppendLine("  the ball is loose");
		var keeper = session.goalkeeper != null ? session.goalkeeper.GetComponentInChildren<Animator>() : null;
		if (keeper != null) sb.AppendFormat("  goalkeeper ({0})\n", keeper.lastTrigger);
	}
}
