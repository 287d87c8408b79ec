// The host's commands: what Unity does for a person's touch or for its own machinery.
// click <Type or object>.<Method> [arg] | click <object> | key <KeyCode> | wait <seconds> | aim <object>
// send <object> <Message> [arg] | axis <name> <value> | load <scene> | set <Type>.<field> <value> | screen | prefs | quit
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Host;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Game
{
	readonly Table table;
	public bool Quit;

	public Game(string dataFolder, params string[] tableFiles)
	{
		Application.persistentDataPath = dataFolder;
		// The game's own folder (the editor's Assets, which holds Resources) lies in the data folder: what the game writes
		// there stays out of src/ and the build.
		Application.dataPath = System.IO.Path.Combine(dataFolder, "Assets");
		System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Application.dataPath, "Resources"));
		Application.quitting = () => Quit = true;
		table = new Table(tableFiles);
	}

	public void Start()
	{
		Loop.LoadNow(table.SceneOrder[0]);
	}

	public void Frames(int count)
	{
		for (int i = 0; i < count && !Quit; i++)
		{
			Loop.Step();
			Input.EndFrame();
		}
	}

	public void Do(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 2);
		string rest = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0])
		{
			case "wait":
				Frames(Mathf.CeilToInt(float.Parse(rest, CultureInfo.InvariantCulture) / Loop.FrameTime - 0.001f));
				break;
			case "click":
				Loop.StartNew();
				Click(rest);
				Frames(1);
				break;
			case "key":
				Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), rest));
				Frames(2);
				break;
			case "send":
				Loop.StartNew();
				Send(rest);
				Frames(1);
				break;
			case "aim":
				Aim(rest);
				break;
			case "axis":
				// An input axis (a joystick's or the keyboard's) held at a value until set again.
				Input.SetAxis(rest.Substring(0, rest.LastIndexOf(' ')), float.Parse(rest.Substring(rest.LastIndexOf(' ') + 1), CultureInfo.InvariantCulture));
				Frames(1);
				break;
			case "load":
				// As the editor opens a scene: one that comes in an asset bundle too.
				Loop.RequestScene(rest);
				Frames(1);
				break;
			case "set":
				Set(rest);
				break;
			case "screen":
				Screen();
				break;
			case "prefs":
				foreach (KeyValuePair<string, object> p in PlayerPrefs.All)
					Console.WriteLine(p.Key + " = " + System.Convert.ToString(p.Value, CultureInfo.InvariantCulture));
				break;
			case "quit":
				Application.Quit();
				break;
			case "":
				break;
			default:
				Console.WriteLine("host: unknown command " + words[0]);
				break;
		}
		if (Quit)
		{
			Loop.Reset();
			PlayerPrefs.Save();
		}
	}

	void Screen()
	{
		Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
		foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
			if (text.enabled && !string.IsNullOrEmpty(text.text))
				Console.WriteLine(text.name + ": " + text.text);
		// What a player reads off bars and filled images, as numbers.
		foreach (Slider slider in UnityEngine.Object.FindObjectsOfType<Slider>())
			if (slider.enabled)
				Console.WriteLine(slider.name + ": " + slider.value.ToString("0.##", CultureInfo.InvariantCulture));
		foreach (Image image in UnityEngine.Object.FindObjectsOfType<Image>())
			if (image.enabled && image.type == Image.Type.Filled)
				Console.WriteLine(image.name + ": " + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
		Sights();
		foreach (string label in GUI.Labels)
			Console.WriteLine("GUI: " + label);
	}

	// In a mission, what the player's camera sees that he would aim at: each living enemy and each raised training target
	// in view (within the camera's angle, 16:9 across, and not behind something else), how far, and whether the crosshair
	// is on it.
	static void Sights()
	{
		FPSPlayer player = UnityEngine.Object.FindObjectOfType<FPSPlayer>();
		Camera cam = Camera.main;
		if (player == null || cam == null || !cam.enabled)
			return;
		Transform eye = cam.transform;
		RaycastHit hit;
		Component aimed = KitDamage.Aim(player, eye.forward, Mathf.Infinity, out hit) ? Mark(hit.collider) : null;
		float up = MathF.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad), across = up * 16f / 9f;
		foreach (IGrouping<Component, Collider> seen in UnityEngine.Object.FindObjectsOfType<Collider>().Where(c => c.enabled).GroupBy(Mark).Where(g => g.Key != null))
			foreach (Collider c in seen)
			{
				Vector3 to = eye.InverseTransformPoint(c.bounds.center);
				if (to.z <= 0f || Mathf.Abs(to.x) > to.z * across || Mathf.Abs(to.y) > to.z * up
					|| !KitDamage.Aim(player, c.bounds.center - eye.position, Mathf.Infinity, out hit) || Mark(hit.collider) != seen.Key)
					continue;
				Console.WriteLine("sees: " + Label(seen.Key.gameObject) + " at " + hit.distance.ToString("0.#", CultureInfo.InvariantCulture) + " m"
					+ (seen.Key == aimed ? ", in the crosshair" : ""));
				break;
			}
	}

	// What a player aims at that the collider is part of: a living enemy, or a training target that is up (else null).
	static Component Mark(Collider c)
	{
		TargetAI target = c.GetComponentInParent<TargetAI>();
		if (target != null)
			return target.isOn && target.timer <= 0f ? target : null;
		return KitDamage.IsEnemy(c) ? KitDamage.Receiver(c.gameObject, false) : null;
	}

	// An object's name as the commands take it: "name[n]" where several objects have that name.
	static string Label(GameObject go)
	{
		GameObject[] same = Loop.Objects.Where(g => g.name == go.name).ToArray();
		return same.Length > 1 ? go.name + "[" + Array.IndexOf(same, go) + "]" : go.name;
	}

	// A player's drag that turns his view onto the object (the middle of its colliders): a touch of the mouse axis shows
	// how far the view turns, then the drag turns it the rest of the way; the turn first, then the tilt.
	void Aim(string name)
	{
		GameObject go = Named(name);
		if (go == null || Camera.main == null)
		{
			Console.WriteLine("host: no object " + name);
			return;
		}
		Collider[] colliders = go.GetComponents<Collider>().Length > 0 ? go.GetComponents<Collider>() : go.GetComponentsInChildren<Collider>();
		Vector3 point = colliders.Length == 0 ? go.transform.position : colliders.Aggregate(Vector3.zero, (sum, c) => sum + c.bounds.center) / colliders.Length;
		for (int axis = 0; axis < 2; axis++)
		{
			string input = axis == 0 ? "Mouse X" : "Mouse Y";
			float before = Off(point, axis);
			Input.SetAxis(input, 1f);
			Frames(1);
			float after = Off(point, axis);
			Input.SetAxis(input, 0f);
			if (Mathf.Abs(before - after) < 0.001f)
			{
				Console.WriteLine("host: the view doesn't turn now");
				return;
			}
			Input.SetAxis(input, after / (before - after));
			Frames(1);
			Input.SetAxis(input, 0f);
		}
		Frames(1);
	}

	// How many degrees the view is off the point: across (0) or up (1).
	static float Off(Vector3 point, int axis)
	{
		Vector3 look = Camera.main.transform.forward, to = point - Camera.main.transform.position;
		if (axis == 1)
			return Mathf.Atan2(to.y, new Vector3(to.x, 0f, to.z).magnitude) * Mathf.Rad2Deg - Mathf.Atan2(look.y, new Vector3(look.x, 0f, look.z).magnitude) * Mathf.Rad2Deg;
		float turn = (Mathf.Atan2(to.x, to.z) - Mathf.Atan2(look.x, look.z)) * Mathf.Rad2Deg;
		return turn > 180f ? turn - 360f : turn < -180f ? turn + 360f : turn;
	}

	// An object by name (or path), the active ones first; "name[n]" is the n-th object of that name (from 0, in the
	// order made), e.g. one of a prefab's copies.
	static GameObject Named(string name)
	{
		System.Text.RegularExpressions.Match nth = System.Text.RegularExpressions.Regex.Match(name, @"^(.+)\[(\d+)\]$");
		if (nth.Success)
			return Loop.Objects.Where(g => g.name == nth.Groups[1].Value).ElementAtOrDefault(int.Parse(nth.Groups[2].Value));
		GameObject go = GameObject.Find(name);
		if (go != null)
			return go;
		return Loop.Objects.FirstOrDefault(g => g.name == name || Path(g) == name);
	}

	static string Path(GameObject go)
	{
		return go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;
	}

	void Click(string what)
	{
		string[] parts = what.Split(new[] { ' ' }, 2);
		string arg = parts.Length > 1 ? parts[1] : null;
		int dot = parts[0].LastIndexOf('.');
		GameObject pressed = Named(dot < 0 ? parts[0] : parts[0].Substring(0, dot));
		// As on a device, a hidden object, or a button that is locked, takes no press.
		if (pressed != null && (!pressed.activeInHierarchy || pressed.GetComponents<Selectable>().Any(s => !s.IsInteractable())))
		{
			Console.WriteLine("host: " + parts[0] + " can't be pressed now");
			return;
		}
		if (dot < 0)
		{
			GameObject go = pressed;
			if (go == null)
			{
				Console.WriteLine("host: no object " + parts[0]);
				return;
			}
			// A touch: pointer down, up and click on the object (a Button presses, a Toggle flips).
			PointerEventData touch = new PointerEventData(EventSystem.current);
			ExecuteEvents.Execute(go, touch, ExecuteEvents.pointerDownHandler);
			ExecuteEvents.Execute(go, touch, ExecuteEvents.pointerUpHandler);
			ExecuteEvents.Execute(go, touch, ExecuteEvents.pointerClickHandler);
			return;
		}
		string target = parts[0].Substring(0, dot);
		string method = parts[0].Substring(dot + 1);
		// A button's call: the pressed object becomes the selected one, and the call goes to its component with that
		// method, else to the component (of the named type) that has it.
		if (pressed != null && EventSystem.current != null)
			EventSystem.current.SetSelectedGameObject(pressed);
		Component c = Target(target, method);
		if (c == null)
		{
			Console.WriteLine("host: nothing answers " + parts[0]);
			return;
		}
		MethodInfo m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			.Where(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1)).FirstOrDefault();
		if (m == null)
		{
			Console.WriteLine("host: " + c.GetType().Name + " has no " + method + (arg == null ? "()" : "(arg)"));
			return;
		}
		Invoke(c, m, arg == null ? new object[0] : new[] { Convert(arg, m.GetParameters()[0].ParameterType) });
	}

	static Component Target(string target, string method)
	{
		GameObject go = Named(target);
		IEnumerable<Component> all = UnityEngine.Object.FindObjectsOfType<Component>().Concat(Loop.Objects.SelectMany(g => g.GetComponents<Component>()));
		IEnumerable<Component> candidates = go != null ? go.GetComponents<Component>().Concat(all) : all.Where(c => c.GetType().Name == target || c.GetType().FullName == target);
		return candidates.FirstOrDefault(c => c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Any(x => x.Name == method));
	}

	static void Invoke(Component c, MethodInfo m, object[] args)
	{
		try
		{
			object result = m.Invoke(c, args);
			if (result is System.Collections.IEnumerator && c is MonoBehaviour)
				((MonoBehaviour)c).StartCoroutine((System.Collections.IEnumerator)result);
		}
		catch (TargetInvocationException e)
		{
			Debug.LogException(e.InnerException);
		}
	}

	// A static field, or a field of the type's single instance (its static property or field of its own type): what the
	// path a test skips (e.g. the menu, for a mission loaded straight away) would have left there.
	void Set(string what)
	{
		string[] parts = what.Split(new[] { ' ' }, 2);
		int dot = parts[0].LastIndexOf('.');
		Type type = dot < 0 ? null : table.FindType(parts[0].Substring(0, dot));
		FieldInfo field = type == null ? null : type.GetField(parts[0].Substring(dot + 1), BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance);
		if (field == null || parts.Length < 2)
		{
			Console.WriteLine("host: no field " + parts[0]);
			return;
		}
		PropertyInfo single = type.GetProperties(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(p => p.PropertyType == type);
		FieldInfo instance = type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).FirstOrDefault(f => f.FieldType == type);
		object owner = field.IsStatic ? null : single != null ? single.GetValue(null) : instance?.GetValue(null);
		if (owner == null && !field.IsStatic)
		{
			Console.WriteLine("host: no single " + type.Name);
			return;
		}
		field.SetValue(owner, Convert(parts[1], field.FieldType));
	}

	void Send(string what)
	{
		string[] parts = what.Split(new[] { ' ' }, 3);
		GameObject go = Named(parts[0]);
		if (go == null || parts.Length < 2)
		{
			Console.WriteLine("host: no object " + parts[0]);
			return;
		}
		// An inactive object gets no message: no touch, no contact, no hit.
		if (!go.activeInHierarchy)
		{
			Console.WriteLine("host: " + parts[0] + " is not active");
			return;
		}
		string message = parts[1];
		Component receiver = go.GetComponents<MonoBehaviour>().FirstOrDefault(c => Loop.Has(c, message));
		if (receiver == null)
		{
			Console.WriteLine("host: " + parts[0] + " has no " + message);
			return;
		}
		MethodInfo m = receiver.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).First(x => x.Name == message && x.GetParameters().Length <= 1);
		object arg = parts.Length > 2 && m.GetParameters().Length == 1 ? Convert(parts[2], m.GetParameters()[0].ParameterType) : null;
		go.SendMessage(message, arg);
	}

	// A typed argument: a number, a string, an enum, or an object named in the scene (its component, collider or contact).
	static object Convert(string arg, Type type)
	{
		if (type == typeof(string))
			return arg;
		if (type.IsEnum)
			return Enum.Parse(type, arg);
		if (type.IsPrimitive)
			return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
		GameObject go = Named(arg);
		if (go == null)
			return null;
		if (type == typeof(GameObject))
			return go;
		if (type == typeof(Collision))
			return new Collision(go);
		if (typeof(Collider).IsAssignableFrom(type) && go.GetComponent(type) == null)
			return go.AddComponent(type == typeof(Collider) ? typeof(BoxCollider) : type);
		return go.GetComponent(type);
	}
}
