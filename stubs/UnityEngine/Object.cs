// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, Transform,
// Instantiate and Destroy, scene membership and the script messages (Awake, OnEnable, OnDisable...).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	/// <summary>
	/// min and max are dropped in this stub; Unity's attribute keeps them in its public min and max
	/// fields.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Class)] public class SelectionBase : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }

	/// <summary>
	/// Adds the named components when the class is added, as the engine does.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public readonly Type[] Types;
		public RequireComponent(params Type[] types) => Types = types;
	}

	/// <summary>
	/// Base of everything the engine owns. A destroyed object compares equal to null.
	/// </summary>
	public class Object
	{
		private static int _nextId;
		private int _id = ++_nextId;
		private string _name;
		internal bool _destroyed;

		public virtual string name
		{
			get => _name;
			set => _name = value;
		}

		internal Object ShallowCopy()
		{
			Object copy = (Object)MemberwiseClone();
			copy._id = ++_nextId;
			return copy;
		}

		public static implicit operator bool(Object o) => !IsNull(o);

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		private static bool IsNull(Object o) => ReferenceEquals(o, null) || o._destroyed;

		public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
		public override int GetHashCode() => _id;
		public override string ToString() => $"{name} ({GetType().Name})";

		#region Instantiate and Destroy

		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			T copy = (T)Cloner.Clone(original, parent, null, null);
			return copy;
		}

		public static Object Instantiate(Object original) => Cloner.Clone(original, null, null, null);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
			Cloner.Clone(original, null, position, rotation);

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
			(T)Cloner.Clone(original, null, position, rotation);

		/// <summary>
		/// Takes effect at the end of the frame, or after t seconds.
		/// </summary>
		public static void Destroy(Object obj, float t = 0f)
		{
			if (IsNull(obj))
				return;
			if (t > 0f)
				Host.Schedule(Time.time + t, () => Destroy(obj));
			else
				Host.PendingDestroy.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// A child object is handled here by marking its root; Unity only keeps root objects,
			// and for a child it logs a warning and marks nothing.
			if (go != null)
				go.transform.root.gameObject._keepOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();

		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

		/// <summary>
		/// Active scene objects only, as the engine finds them.
		/// </summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Host.AllSceneObjects())
			{
				if (!go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					found.Add(go);
				foreach (Component c in go._components)
					if (type.IsInstanceOfType(c) && !c._destroyed)
						found.Add(c);
			}
			return found.ToArray();
		}

		#endregion

		#region Messages

		private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo FindMethod(Type type, string method)
		{
			if (_methods.TryGetValue((type, method), out MethodInfo info))
				return info;
			for (Type t = type; t != null && info == null; t = t.BaseType)
				info = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == method && m.GetParameters().Length <= 1);
			return _methods[(type, method)] = info;
		}

		/// <summary>
		/// Calls a script message by name if the object has it; an exception is logged, as the engine does.
		/// </summary>
		internal static object Call(object target, string method, params object[] args)
		{
			MethodInfo info = FindMethod(target.GetType(), method);
			if (info == null)
				return null;
			object[] pass = info.GetParameters().Length == 0 ? null : new[] { args.Length > 0 ? args[0] : null };
			try
			{
				return info.Invoke(target, pass);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		#endregion
	}

	/// <summary>
	/// An object in a scene: a transform, components, a tag and a layer, active or not.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal bool _activeSelf = true;
		internal bool _keepOnLoad;
		internal bool _isPrefab;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			_components.Add(new Transform { _gameObject = this });
			Host.Roots.Add(this);
			foreach (Type type in components)
				AddComponent(type);
		}

		internal GameObject(string name, Transform transform)
		{
			this.name = name;
			transform._gameObject = this;
			_components.Add(transform);
		}

		public Transform transform => (Transform)_components[0];
		public GameObject gameObject => this;
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool activeSelf => _activeSelf;
		/// <summary>
		/// Any string is simply compared here; Unity reports an error when the tag is not defined
		/// in its tag list.
		/// </summary>
		public bool CompareTag(string tag) => this.tag == tag;

		/// <summary>
		/// Live scene objects only; a prefab never is, nor is anything under an inactive parent.
		/// </summary>
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; t != null; t = t._parent)
					if (!t.gameObject._activeSelf)
						return false;
				return !transform.root.gameObject._isPrefab && !_destroyed;
			}
		}

		/// <summary>
		/// Runs Awake and OnEnable, or OnDisable, on every component whose activity changes, as the engine does;
		/// deactivating stops the coroutines of the object and its children.
		/// </summary>
		public void SetActive(bool value)
		{
			if (_activeSelf == value)
				return;
			bool was = activeInHierarchy;
			_activeSelf = value;
			bool now = activeInHierarchy;
			if (was == now)
				return;
			if (now)
				Host.Activate(this);
			else
				Host.Deactivate(this);
		}

		#region Components

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			foreach (Type required in type.GetCustomAttributes<RequireComponent>(true).SelectMany(r => r.Types))
				if (GetComponent(required) == null)
					AddComponent(required);
			if (type == typeof(RectTransform) || type.IsSubclassOf(typeof(Transform)))
			{
				Transform old = transform;
				Transform replaced = (Transform)Activator.CreateInstance(type, true);
				replaced.CopyFrom(old);
				replaced._gameObject = this;
				_components[0] = replaced;
				foreach (Transform child in replaced._children)
					child._parent = replaced;
				return replaced;
			}
			Component component = (Component)Activator.CreateInstance(type, true);
			component._gameObject = this;
			_components.Add(component);
			if (activeInHierarchy)
				Host.Awaken(component);
			return component;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

		public Component GetComponent(Type type) => _components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c._destroyed);

		public T[] GetComponents<T>() => _components.Where(c => c is T && !c._destroyed).Cast<T>().ToArray();

		public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

		/// <summary>
		/// Depth first from this object; inactive objects are skipped unless asked for.
		/// </summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			Collect(transform, includeInactive, found);
			return found.ToArray();
		}

		private static void Collect<T>(Transform t, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !t.gameObject._activeSelf)
				return;
			found.AddRange(t.gameObject.GetComponents<T>());
			foreach (Transform child in t._children.ToArray())
				Collect(child, includeInactive, found);
		}

		public T GetComponentInParent<T>()
		{
			// Inactive objects are searched too in this stub; Unity's GetComponentInParent without
			// includeInactive returns only components on active objects.
			for (Transform t = transform; t != null; t = t._parent)
			{
				T found = t.gameObject.GetComponent<T>();
				if (found != null)
					return found;
			}
			return default;
		}

		#endregion

		public static GameObject Find(string name) =>
			Host.AllSceneObjects().FirstOrDefault(go => go.name == name && go.activeInHierarchy);

		/// <summary>
		/// Calls the method on every script of this object that has it.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			// A message that no script here has is dropped silently; Unity's SendMessage, which by
			// default requires a receiver, logs an error in that case.
			foreach (Component c in _components.ToArray())
				if (c is MonoBehaviour)
					Call(c, methodName, value);
		}
	}

	/// <summary>
	/// A part of a GameObject.
	/// </summary>
	public class Component : Object
	{
		internal GameObject _gameObject;

		public GameObject gameObject => _gameObject;
		public Transform transform => _gameObject.transform;

		public override string name
		{
			get => _gameObject.name;
			set => _gameObject.name = value;
		}

		public string tag
		{
			get => _gameObject.tag;
			set => _gameObject.tag = value;
		}

		public bool CompareTag(string tag) => _gameObject.tag == tag;
		public T GetComponent<T>() => _gameObject.GetComponent<T>();
		public Component GetComponent(Type type) => _gameObject.GetComponent(type);
		public T[] GetComponents<T>() => _gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => _gameObject.GetComponentInParent<T>();
		public void SendMessage(string methodName, object value = null) => _gameObject.SendMessage(methodName, value);
	}

	/// <summary>
	/// A component that can be enabled and disabled; OnEnable and OnDisable follow.
	/// </summary>
	public class Behaviour : Component
	{
		private bool _enabled = true;

		public bool enabled
		{
			get => _enabled;
			set
			{
				if (_enabled == value)
					return;
				_enabled = value;
				if (!gameObject.activeInHierarchy || !_awoken)
					return;
				Call(this, value ? "OnEnable" : "OnDisable");
			}
		}

		public bool isActiveAndEnabled => _enabled && gameObject.activeInHierarchy;

		internal bool _awoken;
		internal bool _started;
	}

	/// <summary>
	/// The base of every script: coroutines and delayed calls.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> _coroutines = new List<Coroutine>();

		/// <summary>
		/// Runs the routine at once up to its first yield; refused on an inactive object.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
				return new Coroutine(this, routine) { Done = true };
			}
			Coroutine coroutine = new Coroutine(this, routine);
			_coroutines.Add(coroutine);
			coroutine.MoveNext();
			return coroutine;
		}

		/// <summary>
		/// A name with no matching method makes FindMethod give null and this call throw a
		/// NullReferenceException here; Unity logs an error and starts nothing.
		/// </summary>
		public Coroutine StartCoroutine(string methodName) =>
			StartCoroutine((IEnumerator)FindMethod(GetType(), methodName).Invoke(this, null));

		public Coroutine StartCoroutine(string methodName, object value) =>
			StartCoroutine((IEnumerator)FindMethod(GetType(), methodName).Invoke(this, new[] { value }));

		public void StopCoroutine(Coroutine coroutine)
		{
			if (coroutine == null)
				return;
			coroutine.Done = true;
			_coroutines.Remove(coroutine);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in _coroutines.Where(c => c.Routine == routine).ToArray())
				StopCoroutine(c);
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in _coroutines.Where(c => c.MethodName == methodName).ToArray())
				StopCoroutine(c);
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in _coroutines.ToArray())
				StopCoroutine(c);
		}

		/// <summary>
		/// Calls the method after the given seconds of scaled time.
		/// </summary>
		public void Invoke(string methodName, float time) =>
			Host.Schedule(Time.time + time, () => { if (this && isActiveAndEnabled) Call(this, methodName); }, this, methodName);

		public void CancelInvoke() => Host.CancelScheduled(this, null);

		public void CancelInvoke(string methodName) => Host.CancelScheduled(this, methodName);
	}

	/// <summary>
	/// Position, rotation and scale, composed through the parents.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();
		private Vector3 _localPosition;
		private Quaternion _localRotation = Quaternion.identity;
		private Vector3 _localScale = Vector3.one;

		internal void CopyFrom(Transform other)
		{
			_parent = other._parent;
			_children.AddRange(other._children);
			_localPosition = other._localPosition;
			_localRotation = other._localRotation;
			_localScale = other._localScale;
			if (_parent != null)
				_parent._children[_parent._children.IndexOf(other)] = this;
		}

		public Transform parent
		{
			get => _parent;
			set => SetParent(value, true);
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t._parent != null)
					t = t._parent;
				return t;
			}
		}

		public int childCount => _children.Count;
		public Transform GetChild(int index) => _children[index];
		public IEnumerator GetEnumerator() => _children.ToList().GetEnumerator();

		public void SetParent(Transform parent) => SetParent(parent, true);

		/// <summary>
		/// Keeps the world position, rotation and scale unless told not to.
		/// </summary>
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (parent == _parent)
				return;
			Vector3 position = this.position;
			Quaternion rotation = this.rotation;
			Vector3 scale = lossyScale;
			bool wasActive = gameObject.activeInHierarchy;
			if (_parent != null)
				_parent._children.Remove(this);
			else
				Host.Roots.Remove(gameObject);
			_parent = parent;
			if (parent != null)
				parent._children.Add(this);
			else if (!gameObject._isPrefab)
				Host.Roots.Add(gameObject);
			if (worldPositionStays)
			{
				this.position = position;
				this.rotation = rotation;
				Vector3 parentScale = parent != null ? parent.lossyScale : Vector3.one;
				_localScale = new Vector3(Div(scale.x, parentScale.x), Div(scale.y, parentScale.y), Div(scale.z, parentScale.z));
			}
			bool isActive = gameObject.activeInHierarchy;
			if (isActive && !wasActive)
				Host.Activate(gameObject);
			else if (wasActive && !isActive)
				Host.Deactivate(gameObject);
		}

		private static float Div(float a, float b) => b == 0f ? 0f : a / b;

		/// <summary>
		/// A path of child names separated by '/', inactive children included.
		/// </summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t._children.FirstOrDefault(c => c.name == part);
				if (t == null)
					return null;
			}
			return t;
		}

		public Transform FindChild(string name) => Find(name);

		#region Coordinates

		public Vector3 localPosition
		{
			get => _localPosition;
			set => _localPosition = value;
		}

		public Quaternion localRotation
		{
			get => _localRotation;
			set => _localRotation = value;
		}

		public Vector3 localScale
		{
			get => _localScale;
			set => _localScale = value;
		}

		public Vector3 lossyScale => _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale);

		public Vector3 position
		{
			get => _parent == null ? _localPosition : _parent.TransformPoint(_localPosition);
			set => _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => _parent == null ? _localRotation : _parent.rotation * _localRotation;
			set => _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
		}

		public Vector3 eulerAngles
		{
			get => rotation.eulerAngles;
			set => rotation = Quaternion.Euler(value);
		}

		public Vector3 localEulerAngles
		{
			get => _localRotation.eulerAngles;
			set => _localRotation = Quaternion.Euler(value);
		}

		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;

		public Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(lossyScale, point);

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 local = Quaternion.Inverse(rotation) * (point - position);
			Vector3 scale = lossyScale;
			return new Vector3(Div(local.x, scale.x), Div(local.y, scale.y), Div(local.z, scale.z));
		}

		public void Rotate(Vector3 eulerAngles) => Rotate(eulerAngles, Space.Self);

		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion delta = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self)
				_localRotation = _localRotation * delta;
			else
				rotation = delta * rotation;
		}

		#endregion
	}

	public enum Space
	{
		World,
		Self
	}

}
