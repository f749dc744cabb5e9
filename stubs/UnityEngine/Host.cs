// Stand-in for the Unity player's loop: the frame (Start, FixedUpdate and physics, Update, coroutines,
// Invoke, LateUpdate, visibility, end of frame, Destroy, level loads), Time, Input, Screen and Application.
// The host program (player/) builds scenes through it and steps it frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// What the host program drives: scenes, frames and input.
	/// </summary>
	public static class Host
	{
		internal static readonly List<GameObject> Roots = new List<GameObject>();
		internal static readonly List<Object> PendingDestroy = new List<Object>();
		internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
		private static readonly List<Behaviour> _behaviours = new List<Behaviour>();
		private static readonly List<(float time, Action action, object owner, string name)> _scheduled =
			new List<(float, Action, object, string)>();
		private static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
		private static readonly List<string> _sceneOrder = new List<string>();
		private static string _levelToLoad;
		private static int _building;
		private static float _fixedTime;

		/// <summary>
		/// Engine parts that advance with the frame (animators, audio, particles).
		/// </summary>
		internal static readonly List<ITick> Ticking = new List<ITick>();

		/// <summary>
		/// Set by Application.Quit.
		/// </summary>
		public static bool QuitRequested { get; internal set; }

		public static int LoadedLevel { get; private set; }

		#region Scenes

		/// <summary>
		/// Names a scene by the code that builds it; the first one registered is level 0.
		/// </summary>
		public static void RegisterScene(string name, Action build)
		{
			if (!_scenes.ContainsKey(name))
				_sceneOrder.Add(name);
			_scenes[name] = build;
		}

		/// <summary>
		/// Builds objects as a scene file would load them: Awake and OnEnable run once everything is set up.
		/// </summary>
		public static void Build(Action build)
		{
			_building++;
			try
			{
				build();
			}
			finally
			{
				_building--;
			}
			if (_building == 0)
				foreach (GameObject root in Roots.ToArray())
					if (root.activeInHierarchy)
						Activate(root);
		}

		/// <summary>
		/// Loads a registered scene at once: every object not kept on load is destroyed first.
		/// </summary>
		public static void LoadScene(string name)
		{
			if (!_scenes.TryGetValue(name, out Action build))
			{
				Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject root in Roots.ToArray())
				if (!root._keepOnLoad)
					DestroyNow(root);
			LoadedLevel = _sceneOrder.IndexOf(name);
			Time.levelLoadTime = Time.time;
			Build(build);
			foreach (Behaviour b in _behaviours.ToArray())
				if (b is MonoBehaviour && b.gameObject._keepOnLoad)
					Object.Call(b, "OnLevelWasLoaded", LoadedLevel);
		}

		internal static void LoadLevelAtEndOfFrame(string name) => _levelToLoad = name;

		/// <summary>
		/// Makes an object a prefab: an asset to Instantiate, never live in the scene.
		/// </summary>
		public static T MakePrefab<T>(T obj) where T : Object
		{
			GameObject go = obj as GameObject ?? (obj as Component).gameObject;
			go._isPrefab = true;
			Roots.Remove(go);
			return obj;
		}

		internal static IEnumerable<GameObject> AllSceneObjects()
		{
			Stack<Transform> stack = new Stack<Transform>();
			foreach (GameObject root in Roots.ToArray().Reverse())
				stack.Push(root.transform);
			while (stack.Count > 0)
			{
				Transform t = stack.Pop();
				if (t._destroyed)
					continue;
				yield return t.gameObject;
				for (int i = t._children.Count - 1; i >= 0; i--)
					stack.Push(t._children[i]);
			}
		}

		#endregion

		#region Lifecycle

		internal static void Awaken(Component component)
		{
			if (_building > 0 || !(component is Behaviour b) || b._awoken)
				return;
			b._awoken = true;
			_behaviours.Add(b);
			if (b is ITick tick)
				Ticking.Add(tick);
			if (b is MonoBehaviour)
				Object.Call(b, "Awake");
			if (b.enabled && b.gameObject.activeInHierarchy && !b._destroyed)
				Object.Call(b, "OnEnable");
		}

		/// <summary>
		/// Awake for what never woke, OnEnable for the enabled, through the now active part of the hierarchy.
		/// </summary>
		internal static void Activate(GameObject go)
		{
			if (_building > 0)
				return;
			foreach (Component c in go._components.ToArray())
			{
				if (!go.activeInHierarchy)
					return;
				if (!(c is Behaviour b) || b._destroyed)
					continue;
				if (!b._awoken)
					Awaken(b);
				else if (b.enabled)
					Object.Call(b, "OnEnable");
			}
			foreach (Transform child in go.transform._children.ToArray())
				if (child.gameObject._activeSelf)
					Activate(child.gameObject);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go._components.ToArray())
			{
				if (c is MonoBehaviour m)
					m.StopAllCoroutines();
				if (c is Behaviour b && b._awoken && b.enabled && !b._destroyed)
					Object.Call(b, "OnDisable");
				if (c is Renderer r)
					r.isVisible = false;
			}
			foreach (Transform child in go.transform._children.ToArray())
				if (child.gameObject._activeSelf)
					Deactivate(child.gameObject);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null)
				return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy)
					Deactivate(go);
				foreach (Transform child in go.transform._children.ToArray())
					DestroyNow(child.gameObject);
				foreach (Component c in go._components.ToArray())
					DestroyComponent(c);
				if (go.transform._parent != null)
					go.transform._parent._children.Remove(go.transform);
				Roots.Remove(go);
				go._destroyed = true;
			}
			else if (obj is Component c)
			{
				if (c is Behaviour b && b._awoken && b.enabled && c.gameObject.activeInHierarchy)
					Object.Call(b, "OnDisable");
				DestroyComponent(c);
				c.gameObject._components.Remove(c);
			}
			else
				obj._destroyed = true;
		}

		private static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour m)
			{
				m.StopAllCoroutines();
				if (m._awoken)
					Object.Call(m, "OnDestroy");
			}
			if (c is Behaviour b)
				_behaviours.Remove(b);
			if (c is ITick tick)
				Ticking.Remove(tick);
			CancelScheduled(c, null);
			c._destroyed = true;
		}

		#endregion

		#region Scheduling

		internal static void Schedule(float time, Action action, object owner = null, string name = null) =>
			_scheduled.Add((time, action, owner, name));

		internal static void CancelScheduled(object owner, string name) =>
			_scheduled.RemoveAll(s => s.owner == owner && (name == null || s.name == name));

		#endregion

		#region Frame

		/// <summary>
		/// One frame of dt real seconds, in the engine's order.
		/// </summary>
		public static void Step(float dt = 1f / 60f)
		{
			Time.frameCount++;
			Time.unscaledDeltaTime = dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.unscaledTime += dt;

			while (_fixedTime + Time.fixedDeltaTime <= Time.time)
			{
				_fixedTime += Time.fixedDeltaTime;
				foreach (Behaviour b in Live())
					Object.Call(b, "FixedUpdate");
				Physics.Step();
			}

			RunStarts();
			foreach (Behaviour b in Live())
				Object.Call(b, "Update");
			Resume(c => c.Waiting == null || c.Waiting is WaitForSeconds w && w.Until <= Time.time);
			RunScheduled();
			foreach (ITick tick in Ticking.ToArray())
				if (tick is Behaviour b && b.isActiveAndEnabled)
					tick.Tick(Time.deltaTime);
			foreach (Behaviour b in Live())
				Object.Call(b, "LateUpdate");
			Renderer.UpdateVisibility();
			Resume(c => c.Waiting is WaitForEndOfFrame);
			Input.EndFrame();
			FlushDestroyed();
			if (_levelToLoad != null)
			{
				string level = _levelToLoad;
				_levelToLoad = null;
				LoadScene(level);
			}
		}

		/// <summary>
		/// Start runs once, before the first Update of an enabled script in an active object.
		/// </summary>
		private static void RunStarts()
		{
			for (bool again = true; again;)
			{
				again = false;
				foreach (Behaviour b in _behaviours.ToArray())
				{
					if (b._started || !(b is MonoBehaviour m) || !b.isActiveAndEnabled || b._destroyed)
						continue;
					b._started = true;
					again = true;
					if (Object.Call(b, "Start") is IEnumerator routine)
						m.StartCoroutine(routine);
				}
			}
		}

		private static IEnumerable<Behaviour> Live() =>
			_behaviours.ToArray().Where(b => b is MonoBehaviour && b._started && !b._destroyed && b.isActiveAndEnabled);

		private static void Resume(Func<Coroutine, bool> ready)
		{
			foreach (Coroutine c in Coroutines.ToArray())
				if (!c.Done && c.StartedFrame < Time.frameCount && c.Owner.gameObject.activeInHierarchy && ready(c))
					c.MoveNext();
		}

		private static void RunScheduled()
		{
			foreach (var s in _scheduled.Where(s => s.time <= Time.time).OrderBy(s => s.time).ToArray())
			{
				_scheduled.Remove(s);
				s.action();
			}
		}

		private static void FlushDestroyed()
		{
			Object[] pending = PendingDestroy.ToArray();
			PendingDestroy.Clear();
			foreach (Object obj in pending)
				DestroyNow(obj);
		}

		/// <summary>
		/// Sends a focus change to every script, as the player does when the app goes to or comes from the background.
		/// </summary>
		public static void SetFocus(bool focus)
		{
			foreach (Behaviour b in _behaviours.ToArray().Where(b => b is MonoBehaviour && b.isActiveAndEnabled))
				Object.Call(b, "OnApplicationFocus", focus);
			foreach (Behaviour b in _behaviours.ToArray().Where(b => b is MonoBehaviour && b.isActiveAndEnabled))
				Object.Call(b, "OnApplicationPause", !focus);
		}

		/// <summary>
		/// Drops every object, scene and timer: a fresh player.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject root in Roots.ToArray())
				DestroyNow(root);
			Roots.Clear();
			PendingDestroy.Clear();
			Coroutines.Clear();
			_behaviours.Clear();
			_scheduled.Clear();
			Ticking.Clear();
			_levelToLoad = null;
			_fixedTime = 0f;
			QuitRequested = false;
			Time.Reset();
			Input.Reset();
		}

		#endregion
	}

	/// <summary>
	/// An engine part that advances with each frame.
	/// </summary>
	internal interface ITick
	{
		void Tick(float deltaTime);
	}

	#region Coroutines

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		private readonly float _seconds;
		internal float Until;

		public WaitForSeconds(float seconds) => _seconds = seconds;

		internal void Begin() => Until = Time.time + _seconds;
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>
	/// A running routine. A coroutine that yields another resumes when that one ends.
	/// </summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour Owner;
		internal readonly IEnumerator Routine;
		internal readonly string MethodName;
		internal object Waiting;
		internal int StartedFrame;
		private bool _done;
		private Coroutine _parent;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Owner = owner;
			Routine = routine;
			MethodName = routine?.GetType().Name.Split('>')[0].TrimStart('<');
		}

		internal bool Done
		{
			get => _done;
			set
			{
				_done = value;
				if (!value)
					return;
				Host.Coroutines.Remove(this);
				Owner._coroutines.Remove(this);
			}
		}

		internal void MoveNext()
		{
			bool more;
			try
			{
				more = Routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (Done)
				return;
			if (!more)
			{
				Done = true;
				Coroutine parent = _parent;
				_parent = null;
				if (parent != null && !parent.Done && parent.Owner.gameObject.activeInHierarchy)
					parent.MoveNext();
				return;
			}
			Waiting = Routine.Current;
			StartedFrame = Time.frameCount;
			if (!Host.Coroutines.Contains(this))
				Host.Coroutines.Add(this);
			if (Waiting is WaitForSeconds wait)
				wait.Begin();
			else if (Waiting is IEnumerator nested)
				Waiting = Owner.StartCoroutine(nested);
			if (Waiting is Coroutine child)
			{
				if (child.Done)
					Waiting = null;
				else
					child._parent = this;
			}
		}
	}

	#endregion

	/// <summary>
	/// The frame clock. Scaled time stops when timeScale is 0.
	/// </summary>
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }
		internal static float levelLoadTime;
		public static float timeSinceLevelLoad => time - levelLoadTime;

		internal static void Reset()
		{
			time = deltaTime = unscaledDeltaTime = unscaledTime = levelLoadTime = 0f;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
			frameCount = 0;
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	/// <summary>
	/// The running application: this machine's platform, data folder and network.
	/// </summary>
	public static class Application
	{
		private static string _persistentDataPath;

		/// <summary>
		/// The folder named by UNITY_PERSISTENT_DATA_PATH, else a folder under the user's local data.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				string path = _persistentDataPath ?? Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") ??
					Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "runner");
				Directory.CreateDirectory(path);
				return path;
			}
			set => _persistentDataPath = value;
		}

		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static int loadedLevel => Host.LoadedLevel;

		/// <summary>
		/// Reachable when this machine has a network interface that is up besides the loopback.
		/// </summary>
		public static NetworkReachability internetReachability =>
			System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces().Any(n =>
				n.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up &&
				n.NetworkInterfaceType != System.Net.NetworkInformation.NetworkInterfaceType.Loopback)
				? NetworkReachability.ReachableViaLocalAreaNetwork
				: NetworkReachability.NotReachable;

		public static void LoadLevel(string name) => Host.LoadLevelAtEndOfFrame(name);

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Host.QuitRequested = true;
		}

		/// <summary>
		/// There is no renderer: nothing is captured.
		/// </summary>
		public static void CaptureScreenshot(string filename) => Debug.Log("Application.CaptureScreenshot: " + filename);
	}

	/// <summary>
	/// The device screen; the host sets its size.
	/// </summary>
	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	/// <summary>
	/// One finger on the screen.
	/// </summary>
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		Escape = 27
	}

	/// <summary>
	/// Touches and keys as the host feeds them for the next frame.
	/// </summary>
	public static class Input
	{
		private static readonly List<Touch> _touches = new List<Touch>();
		private static readonly HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();

		public static bool multiTouchEnabled { get; set; } = true;

		/// <summary>
		/// Only the first finger when multi-touch is off.
		/// </summary>
		public static Touch[] touches => (multiTouchEnabled ? _touches : _touches.Take(1)).ToArray();
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];
		public static bool GetKeyDown(KeyCode key) => _keysDown.Contains(key);

		/// <summary>
		/// The host's feed: a touch for the coming frame.
		/// </summary>
		public static void AddTouch(Touch touch) => _touches.Add(touch);

		public static void PressKey(KeyCode key) => _keysDown.Add(key);

		internal static void EndFrame()
		{
			_touches.Clear();
			_keysDown.Clear();
		}

		internal static void Reset() => EndFrame();
	}
}
