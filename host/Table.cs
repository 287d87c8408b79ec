// The host's table (Table/*.txt, read in name order): each scene's root objects and the components they carry, the prefabs,
// the prefabs a serialized field holds, and the events of the animation clips the scenes play.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Host;

public class Table
{
	readonly Dictionary<string, List<string>> scenes = new Dictionary<string, List<string>>();
	readonly Dictionary<string, List<string>> prefabSources = new Dictionary<string, List<string>>();
	readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
	readonly List<string[]> fields = new List<string[]>();
	readonly List<string[]> events = new List<string[]>();
	readonly Assembly[] assemblies;
	public readonly List<string> SceneOrder = new List<string>();

	public Table(IEnumerable<string> files)
	{
		assemblies = new[] { typeof(Table).Assembly, Assembly.Load("Program"), typeof(GameObject).Assembly };
		List<string> current = null;
		List<string> bundleScenes = new List<string>();
		foreach (string raw in files.SelectMany(File.ReadAllLines))
		{
			string line = raw.TrimEnd();
			string trimmed = line.Trim();
			if (trimmed.Length == 0 || trimmed.StartsWith("#"))
				continue;
			string[] words = trimmed.Split(' ');
			if ((words[0] == "scene" || words[0] == "block") && line == trimmed)
			{
				// "scene <name> = <other> + <other>" starts with the lines the others have so far; a block holds lines for
				// scenes to start with and is no scene itself.
				string[] name = trimmed.Substring(6).Split(new[] { " = ", " + " }, StringSplitOptions.None);
				if (words[0] == "scene")
					SceneOrder.Add(name[0]);
				scenes[name[0]] = current = name.Skip(1).SelectMany(n => scenes[n]).ToList();
			}
			else if (words[0] == "bundle" && line == trimmed)
				bundleScenes.Add(trimmed.Substring(7));
			else if (words[0] == "prefab" && line == trimmed)
				prefabSources[trimmed.Substring(7)] = current = new List<string>();
			else if (words[0] == "field" && line == trimmed)
				fields.Add((trimmed + " ").Substring(6).Split(new[] { " = " }, 2, StringSplitOptions.None).Select(x => x.Trim()).ToArray());
			else if ((words[0] == "anim" || words[0] == "transition" || words[0] == "behaviour") && line == trimmed)
				events.Add(words);
			else
				current.Add(line);
		}
		Loop.BuildScenes = SceneOrder.Except(bundleScenes).ToArray();
		Loop.BundleScenes = bundleScenes.ToArray();
		Loop.SceneBuilder = BuildScene;
		Loop.FieldSource = FieldValue;
		Resources.Prefab = Prefab;
	}

	public Type FindType(string name)
	{
		foreach (Assembly a in assemblies)
		{
			Type t = a.GetTypes().FirstOrDefault(x => x.FullName == name) ?? a.GetTypes().FirstOrDefault(x => x.Name == name && (typeof(Component).IsAssignableFrom(x) || typeof(StateMachineBehaviour).IsAssignableFrom(x)));
			if (t != null)
				return t;
		}
		return null;
	}

	bool BuildScene(string name)
	{
		List<string> lines;
		if (!scenes.TryGetValue(name, out lines))
			return false;
		Create(lines);
		return true;
	}

	public GameObject Prefab(string path)
	{
		string name = path.Split('/').Last();
		GameObject prefab;
		if (prefabs.TryGetValue(name, out prefab))
			return prefab;
		List<string> lines;
		if (!prefabSources.TryGetValue(name, out lines))
			return null;
		Loop.Build(true, () => prefab = Create(lines).First());
		prefabs[name] = prefab;
		return prefab;
	}

	// Lines: "<indent><name>[ #tag][ @layer][ (x,y,z)][ -]: Component Component ..." (two spaces of indent a level; "-" starts
	// inactive; a layer by name or number; (x,y,z) the local position).
	List<GameObject> Create(List<string> lines)
	{
		List<GameObject> roots = new List<GameObject>(), made = new List<GameObject>();
		Stack<KeyValuePair<int, GameObject>> parents = new Stack<KeyValuePair<int, GameObject>>();
		foreach (string line in lines)
		{
			int depth = (line.Length - line.TrimStart().Length) / 2;
			string[] halves = line.Trim().Split(new[] { ':' }, 2);
			List<string> head = halves[0].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
			string tag = head.FirstOrDefault(w => w.StartsWith("#"));
			string layer = head.FirstOrDefault(w => w.StartsWith("@"));
			string at = head.FirstOrDefault(w => w.StartsWith("("));
			bool inactive = head.Remove("-");
			head.Remove(tag);
			head.Remove(layer);
			head.Remove(at);
			GameObject go = new GameObject(string.Join(" ", head));
			if (tag != null)
				go.tag = tag.Substring(1);
			if (layer != null)
			{
				int number;
				go.layer = int.TryParse(layer.Substring(1), out number) ? number : LayerMask.NameToLayer(layer.Substring(1));
			}
			while (parents.Count > 0 && parents.Peek().Key >= depth)
				parents.Pop();
			if (parents.Count > 0)
				go.transform.SetParent(parents.Peek().Value.transform, false);
			else
				roots.Add(go);
			parents.Push(new KeyValuePair<int, GameObject>(depth, go));
			if (at != null)
			{
				float[] xyz = at.Trim('(', ')').Split(',').Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray();
				go.transform.localPosition = new Vector3(xyz[0], xyz[1], xyz[2]);
			}
			foreach (string component in halves.Length > 1 ? halves[1].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries) : new string[0])
			{
				Type type = FindType(component);
				if (type == null)
					Console.WriteLine("host: no component type " + component);
				else
					go.AddComponent(type);
			}
			foreach (string[] e in events.Where(e => e[1] == go.name))
				foreach (Animator animator in go.GetComponents<Animator>())
				{
					if (e[0] == "anim")
						animator.AddEvent(e[2], float.Parse(e[3], CultureInfo.InvariantCulture), e[4]);
					else if (e[0] == "transition")
						animator.AddTransition(e[2], float.Parse(e[3], CultureInfo.InvariantCulture), e[4]);
					else
						animator.AddBehaviour(e[2], (StateMachineBehaviour)Activator.CreateInstance(FindType(e[3])));
				}
			if (inactive)
				go.SetActive(false);
			SetValues(go);
			made.Add(go);
		}
		made.ForEach(SetValues);
		return roots;
	}

	// "field [object/]Type.field = value ...": what a serialized field holds: prefabs (or their components), objects of
	// the scene by name, assets (blank, as missing art) or plain values (numbers, words, enum names); several values make
	// an array or a list (none, an empty one), a single value (a text) may have spaces, a text among several has them
	// within quotes. With an object name first, only that object's component; that line comes first.
	object FieldValue(Component holder, FieldInfo field)
	{
		string key = holder.GetType().Name + "." + field.Name;
		string[] f = fields.FirstOrDefault(x => x[0] == holder.gameObject.name + "/" + key) ?? fields.FirstOrDefault(x => x[0] == key);
		if (f == null)
			return null;
		bool list = field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>);
		Type type = field.FieldType.IsArray ? field.FieldType.GetElementType() : list ? field.FieldType.GetGenericArguments()[0] : field.FieldType;
		if (!field.FieldType.IsArray && !list)
			return f[1] == "" && typeof(UnityEngine.Object).IsAssignableFrom(type) ? Loop.None : Value(f[1], type, holder);
		object[] values = Regex.Matches(f[1], "(\"[^\"]*\"|[^ \"])+").Select(m => Value(m.Value, type, holder)).ToArray();
		if (list)
		{
			IList items = (IList)Activator.CreateInstance(field.FieldType);
			foreach (object v in values)
				items.Add(v);
			return items;
		}
		return Items(values, type);
	}

	static Array Items(object[] values, Type type)
	{
		Array array = Array.CreateInstance(type, values.Length);
		Array.Copy(values, array, values.Length);
		return array;
	}

	// An object's name is looked for first among the holder's prefab (or root object) and its children.
	object Value(string v, Type type, Component holder)
	{
		if (typeof(UnityEngine.Events.UnityEvent).IsAssignableFrom(type))
			return Calls(v, type);
		if (type.IsArray)
			return Items(v.Split('+').Select(x => Value(x, type.GetElementType(), holder)).ToArray(), type.GetElementType());
		if ((type.IsValueType || type.IsSerializable) && !type.IsPrimitive && !type.IsEnum && type != typeof(string) && !typeof(UnityEngine.Object).IsAssignableFrom(type))
			return Compound(new Queue<string>(v.Split(',')), type, holder);
		if (!typeof(UnityEngine.Object).IsAssignableFrom(type))
			return type.IsEnum ? Enum.Parse(type, v) : Convert.ChangeType(v.Trim('"'), type, CultureInfo.InvariantCulture);
		if (type != typeof(GameObject) && type != typeof(UnityEngine.Object) && !typeof(Component).IsAssignableFrom(type))
			return Resources.Load(v, type);
		GameObject go = holder.transform.root.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).FirstOrDefault(g => g.name == v)
			?? Prefab(v) ?? Loop.Objects.FirstOrDefault(g => g.name == v);
		return go == null || type == typeof(GameObject) ? go : (object)go.GetComponent(type);
	}

	// An event's persistent calls (a Button's onClick): "<object or Type>.<Method> ...", each made, when the event is
	// raised, on the first component of that object (else of that type) that has the method.
	object Calls(string v, Type type)
	{
		UnityEngine.Events.UnityEvent e = (UnityEngine.Events.UnityEvent)Activator.CreateInstance(type);
		foreach (string call in v.Split(' '))
			e.AddListener(() =>
			{
				string target = call.Substring(0, call.LastIndexOf('.')), method = call.Substring(call.LastIndexOf('.') + 1);
				IEnumerable<Component> all = Loop.Objects.SelectMany(g => g.GetComponents<Component>());
				Component c = all.Where(x => x.gameObject.name == target).Concat(all.Where(x => x.GetType().Name == target))
					.FirstOrDefault(x => Loop.Has(x, method));
				if (c == null)
					Console.WriteLine("host: nothing answers " + call);
				else
					Loop.CallMethod(c, method, null);
			});
		return e;
	}

	// A struct (or a serializable class): its public fields' values in order, separated by commas (a struct field's own
	// values in its place, an array's joined by "+").
	object Compound(Queue<string> parts, Type type, Component holder)
	{
		object value = Activator.CreateInstance(type);
		foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
			f.SetValue(value, f.FieldType.IsValueType && !f.FieldType.IsPrimitive && !f.FieldType.IsEnum ? Compound(parts, f.FieldType, holder) : Value(parts.Dequeue(), f.FieldType, holder));
		return value;
	}

	// Plain values are set as each object is made (what the constructors of the objects made after it see) and again once
	// all are made (a value may name an object made later); objects are wired with the scene (FieldValue).
	void SetValues(GameObject go)
	{
		foreach (Component c in go.GetComponents<Component>())
			foreach (FieldInfo field in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				Type type = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
				if (!typeof(UnityEngine.Object).IsAssignableFrom(type))
				{
					object value = FieldValue(c, field);
					if (value != null)
						field.SetValue(c, value);
				}
			}
	}
}
