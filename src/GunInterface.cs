/*
 * Drives one weapon's shop panel. populateGunDesctription shows the preview and price, then passes
 * a display name picked from thisGun, with the stats, to the GunDescription on the same object.
 * Purchase and equip calls are forwarded to that component, and a purchase also switches between
 * the purchased and not-purchased objects.
 */
using UnityEngine;
using UnityEngine.UI;

public class GunInterface : MonoBehaviour {

	/// <summary>
	/// Explicit numbers let ints be cast to a GunType; Sniper_1 and Sniper_2 both display as Sniper
	/// Rifle.
	/// </summary>
	public enum GunType{
		M1911 = 0,
		MP_5 = 1,
		AK47  = 2,
		Shotgun = 3,
		M4 = 4,
		Sniper_1 = 5,
		Uzi = 6,
		Sniper_2 = 7,
		SWAT = 8,
		FNP90 = 9,
		DSR50Sniper = 10,
		Grenade = 11,
		Armor = 12,
	}
	public GameObject purchased;
	public GameObject notPurchased;
	public Image GunPreview;
	public Sprite gunImage;
	public Text GunPriceText;
	public GunType thisGun;
	public GunDescription DescComponent;

	// Use this for initialization
	void Start () {
		// Start replaces any inspector value with the component on this object, so a populate call
		// made before Start uses the earlier value.
		DescComponent = 
		GetComponent<GunDescription>();
	}

	public void populateGunDesctription(int price, float accuracy, float damage, float range){
		GunPreview.sprite = gunImage;
		GunPriceText.text = "Cost " + price;

		// Every declared GunType has a case; a value cast from an int outside 0..12 matches none
		// and updates only the image and price.
		switch(thisGun)
		{
		case GunType.Grenade:
			print("yes");
			DescComponent.PopulateDescription("Grenade",gunImage, price, accuracy, damage, range);
			break;
		case GunType.M1911:
			DescComponent.PopulateDescription("M1911",gunImage, price, accuracy, damage, range);
			break;
		case GunType.MP_5:
			DescComponent.PopulateDescription("MP-5",gunImage, price, accuracy, damage, range);
			break;
		case GunType.AK47:
			DescComponent.PopulateDescription("AK-47",gunImage, price, accuracy, damage, range);
			break;
		case GunType.Shotgun:
			DescComponent.PopulateDescription("Shotgun",gunImage, price, accuracy, damage, range);
			break;
		case GunType.M4:
			DescComponent.PopulateDescription("M4",gunImage, price, accuracy, damage, range);
			break;
		case GunType.Sniper_1:
			DescComponent.PopulateDescription("Sniper Rifle",gunImage, price, accuracy, damage, range);
			break;
		case GunType.Uzi:
			DescComponent.PopulateDescription("Uzi CO2",gunImage, price, accuracy, damage, range);
			break;
		case GunType.Sniper_2:
			DescComponent.PopulateDescription("Sniper Rifle",gunImage, price, accuracy, damage, range);
			break;
		case GunType.SWAT:
			DescComponent.PopulateDescription("SWAT",gunImage, price, accuracy, damage, range);
			break;
		case GunType.FNP90:
			DescComponent.PopulateDescription("FNP-90",gunImage, price, accuracy, damage, range);
			break;
		case GunType.DSR50Sniper:
			DescComponent.PopulateDescription("DSR 50 Sniper",gunImage, price, accuracy, damage, range);
			break;
		case GunType.Armor:
			DescComponent.PopulateDescription("Armor",gunImage, price, accuracy, damage, range);
			break;
		}
	}

	/// <summary>
	/// The flag shows exactly one of the two objects.
	/// </summary>
	public void onGunPurchase(bool _purchased){
		DescComponent.OnGunPurchase (_purchased);
		purchased.SetActive (_purchased);
		notPurchased.SetActive (!_purchased);
	}

	public void onGunEquip(int _equip){
		DescComponent.OnGunEquip (_equip);
	}
}
