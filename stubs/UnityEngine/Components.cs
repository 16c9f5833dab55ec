/*
 * Stand-in for the Unity engine (UnityEngine): transform, camera, renderers, colliders, physics,
 * animation and audio components, as far as the game scripts call them. Nothing is drawn or heard:
 * a clip is a name and a length, and animation and sound play over time.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform _parent;
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return _parent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform pParent, bool pWorldPositionStays = true)
		{
			var pos = position;
			var rot = rotation;
			if (_parent != null) _parent.children.Remove(this);
			else Engine.roots.Remove(gameObject);
			_parent = pParent;
			if (_parent != null) _parent.children.Add(this);
			else if (!gameObject.isPrefab) Engine.AddRoot(gameObject);
			if (pWorldPositionStays) { position = pos; rotation = rot; }
			if (gameObject.activeInHierarchy) Engine.AwakeTree(gameObject);
		}

		public Transform root { get { return _parent == null ? this : _parent.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i)
		{
			return children[i];
		}

		public Transform Find(string pName)
		{
			return children.FirstOrDefault(c => c.name == pName);
		}

		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
			set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			return position + rotation * Vector3.Scale(lossyScale, p);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var local = Quaternion.Inverse(rotation) * (p - position);
			var s = lossyScale;
			return new Vector3(local.x / s.x, local.y / s.y, local.z / s.z);
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public void Rotate(Vector3 pAxis, float pAngle)
		{
			localRotation = localRotation * Quaternion.AngleAxis(pAngle, pAxis);
		}

		public void LookAt(Vector3 pTarget)
		{
			rotation = Quaternion.LookRotation(pTarget - position);
		}
	}

	public class Camera : Behaviour
	{
		public float pixelsPerUnit = 10f;
		public float height = 50f;

		/// <summary>
		/// The first enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (var root in Engine.roots.ToArray())
					foreach (var c in root.GetComponentsInChildren<Camera>())
						if (c.enabled && c.tag == "MainCamera") return c;
				return null;
			}
		}

		/// <summary>
		/// A plain top-down projection: the screen centre lies under the camera, y up on
		/// screen is +z in the world, and the ray points straight down.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 pScreen)
		{
			var p = transform.position;
			float x = p.x + (pScreen.x - Screen.width / 2f) / pixelsPerUnit;
			float z = p.z + (pScreen.y - Screen.height / 2f) / pixelsPerUnit;
			return new Ray(new Vector3(x, p.y + height, z), Vector3.up * -1f);
		}

		public Vector3 WorldToScreenPoint(Vector3 pWorld)
		{
			var p = transform.position;
			return new Vector3((pWorld.x - p.x) * pixelsPerUnit + Screen.width / 2f, (pWorld.z - p.z) * pixelsPerUnit + Screen.height / 2f, pWorld.y);
		}
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
	}

	public class Material : Object
	{
		public Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public void SetColor(string pName, Color pColor)
		{
			colors[pName] = pColor;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[0];
		public void SetVertexCount(int pCount)
		{
			Array.Resize(ref positions, pCount);
		}

		public void SetPosition(int pIndex, Vector3 pPosition)
		{
			positions[pIndex] = pPosition;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
	}

	public static class LayerMask
	{
		static readonly string[] _names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Player", "Node", "GUI" };
		public static int NameToLayer(string pName)
		{
			return Array.IndexOf(_names, pName);
		}
	}

	public static class Physics
	{
		/// <summary>
		/// Casts against the axis-aligned boxes of the active box colliders in the mask; the
		/// nearest hit wins.
		/// </summary>
		public static bool Raycast(Ray pRay, out RaycastHit pHit, float pDistance, int pLayerMask)
		{
			pHit = default(RaycastHit);
			float best = float.MaxValue;
			foreach (var root in Engine.roots.ToArray())
			{
				foreach (var box in root.GetComponentsInChildren<BoxCollider>())
				{
					if (!box.enabled || ((1 << box.gameObject.layer) & pLayerMask) == 0) continue;
					var c = box.transform.TransformPoint(box.center);
					var half = Vector3.Scale(box.size, box.transform.lossyScale) * 0.5f;
					if (Intersect(pRay, c - Abs(half), c + Abs(half), out float d) && d <= pDistance && d < best)
					{
						best = d;
						pHit = new RaycastHit { collider = box };
					}
				}
			}
			return pHit.collider != null;
		}

		static Vector3 Abs(Vector3 v)
		{
			return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
		}

		static bool Intersect(Ray r, Vector3 min, Vector3 max, out float pDist)
		{
			float tmin = 0, tmax = float.MaxValue;
			float[] o = { r.origin.x, r.origin.y, r.origin.z }, d = { r.direction.x, r.direction.y, r.direction.z };
			float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			pDist = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-6f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) return false;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
				if (tmin > tmax) return false;
			}
			pDist = tmin;
			return true;
		}
	}

	/// <summary>
	/// An animation event: after a trigger, the named message is sent to the object once
	/// the delay has passed, as an event in the triggered clip would.
	/// </summary>
	[Serializable]
	public class AnimatorEvent
	{
		public string trigger;
		public string message;
		public float delay;
	}

	public class Animator : Behaviour
	{
		public List<AnimatorEvent> events = new List<AnimatorEvent>();
		/// <summary>
		/// The last trigger set, so a reader can tell what the character is doing.
		/// </summary>
		public string lastTrigger = string.Empty;

		public void SetTrigger(string pName)
		{
			lastTrigger = pName;
			foreach (var e in events.Where(e => e.trigger == pName))
			{
				var evt = e;
				Engine.Schedule(evt.delay, () => { if (this != null) gameObject.SendMessage(evt.message); });
			}
		}
	}

	[Serializable]
	public class AnimationClip
	{
		public string name;
		public float length;
		/// <summary>
		/// The pose the clip starts in and the one it ends in; between them it moves evenly.
		/// </summary>
		public Vector3 fromPosition;
		public Vector3 fromRotation;
		public Vector3 toPosition;
		public Vector3 toRotation;
	}

	/// <summary>
	/// A clip's playback on an Animation: its time, whether it is enabled and its weight.
	/// </summary>
	public class AnimationState
	{
		public AnimationClip clip;
		public float time;
		public bool enabled;
		public float weight;

		public float length { get { return clip.length; } }
	}

	public class Animation : MonoBehaviour
	{
		public List<AnimationClip> clips = new List<AnimationClip>();
		readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();

		public bool isPlaying { get { return _states.Values.Any(s => s.enabled); } }

		/// <summary>
		/// The state of the named clip; null when the Animation has no such clip.
		/// </summary>
		public AnimationState this[string pName]
		{
			get
			{
				AnimationState state;
				if (!_states.TryGetValue(pName, out state))
				{
					var clip = clips.FirstOrDefault(c => c.name == pName);
					if (clip == null) return null;
					_states[pName] = state = new AnimationState { clip = clip };
				}
				return state;
			}
		}

		public bool Play(string pName)
		{
			var state = this[pName];
			if (state == null) return false;
			Stop();
			state.enabled = true;
			state.weight = 1f;
			Sample();
			return true;
		}

		/// <summary>
		/// Stops every clip and rewinds it.
		/// </summary>
		public void Stop()
		{
			foreach (var state in _states.Values)
			{
				state.enabled = false;
				state.time = 0f;
			}
		}

		/// <summary>
		/// Puts the object in the pose of each enabled clip with a weight at its time, without playing it.
		/// </summary>
		public void Sample()
		{
			foreach (var state in _states.Values)
			{
				if (state.enabled && state.weight > 0f) Pose(state.clip, state.length <= 0 ? 1f : state.time / state.length);
			}
		}

		void Pose(AnimationClip pClip, float pT)
		{
			pT = Mathf.Clamp01(pT);
			transform.position = Vector3.Lerp(pClip.fromPosition, pClip.toPosition, pT);
			var a = pClip.fromRotation;
			var b = pClip.toRotation;
			transform.eulerAngles = new Vector3(LerpAngle(a.x, b.x, pT), LerpAngle(a.y, b.y, pT), LerpAngle(a.z, b.z, pT));
		}

		static float LerpAngle(float a, float b, float t)
		{
			float d = Mathf.Repeat(b - a + 180f, 360f) - 180f;
			return a + d * t;
		}

		void Update()
		{
			if (!isPlaying) return;
			foreach (var state in _states.Values)
			{
				if (state.enabled) state.time += Time.deltaTime;
			}
			Sample();
			foreach (var state in _states.Values)
			{
				if (state.time >= state.length) state.enabled = false;
			}
		}
	}

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		float _startAt = -1f;

		public bool isPlaying
		{
			get { return _startAt >= 0 && Time.time >= _startAt && (loop || clip == null || Time.time < _startAt + clip.length); }
		}

		public void PlayDelayed(float pDelay)
		{
			_startAt = Time.time + pDelay;
		}

		public void Stop()
		{
			_startAt = -1f;
		}
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawSphere(Vector3 c, float r) { }
		public static void DrawWireSphere(Vector3 c, float r) { }
		public static void DrawIcon(Vector3 c, string pName) { }
	}

	public static class Debug
	{
		public static void Log(object pMessage)
		{
			Console.Error.WriteLine(pMessage);
		}

		public static void LogWarning(object pMessage)
		{
			Console.Error.WriteLine("Warning: " + pMessage);
		}

		public static void LogError(object pMessage)
		{
			Console.Error.WriteLine("Error: " + pMessage);
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type type;
		public RequireComponent(Type pType)
		{
			type = pType;
		}
	}
	public class HideInInspector : Attribute { }
	public class SerializeField : Attribute { }
	public class PropertyAttribute : Attribute { }
	public class ContextMenu : Attribute { public ContextMenu(string pName) { } }
}
