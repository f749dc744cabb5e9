// Stand-in for the Unity engine's Animator: plain controller data (states with a length, the state that
// follows at their end, transitions on triggers and bools, an animation event at a state's end, state
// machine behaviours), played frame by frame. Nothing is posed: there is no skeleton.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
	}

	/// <summary>
	/// Told when its state is entered or left.
	/// </summary>
	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}

		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}
	}

	/// <summary>
	/// A state: its length in seconds, the state that follows when it ends (none: it holds or loops), the
	/// animation event sent to the animator's object at its end, and its behaviours.
	/// </summary>
	[Serializable]
	public class AnimatorState
	{
		public string name;
		public float length = 1f;
		public bool loop;
		public string next;
		public string endEvent;
		public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
	}

	/// <summary>
	/// A move to a state, from one state or from any (from null), on a trigger and/or a bool's value.
	/// </summary>
	[Serializable]
	public class AnimatorTransition
	{
		public string from;
		public string to;
		public string trigger;
		public string boolName;
		public bool boolValue = true;
	}

	public class RuntimeAnimatorController : Object
	{
	}

	/// <summary>
	/// Controller data: the first state added is the default one.
	/// </summary>
	public class AnimatorController : RuntimeAnimatorController
	{
		public List<AnimatorState> states = new List<AnimatorState>();
		public List<AnimatorTransition> transitions = new List<AnimatorTransition>();

		public AnimatorState AddState(string name, float length = 1f, string next = null, string endEvent = null, bool loop = false)
		{
			AnimatorState state = new AnimatorState { name = name, length = length, next = next, endEvent = endEvent, loop = loop };
			states.Add(state);
			return state;
		}

		public AnimatorController AddTransition(string from, string to, string trigger = null, string boolName = null, bool boolValue = true)
		{
			transitions.Add(new AnimatorTransition { from = from, to = to, trigger = trigger, boolName = boolName, boolValue = boolValue });
			return this;
		}

		internal AnimatorState Find(int hash) => states.FirstOrDefault(s => Animator.StringToHash(s.name) == hash);
		internal AnimatorState Find(string name) => states.FirstOrDefault(s => s.name == name);
	}

	public struct AnimatorStateInfo
	{
		public int shortNameHash { get; internal set; }
	}

	/// <summary>
	/// Plays its controller's states: triggers and bools move it, a state's end sends its event and goes on.
	/// </summary>
	public class Animator : Behaviour, ITick
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public AnimatorUpdateMode updateMode;
		private readonly HashSet<int> _triggers = new HashSet<int>();
		private readonly Dictionary<int, bool> _bools = new Dictionary<int, bool>();
		private Dictionary<AnimatorState, List<StateMachineBehaviour>> _behaviours;
		private AnimatorState _state;
		private float _time;

		private AnimatorController Controller => runtimeAnimatorController as AnimatorController;

		public static int StringToHash(string name)
		{
			unchecked
			{
				int hash = (int)2166136261;
				foreach (char c in name)
					hash = (hash ^ c) * 16777619;
				return hash;
			}
		}

		public void SetTrigger(string name) => SetTrigger(StringToHash(name));
		public void SetTrigger(int id) => _triggers.Add(id);
		public void ResetTrigger(string name) => ResetTrigger(StringToHash(name));
		public void ResetTrigger(int id) => _triggers.Remove(id);
		public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
		public void SetBool(int id, bool value) => _bools[id] = value;
		public bool GetBool(string name) => GetBool(StringToHash(name));
		public bool GetBool(int id) => _bools.TryGetValue(id, out bool value) && value;

		public void Play(string stateName, int layer = -1, float normalizedTime = 0f) => Play(StringToHash(stateName), layer, normalizedTime);

		public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f)
		{
			AnimatorState state = Controller?.Find(stateNameHash);
			if (state != null)
				Enter(state, normalizedTime * state.length);
		}

		/// <summary>
		/// This animator's own copies of the behaviours of its controller's states.
		/// </summary>
		public T[] GetBehaviours<T>() where T : StateMachineBehaviour =>
			Behaviours.Values.SelectMany(list => list).OfType<T>().ToArray();

		private Dictionary<AnimatorState, List<StateMachineBehaviour>> Behaviours =>
			_behaviours ??= Controller == null
				? new Dictionary<AnimatorState, List<StateMachineBehaviour>>()
				: Controller.states.ToDictionary(s => s, s => s.behaviours.Select(b => (StateMachineBehaviour)b.ShallowCopy()).ToList());

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			if (_state == null && Controller != null && Controller.states.Count > 0)
				Enter(Controller.states[0], 0f);
			return Info(_state);
		}

		private static AnimatorStateInfo Info(AnimatorState state) => state == null
			? default
			: new AnimatorStateInfo
			{
				shortNameHash = StringToHash(state.name)
			};

		private void Enter(AnimatorState state, float time)
		{
			if (_state != null)
				foreach (StateMachineBehaviour b in Behaviours[_state].ToArray())
					b.OnStateExit(this, Info(_state), 0);
			_state = state;
			_time = time;
			foreach (StateMachineBehaviour b in Behaviours[state].ToArray())
				b.OnStateEnter(this, Info(state), 0);
		}

		void ITick.Tick(float deltaTime)
		{
			AnimatorController controller = Controller;
			if (controller == null || controller.states.Count == 0 || _destroyed)
				return;
			if (_state == null)
				Enter(controller.states[0], 0f);
			foreach (AnimatorTransition t in controller.transitions)
			{
				if (t.from != null && t.from != _state.name || t.trigger == null && t.boolName == null)
					continue;
				if (t.trigger != null && !_triggers.Contains(StringToHash(t.trigger)))
					continue;
				if (t.boolName != null && GetBool(t.boolName) != t.boolValue)
					continue;
				if (t.trigger == null && t.to == _state.name)
					continue;
				if (t.trigger != null)
					_triggers.Remove(StringToHash(t.trigger));
				Enter(controller.Find(t.to), 0f);
				return;
			}
			float before = _time;
			_time += updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : deltaTime;
			if (before >= _state.length || _time < _state.length)
				return;
			AnimatorState ended = _state;
			if (ended.endEvent != null)
				gameObject.SendMessage(ended.endEvent);
			if (ended.next != null && _state == ended)
				Enter(controller.Find(ended.next), _time - ended.length);
			else if (ended.loop && _state == ended)
				_time -= ended.length;
		}
	}

	public enum AnimatorUpdateMode
	{
		Normal,
		UnscaledTime
	}
}
