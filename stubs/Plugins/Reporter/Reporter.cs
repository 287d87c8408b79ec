// Stand-in for the log viewer plug-in's Reporter: it keeps the messages logged while it is enabled and OnGUIDraw
// draws the latest of them, one a line, with the engine's GUI.
using System.Collections.Generic;
using UnityEngine;

public class Reporter : MonoBehaviour
{
	const int Kept = 500;
	const int Shown = 20;
	const float LineHeight = 20f;
	public List<string> logs = new List<string>();

	void OnEnable()
	{
		Application.logMessageReceived += Received;
	}

	void OnDisable()
	{
		Application.logMessageReceived -= Received;
	}

	void Received(string condition, string stackTrace, LogType type)
	{
		logs.Add(type == LogType.Log ? condition : type + ": " + condition);
		if (logs.Count > Kept)
			logs.RemoveAt(0);
	}

	public void OnGUIDraw()
	{
		int first = Mathf.Max(0, logs.Count - Shown);
		for (int i = first; i < logs.Count; i++)
			GUI.Label(new Rect(0f, (i - first) * LineHeight, Screen.width, LineHeight), logs[i]);
	}
}
