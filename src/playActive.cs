/*
 * Shows the active texture every frame while TextureController.texturestate is 1, otherwise the
 * normal one.
 */
using UnityEngine;

public class playActive : MonoBehaviour {
	public Texture2D activetexture, normaltexture;
	
	// Update is called once per frame
	void Update () 
	{
	
		if(TextureController.texturestate==1)
		{
			this.GetComponent<GUITexture>().texture=activetexture;
		}else{
			this.GetComponent<GUITexture>().texture=normaltexture;
		}
	
	}
}
