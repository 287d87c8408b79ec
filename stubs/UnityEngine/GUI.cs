// Stand-in for the engine's legacy immediate-mode GUI and GUI elements: nothing is drawn, GUITexture keeps its texture.
namespace UnityEngine
{
	public static partial class GUI
	{
		public static void Label(Rect position, string text)
		{
		}
	}

	public partial class GUITexture : Behaviour
	{
		public Texture texture;
	}
}
