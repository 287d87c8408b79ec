// Stand-in for the engine's legacy immediate-mode GUI and GUI elements: nothing is drawn, but the labels of the latest
// frame's OnGUI are kept as the texts on screen; GUITexture keeps its texture.
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class GUI
	{
		static readonly List<string> labels = new List<string>();
		static int frame = -1;

		// Host: the texts the latest frame's OnGUI drew.
		public static IEnumerable<string> Labels
		{
			get { return frame == Time.frameCount ? labels.ToArray() : new string[0]; }
		}

		public static void Label(Rect position, string text)
		{
			if (frame != Time.frameCount)
				labels.Clear();
			frame = Time.frameCount;
			labels.Add(text);
		}
	}

	public partial class GUITexture : Behaviour
	{
		public Texture texture;
	}
}
