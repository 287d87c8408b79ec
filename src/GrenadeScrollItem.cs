/*
 * Fills one shop row with an image, name and price, showing the cash icon when the currency is
 * "soft" in any letter case and the medal icon otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
public class GrenadeScrollItem : MonoBehaviour {

	public Image gunImage;
	public Text gunName;
	public Text gunPrice;
	public GameObject medalImage;
	public GameObject cashImage;

	public void AssignItemProperties(Sprite gImage, string gName, string gPrice, string currency){
		gunImage.sprite = gImage;
		gunName.text = gName;
		gunPrice.text = gPrice;
		if (currency.ToLower() == "soft") {
			medalImage.SetActive (false);
			cashImage.SetActive (true);
		} else {
			medalImage.SetActive (true);
			cashImage.SetActive (false);
		}
	}
}
