/*
 * Shows the active texture every frame while TextureController.texturestate is 2, otherwise the
 * normal one.
 */
using UnityEngine;

public class settingactive : MonoBehaviour {
	public Texture2D activetexture, normaltexture;
	
	// Update is called once per frame
	void Update () 
	{
		
		if(TextureController.texturestate==2)
		{
			this.GetComponent<GUITexture>().texture=activetexture;
		}else{
			this.GetComponent<GUITexture>().texture=normaltexture;
		}
		
	}
}
