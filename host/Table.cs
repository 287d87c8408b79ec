// The host's table (Scenes.txt): each scene's root objects and the components they carry, the prefabs,
// the prefabs a serialized field holds, and the events of the animation clips the scenes play.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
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

	public Table(string file)
	{
		assemblies = new[] { typeof(Table).Assembly, Assembly.Load("Program"), typeof(GameObject).Assembly };
		List<string> current = null;
		foreach (string raw in File.ReadAllLines(file))
		{
			string line = raw.TrimEnd();
			string trimmed = line.Trim();
			if (trimmed.Length == 0 || trimmed.StartsWith("#"))
				continue;
			string[] words = trimmed.Split(' ');
			if (words[0] == "scene" && line == trimmed)
			{
				string name = trimmed.Substring(6);
				SceneOrder.Add(name);
				scenes[name] = current = new List<string>();
			}
			else if (words[0] == "prefab" && line == trimmed)
				prefabSources[trimmed.Substring(7)] = current = new List<string>();
			else if (words[0] == "field" && line == trimmed)
				fields.Add(trimmed.Substring(6).Split(new[] { " = " }, StringSplitOptions.None));
			else if (words[0] == "anim" && line == trimmed)
				events.Add(words.Skip(1).ToArray());
			else
				current.Add(line);
		}
		Loop.BuildScenes = SceneOrder.ToArray();
		Loop.SceneBuilder = BuildScene;
		Loop.FieldSource = FieldValue;
		Resources.Prefab = Prefab;
	}

	public Type FindType(string name)
	{
		foreach (Assembly a in assemblies)
		{
			Type t = a.GetTypes().FirstOrDefault(x => x.FullName == name) ?? a.GetTypes().FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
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

	// Lines: "<indent><name>[ #tag][ @layer][ -]: Component Component ..." (two spaces of indent a level; "-" starts inactive).
	List<GameObject> Create(List<string> lines)
	{
		List<GameObject> roots = new List<GameObject>();
		List<GameObject> created = new List<GameObject>();
		Stack<KeyValuePair<int, GameObject>> parents = new Stack<KeyValuePair<int, GameObject>>();
		foreach (string line in lines)
		{
			int depth = (line.Length - line.TrimStart().Length) / 2;
			string[] halves = line.Trim().Split(new[] { ':' }, 2);
			List<string> head = halves[0].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
			string tag = head.FirstOrDefault(w => w.StartsWith("#"));
			string layer = head.FirstOrDefault(w => w.StartsWith("@"));
			bool inactive = head.Remove("-");
			head.Remove(tag);
			head.Remove(layer);
			GameObject go = new GameObject(string.Join(" ", head));
			if (tag != null)
				go.tag = tag.Substring(1);
			if (layer != null)
				go.layer = LayerMask.NameToLayer(layer.Substring(1));
			while (parents.Count > 0 && parents.Peek().Key >= depth)
				parents.Pop();
			if (parents.Count > 0)
				go.transform.SetParent(parents.Peek().Value.transform, false);
			else
				roots.Add(go);
			parents.Push(new KeyValuePair<int, GameObject>(depth, go));
			foreach (string component in halves.Length > 1 ? halves[1].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries) : new string[0])
			{
				Type type = FindType(component);
				if (type == null)
					Console.WriteLine("host: no component type " + component);
				else
					go.AddComponent(type);
			}
			foreach (string[] e in events.Where(e => e[0] == go.name))
				foreach (Animator animator in go.GetComponents<Animator>())
					animator.AddEvent(e[1], float.Parse(e[2], CultureInfo.InvariantCulture), e[3]);
			if (inactive)
				go.SetActive(false);
			created.Add(go);
		}
		return roots;
	}

	// "field Type.field = value value ...": prefabs (or their components) a serialized field holds.
	object FieldValue(Component holder, FieldInfo field)
	{
		foreach (string[] f in fields)
		{
			string[] target = f[0].Split('.');
			if (target[1] != field.Name || !holder.GetType().Name.Equals(target[0]))
				continue;
			Type type = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
			Array values = Array.CreateInstance(type, 0);
			List<object> list = f[1].Split(' ').Select(p => Prefab(p)).Select(p => type == typeof(GameObject) || p == null ? (object)p : p.GetComponent(type)).ToList();
			if (!field.FieldType.IsArray)
				return list[0];
			values = Array.CreateInstance(type, list.Count);
			for (int i = 0; i < list.Count; i++)
				values.SetValue(list[i], i);
			return values;
		}
		return null;
	}
}
