// Stand-in for the engine's player loop: object lifetimes, fixed 1/30 s frames, the script messages,
// coroutines, Invoke, SendMessage, scene loading and the wiring of serialized fields a scene would hold.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine.Host
{
	public static class Loop
	{
		/// <summary>
		/// Every frame here is exactly 1/30 s of game time and FixedUpdate runs once per frame,
		/// unlike Unity, where frame length varies and the fixed step (0.02 s by default) can run
		/// zero or several times in one frame.
		/// </summary>
		public const float FrameTime = 1f / 30f;
		// The number of blank elements a scene's arrays of objects get: above the highest index the game's code uses
		// (20 also divides a circle into whole degrees, as the damage-direction indicators do).
		public const int ArrayLength = 20;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invocations = new List<Invocation>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static List<Component> batch;
		static bool prefabMode;
		static string pendingScene;

		// The host's table: builds a scene's root objects by name (false when it has no such scene).
		public static Func<string, bool> SceneBuilder;
		public static string[] BuildScenes = new string[0];
		// The host's table: the scenes that come in asset bundles, not in the build.
		public static string[] BundleScenes = new string[0];
		// The host's table: which object a serialized field holds, when a job needs more than a blank object.
		public static Func<Component, FieldInfo, object> FieldSource;
		// What FieldSource gives for an object field the scene leaves empty (None): it stays null.
		public static readonly object None = new object();

		public static IEnumerable<GameObject> Objects { get { return objects.Where(g => !g.destroyed).ToArray(); } }

		class Invocation
		{
			public Component target;
			public string method;
			public Action action;
			public float at;
			public float rate;
		}

		internal static void Register(GameObject go)
		{
			go.live = !prefabMode;
			if (go.live)
				objects.Add(go);
			// Its Transform joins what is being built, so that the wiring finds the object by its name.
			batch?.Add(go.transform);
		}

		internal static void Added(Component c)
		{
			if (batch != null)
				batch.Add(c);
			else if (c.owner.live && c.owner.activeInHierarchy)
				Wake(c);
		}

		// Builds a scene (or a prefab) with awakening held back until its serialized fields are wired.
		public static void Build(bool prefab, Action create)
		{
			List<Component> outer = batch;
			bool outerMode = prefabMode;
			batch = new List<Component>();
			prefabMode = prefab;
			try
			{
				create();
				Wire(batch);
			}
			finally
			{
				List<Component> built = batch;
				batch = outer;
				prefabMode = outerMode;
				if (!prefab)
					WakeAll(built);
			}
		}

		static void WakeAll(List<Component> built)
		{
			if (batch != null)
				batch.AddRange(built);
			else
				foreach (Component c in built)
					if (!c.destroyed && c.owner.live && c.owner.activeInHierarchy)
						Wake(c);
		}

		static void Wake(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null || b.awoken)
				return;
			b.awoken = true;
			Call(c, "Awake");
			if (b.enabledFlag && !b.destroyed && b.owner.activeInHierarchy)
				Call(c, "OnEnable");
		}

		// ---------------------------------------------------------------- activation

		static IEnumerable<GameObject> Tree(GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform.children.ToArray())
				foreach (GameObject d in Tree(child.owner))
					yield return d;
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.activeSelfFlag == value)
				return;
			bool was = go.activeInHierarchy;
			go.activeSelfFlag = value;
			HierarchyChanged(go, was);
		}

		internal static void HierarchyChanged(GameObject go, bool wasActive)
		{
			if (!go.live || batch != null || go.activeInHierarchy == wasActive)
				return;
			foreach (GameObject d in Tree(go).ToArray())
			{
				if (d.activeSelfFlag == false && d != go)
					continue;
				foreach (Component c in d.components.ToArray())
				{
					Behaviour b = c as Behaviour;
					if (b == null || b.destroyed)
						continue;
					if (wasActive)
					{
						if (b.awoken && b.enabledFlag)
							Call(b, "OnDisable");
						StopCoroutines(b as MonoBehaviour, r => true);
					}
					else if (!b.awoken)
						Wake(b);
					else if (b.enabledFlag)
						Call(b, "OnEnable");
				}
			}
		}

		internal static void SetEnabled(Behaviour b, bool value)
		{
			if (b.enabledFlag == value)
				return;
			b.enabledFlag = value;
			if (!b.owner.live || batch != null || !b.owner.activeInHierarchy)
				return;
			if (!b.awoken)
				Wake(b);
			else
				Call(b, value ? "OnEnable" : "OnDisable");
		}

		// ---------------------------------------------------------------- destruction

		internal static void Destroy(Object obj, float t)
		{
			doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (GameObject d in Tree(go).ToArray())
				{
					bool active = d.activeInHierarchy;
					foreach (Component c in d.components.ToArray())
						Retire(c, active);
					d.destroyed = true;
					objects.Remove(d);
				}
				if (go.transform.parent != null)
					go.transform.parent.children.Remove(go.transform);
				return;
			}
			Component comp = obj as Component;
			// Destroying a Transform is ignored without a message here, while Unity also refuses
			// it but logs an error telling the caller to destroy the game object instead.
			if (comp is Transform)
				return;
			if (comp != null)
			{
				Retire(comp, comp.owner.activeInHierarchy);
				comp.owner.components.Remove(comp);
				return;
			}
			obj.destroyed = true;
		}

		static void Retire(Component c, bool active)
		{
			Behaviour b = c as Behaviour;
			if (b != null && b.awoken && !b.destroyed)
			{
				if (active && b.enabledFlag)
					Call(b, "OnDisable");
				Call(b, "OnDestroy");
			}
			c.destroyed = true;
			StopCoroutines(c as MonoBehaviour, r => true);
			invocations.RemoveAll(i => i.target == (object)c);
		}

		// ---------------------------------------------------------------- instantiation

		internal static Object Clone(Object original, Action<GameObject> place)
		{
			GameObject source = original as GameObject ?? (original as Component)?.owner;
			if (source == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<object, object>());
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>();
			List<Component> outer = batch;
			bool outerMode = prefabMode;
			batch = new List<Component>();
			prefabMode = false;
			GameObject clone;
			List<Component> built;
			try
			{
				clone = CloneTree(source, map);
				clone.name = source.name + "(Clone)";
				foreach (KeyValuePair<object, object> pair in map.ToArray())
					if (pair.Key is Component && !(pair.Key is Transform))
						CopyFields(pair.Key, pair.Value, map);
				place?.Invoke(clone);
			}
			finally
			{
				built = batch;
				batch = outer;
				prefabMode = outerMode;
			}
			WakeAll(built);
			return original is GameObject ? clone : (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(source.name);
			go.tag = source.tag;
			go.layer = source.layer;
			go.activeSelfFlag = source.activeSelfFlag;
			map[source] = go;
			foreach (Component c in source.components)
			{
				Component copy = c is Transform && !(c is RectTransform) ? go.transform : go.AddComponent(c.GetType());
				if (copy is Behaviour)
					((Behaviour)copy).enabledFlag = ((Behaviour)c).enabledFlag;
				Transform t = c as Transform;
				if (t != null)
				{
					Transform ct = (Transform)copy;
					ct.localPosition = t.localPosition;
					ct.localRotation = t.localRotation;
					ct.localScale = t.localScale;
				}
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children)
				CloneTree(child.owner, map).transform.SetParent(go.transform, false);
			return go;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			bool engine = from.GetType().Assembly == typeof(Loop).Assembly;
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (engine || IsSerialized(f))
						f.SetValue(to, Remap(f.GetValue(from), map));
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			object mapped;
			if (value == null)
				return null;
			if (value is Object)
				return map.TryGetValue(value, out mapped) ? mapped : value;
			Array array = value as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			Type type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
					copy.Add(Remap(item, map));
				return copy;
			}
			if (type.IsClass && type.IsSerializable && type.Assembly != typeof(object).Assembly && !(value is Delegate))
			{
				object copy = Activator.CreateInstance(type, true);
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					f.SetValue(copy, Remap(f.GetValue(value), map));
				return copy;
			}
			return value;
		}

		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized || f.IsLiteral)
				return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		// ---------------------------------------------------------------- wiring what a scene would hold

		// How many of the batch's components the scene itself made (the blank objects wiring adds come after them).
		static int made;

		static void Wire(List<Component> built)
		{
			int outer = made;
			made = built.Count;
			for (int i = 0; i < built.Count; i++)
			{
				Component c = built[i];
				if (c.GetType().Assembly == typeof(Loop).Assembly)
					continue;
				for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component) && t != null; t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (IsSerialized(f) && !f.IsDefined(typeof(HideInInspector), false) && f.GetValue(c) == null)
							WireField(c, f, built);
			}
			made = outer;
		}

		static void WireField(Component holder, FieldInfo f, List<Component> built)
		{
			Type type = f.FieldType;
			object given = FieldSource == null ? null : FieldSource(holder, f);
			if (given != null)
				f.SetValue(holder, given == None ? null : given);
			else if (typeof(Object).IsAssignableFrom(type))
				f.SetValue(holder, Make(type, f.Name, holder, built, true));
			else if (type.IsArray && typeof(Object).IsAssignableFrom(type.GetElementType()))
			{
				Array array = Array.CreateInstance(type.GetElementType(), ArrayLength);
				for (int i = 0; i < ArrayLength; i++)
					array.SetValue(Make(type.GetElementType(), f.Name + i, holder, built, false), i);
				f.SetValue(holder, array);
			}
			else if (type.IsArray)
				f.SetValue(holder, Array.CreateInstance(type.GetElementType(), 0));
			else if (type == typeof(string))
				f.SetValue(holder, "");
			else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				f.SetValue(holder, Activator.CreateInstance(type));
			else if (type.IsClass && type.IsSerializable && type.Assembly != typeof(object).Assembly && type.GetConstructor(Type.EmptyTypes) != null)
				f.SetValue(holder, Activator.CreateInstance(type));
		}

		static object Make(Type type, string name, Component holder, List<Component> built, bool share)
		{
			if (type == typeof(GameObject) || type == typeof(Object))
				return Named(name, built) ?? Child(name, holder).gameObject;
			if (!typeof(Component).IsAssignableFrom(type))
			{
				Object asset = (Object)Activator.CreateInstance(type, true);
				asset.name = name;
				return asset;
			}
			if (share)
			{
				GameObject named = Named(name, built);
				Component found = named == null ? null : named.GetComponent(type);
				if (found == null && type.Assembly != typeof(Loop).Assembly)
					found = built.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
				if (found != null)
					return found;
				if (named != null)
					return named.AddComponent(Concrete(type));
			}
			Transform child = Child(name, holder);
			return type == typeof(Transform) ? child : child.gameObject.AddComponent(Concrete(type));
		}

		static GameObject Named(string name, List<Component> built)
		{
			Transform t = (Transform)built.Take(made).FirstOrDefault(c => c is Transform && !c.destroyed && string.Equals(c.owner.name, name, StringComparison.OrdinalIgnoreCase));
			return t == null ? null : t.owner;
		}

		static Transform Child(string name, Component holder)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(holder.transform, false);
			return go.transform;
		}

		static Type Concrete(Type type)
		{
			if (!type.IsAbstract)
				return type;
			if (type == typeof(Collider))
				return typeof(BoxCollider);
			if (type == typeof(Renderer))
				return typeof(MeshRenderer);
			return typeof(Loop).Assembly.GetTypes().First(t => type.IsAssignableFrom(t) && !t.IsAbstract);
		}

		// ---------------------------------------------------------------- lookups

		internal static IEnumerable<Object> FindObjects(Type type)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					yield return go;
				foreach (Component c in go.components.ToArray())
					if (type.IsInstanceOfType(c) && !c.destroyed)
						yield return c;
			}
		}

		internal static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject root in objects.Where(g => g.transform.parent == null && g.name == parts[0] && g.activeInHierarchy))
				{
					Transform t = root.transform.Find(parts[1]);
					if (t != null && t.owner.activeInHierarchy)
						return t.owner;
				}
				return null;
			}
			return objects.FirstOrDefault(g => !g.destroyed && g.name == name && g.activeInHierarchy);
		}

		// ---------------------------------------------------------------- messages

		static MethodInfo Method(Type type, string name, int maxArgs)
		{
			string key = type.FullName + ":" + name + ":" + maxArgs;
			MethodInfo m;
			if (methods.TryGetValue(key, out m))
				return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= maxArgs && !x.IsGenericMethodDefinition)
					.OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
			methods[key] = m;
			return m;
		}

		public static bool Has(Component c, string name)
		{
			return Method(c.GetType(), name, 1) != null;
		}

		static object Call(Component c, string name)
		{
			MethodInfo m = Method(c.GetType(), name, 0);
			object result = m == null ? null : Run(c, m, new object[0]);
			IEnumerator routine = result as IEnumerator;
			if (routine != null && c is MonoBehaviour)
				StartCoroutine((MonoBehaviour)c, routine, name);
			return result;
		}

		static object Run(Component c, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(c, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		// Calls a method by name with an optional argument, as SendMessage, Invoke and StartCoroutine(string) do.
		public static object CallMethod(Component c, string name, object arg)
		{
			MethodInfo m = Method(c.GetType(), name, 1);
			if (m == null)
				return null;
			ParameterInfo[] ps = m.GetParameters();
			return Run(c, m, ps.Length == 0 ? new object[0] : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
		}

		internal static void SendMessage(GameObject go, string name, object arg, bool broadcast)
		{
			foreach (GameObject target in broadcast ? Tree(go).Where(g => g.activeInHierarchy).ToArray() : new[] { go })
				foreach (Component c in target.components.ToArray())
					if (!c.destroyed && (c is MonoBehaviour) && Method(c.GetType(), name, 1) != null)
						CallMethod(c, name, arg);
		}

		// ---------------------------------------------------------------- coroutines and Invoke

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null)
				return null;
			if (!owner.owner.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(owner, routine, name);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			if ((object)owner == null)
				return;
			foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner && which(c)).ToArray())
				Finish(c);
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			coroutines.Remove(c);
		}

		static void Advance(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Finish(c);
					return;
				}
				if (c.done)
					return;
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0)
						Finish(c);
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator)
				{
					c.stack.Push((IEnumerator)y);
					continue;
				}
				c.wait = y;
				c.frame = Time.frameCount;
				if (y is WaitForSeconds)
					c.until = Time.time + ((WaitForSeconds)y).seconds;
				else if (y is WaitForSecondsRealtime)
					c.until = Time.realtimeSinceStartup + ((WaitForSecondsRealtime)y).waitTime;
				return;
			}
		}

		static bool Ready(Coroutine c, string phase)
		{
			object w = c.wait;
			if (w is WaitForEndOfFrame)
				return phase == "end";
			if (w is WaitForFixedUpdate)
				return phase == "fixed" && Time.frameCount > c.frame;
			if (phase != "update" || Time.frameCount <= c.frame && !(w is Coroutine || w is CustomYieldInstruction || w is AsyncOperation))
				return false;
			if (w is WaitForSeconds)
				return Time.time >= c.until;
			if (w is WaitForSecondsRealtime)
				return Time.realtimeSinceStartup >= c.until;
			if (w is Coroutine)
				return ((Coroutine)w).done;
			if (w is CustomYieldInstruction)
				return !((CustomYieldInstruction)w).keepWaiting;
			if (w is AsyncOperation)
				return ((AsyncOperation)w).isDone;
			return true;
		}

		static void ResumeCoroutines(string phase)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && Ready(c, phase))
					Advance(c);
		}

		internal static void Invoke(MonoBehaviour target, string method, float time, float rate)
		{
			invocations.Add(new Invocation { target = target, method = method, at = Time.time + time, rate = rate });
		}

		// Runs an action after some game time, unless its owner is destroyed first (what an engine component schedules).
		public static void After(Component owner, float seconds, Action action)
		{
			invocations.Add(new Invocation { target = owner, action = action, at = Time.time + seconds, rate = -1f });
		}

		internal static void CancelInvoke(MonoBehaviour target, string method)
		{
			invocations.RemoveAll(i => i.target == (object)target && (method == null || i.method == method));
		}

		static void RunInvocations()
		{
			foreach (Invocation i in invocations.ToArray())
			{
				if (!invocations.Contains(i) || Time.time < i.at)
					continue;
				if (i.rate < 0f)
					invocations.Remove(i);
				else
					i.at += Mathf.Max(i.rate, FrameTime);
				if (i.target.destroyed)
					continue;
				if (i.action != null)
					i.action();
				else
				{
					if (Method(i.target.GetType(), i.method, 0) == null)
						Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
					else
						Call(i.target, i.method);
				}
			}
		}

		// ---------------------------------------------------------------- frames and scenes

		static Behaviour[] Running()
		{
			List<Behaviour> all = new List<Behaviour>();
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is MonoBehaviour && ((Behaviour)c).awoken && ((Behaviour)c).enabledFlag)
							all.Add((Behaviour)c);
			return all.ToArray();
		}

		static void Message(string name, bool startedOnly = true)
		{
			foreach (Behaviour b in Running())
				if (!b.destroyed && b.enabledFlag && b.owner.activeInHierarchy && (b.started || !startedOnly) && Method(b.GetType(), name, 0) != null)
					Call(b, name);
		}

		// Start for the behaviours that haven't had it: before their first Update, and before a touch reaches them.
		public static void StartNew()
		{
			foreach (Behaviour b in Running())
				if (!b.started && !b.destroyed && b.enabledFlag && b.owner.activeInHierarchy)
				{
					b.started = true;
					Call(b, "Start");
				}
		}

		// One frame of 1/30 s of game time.
		public static void Step()
		{
			Time.Advance(FrameTime);
			StartNew();
			if (Time.timeScale > 0f)
			{
				Message("FixedUpdate");
				Physics.Step(Time.deltaTime);
				ResumeCoroutines("fixed");
			}
			Message("Update");
			RunInvocations();
			ResumeCoroutines("update");
			Message("LateUpdate");
			// OnGUI runs once per frame here, while Unity calls it at least twice per frame (for
			// layout and repaint) and again for each input event.
			Message("OnGUI");
			ResumeCoroutines("end");
			foreach (KeyValuePair<Object, float> d in doomed.ToArray())
				if (d.Value <= Time.time || d.Key is Component && ((Component)d.Key).owner.destroyed)
				{
					doomed.Remove(d);
					DestroyNow(d.Key);
				}
			if (pendingScene != null)
			{
				string scene = pendingScene;
				pendingScene = null;
				LoadNow(scene);
			}
		}

		public static void RequestScene(string name)
		{
			pendingScene = name;
		}

		public static void LoadNow(string name)
		{
			foreach (GameObject root in objects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToArray())
				DestroyNow(root);
			doomed.RemoveAll(d => d.Key.destroyed);
			SceneManager.active = new Scene(name, Array.IndexOf(BuildScenes, name));
			Time.LevelLoaded();
			bool known = false;
			Build(false, () => known = SceneBuilder != null && SceneBuilder(name));
			if (!known)
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			SceneManager.Loaded();
		}

		// Ends everything: every object is destroyed, as when the application quits.
		public static void Reset()
		{
			Message("OnApplicationQuit", false);
			foreach (GameObject root in objects.Where(g => g.transform.parent == null).ToArray())
				DestroyNow(root);
			objects.Clear();
			coroutines.Clear();
			invocations.Clear();
			doomed.Clear();
			pendingScene = null;
		}
	}
}
