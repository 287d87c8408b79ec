// Stand-in for the minimap package: the map (LevelName shown on its label) and the marker of an object on it.
using UnityEngine;
using UnityEngine.UI;

public class bl_MiniMap : MonoBehaviour
{
	public Text levelNameText;

	public string LevelName
	{
		get { return levelNameText.text; }
		set { levelNameText.text = value; }
	}
}

public class bl_MiniMapItem : MonoBehaviour
{
}
