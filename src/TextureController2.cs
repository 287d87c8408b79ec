/*
 * Swaps the button's GUITexture on hover and opens a fixed store page in the browser when clicked.
 */
using UnityEngine;

public class TextureController2 : MonoBehaviour {
	public Texture2D normalTex, hoverTex;
	public string loadURL;

	void OnMouseEnter(){
			
			this.GetComponent<GUITexture>().texture = hoverTex;
			
		}
		
		void OnMouseExit(){
			
			this.GetComponent<GUITexture>().texture = normalTex;
			
		}
		void OnMouseDown() {

		Application.OpenURL("https://itunes.apple.com/us/developer/example-developer/id0000000000");
		}
	
}
