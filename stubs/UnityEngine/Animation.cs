// Stand-in for the engine's animation: an Animator keeps its parameters and current state; the host's table adds the
// clips' events, state behaviours and timed state changes, which it runs in game time. Nothing moves or is drawn.
using System.Collections.Generic;
using System.Collections.Immutable;
using UnityEngine.Host;

namespace UnityEngine
{
	public partial class Animator : Behaviour
	{
		// The default state: the one an Animator enters when it is enabled.
		const string DefaultState = "*";

		class Rule
		{
			public string state;
			public float seconds;
			public string message;
			public string next;
			public StateMachineBehaviour behaviour;
		}

		// Immutable, so that a copy made by Instantiate does not share its parameters with the original.
		ImmutableDictionary<string, object> parameters = ImmutableDictionary<string, object>.Empty;
		List<Rule> rules = new List<Rule>();
		string state = DefaultState;
		int entries;
		float stateTime;
		float since;
		float speedValue = 1f;

		public float speed
		{
			get { return speedValue; }
			set
			{
				stateTime = StateTime;
				since = Time.time;
				speedValue = value;
				// The clip's events and end still ahead come sooner or later at the new speed.
				int entry = ++entries;
				if (awoken && isActiveAndEnabled)
					foreach (Rule r in rules.ToArray())
						if (r.state == state && r.behaviour == null && r.seconds >= stateTime)
							Schedule(r, entry);
			}
		}

		float StateTime { get { return stateTime + (Time.time - since) * speedValue; } }

		public static int StringToHash(string name)
		{
			uint hash = 2166136261;
			foreach (char c in name ?? "")
				hash = (hash ^ c) * 16777619;
			return (int)hash;
		}

		T Get<T>(string name)
		{
			object value;
			return parameters.TryGetValue(name, out value) && value is T ? (T)value : default(T);
		}

		public void SetBool(string name, bool value)
		{
			parameters = parameters.SetItem(name, value);
		}

		public bool GetBool(string name)
		{
			return Get<bool>(name);
		}

		// A transition on the parameter's value: setting it to a new value moves the Animator to the state named
		// "<name>=<value>", when the host gave that state a rule.
		public void SetInteger(string name, int value)
		{
			bool changed = GetInteger(name) != value;
			parameters = parameters.SetItem(name, value);
			if (changed && rules.Exists(r => r.state == name + "=" + value))
				Enter(name + "=" + value);
		}

		public int GetInteger(string name)
		{
			return Get<int>(name);
		}

		// A trigger is taken at once by the transition of the same name: the Animator moves to the state it names.
		public void SetTrigger(string name)
		{
			parameters = parameters.Remove(name);
			Enter(name);
		}

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			string name = stateName.Substring(stateName.LastIndexOf('.') + 1);
			if (name != state || !float.IsNegativeInfinity(normalizedTime))
				Enter(name, true, float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime);
		}

		// Only the recorder's playback mode stops; normal play goes on.
		public void Stop()
		{
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(state, StateTime, speedValue);
		}

		// Host: when the Animator enters a state (or takes the trigger of that name; "*" is the default state), the clip's
		// event sends `message` to the object after `seconds`.
		public void AddEvent(string triggerOrState, float seconds, string message)
		{
			Add(new Rule { state = triggerOrState, seconds = seconds, message = message });
		}

		// Host: after `seconds` in state `from` the clip ends and the Animator moves to state `to`.
		public void AddTransition(string from, float seconds, string to)
		{
			Add(new Rule { state = from, seconds = seconds, next = to });
		}

		// Host: a state's behaviour, told when the Animator enters and leaves that state.
		public void AddBehaviour(string stateName, StateMachineBehaviour behaviour)
		{
			rules.Add(new Rule { state = stateName, behaviour = behaviour });
			if (stateName == state && awoken && isActiveAndEnabled)
				behaviour.OnStateEnter(this, GetCurrentAnimatorStateInfo(0), 0);
		}

		void Add(Rule rule)
		{
			rules.Add(rule);
			if (rule.state == state && awoken && isActiveAndEnabled)
				Schedule(rule, entries);
		}

		// The engine restarts an Animator in its default state each time it is enabled.
		void OnEnable()
		{
			Enter(DefaultState, false, 0f);
		}

		void OnDisable()
		{
			entries++;
		}

		void Enter(string name, bool leave = true, float time = 0f)
		{
			AnimatorStateInfo left = GetCurrentAnimatorStateInfo(0);
			string previous = state;
			int entry = ++entries;
			state = name;
			stateTime = time;
			since = Time.time;
			if (!awoken || !isActiveAndEnabled)
				return;
			foreach (Rule r in rules.ToArray())
				if (leave && r.behaviour != null && r.state == previous && entries == entry)
					r.behaviour.OnStateExit(this, left, 0);
			foreach (Rule r in rules.ToArray())
				if (r.state == name && entries == entry)
				{
					if (r.behaviour != null)
						r.behaviour.OnStateEnter(this, GetCurrentAnimatorStateInfo(0), 0);
					else
						Schedule(r, entry);
				}
		}

		void Schedule(Rule rule, int entry)
		{
			if (speedValue <= 0f)
				return;
			Loop.After(this, Mathf.Max(0f, rule.seconds - StateTime) / speedValue, () =>
			{
				if (entries != entry || !isActiveAndEnabled)
					return;
				if (rule.next != null)
					Enter(rule.next);
				else
					gameObject.SendMessage(rule.message, null, SendMessageOptions.DontRequireReceiver);
			});
		}
	}

	public struct AnimatorStateInfo
	{
		readonly string name;

		internal AnimatorStateInfo(string name, float time, float speed)
		{
			this.name = name;
			normalizedTime = time;
			this.speed = speed;
		}

		public float normalizedTime { get; private set; }
		public float speed { get; private set; }

		public bool IsName(string name)
		{
			return name == this.name || name == "Base Layer." + this.name;
		}
	}

	public abstract partial class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}

		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}
	}
}
