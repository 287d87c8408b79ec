/*
 * Runs a weapon shop screen: it loads owned items, the equipped primary and secondary weapons, the
 * grenade count and the armor level from PlayerPrefs, labels and marks each entry in weaponsList,
 * and writes the player's choices back. Paging moves the content panel by dist per item through
 * GunSetup and the ScrollToNext coroutine, started by buttons or by a horizontal swipe read in
 * Update. A purchase flows from EquipGun or UnlockGun into ShowConfirmPurchasePopup and then
 * ConfirmPurchase, which share the pending index in gunToBuy. Confirming spends medals and then
 * unlocks and equips a weapon, adds a grenade for index 11, or raises ArmorUpgrade for index 12.
 * Start relies on GameStatisticsManager.Instance and GameState.GetInstance being available.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour {

	public GameObject nextBtnGun,prevBtnGun;
	/// <summary>
	/// gunIndex is kept between 1 and weaponsList.Length-2 by GunSetup. The primary and secondary
	/// indexes are positions in weaponsList, and EquipGun uses them to pick the slot icons.
	/// </summary>
	public int gunIndex =1, primaryWeaponindex, secondaryWeaponindex;
	public RectTransform[] weaponsList;
	/// <summary>
	/// Despite the name, 1 means the item is owned and 0 means it is still for sale. Values are
	/// loaded from the "weapon"+i keys.
	/// </summary>
	public int[] gunLocked;

	public GameObject ConfirmPurchasePopup, notEnoughMedalsPopup;
	public Text toatlMedals,totalGrenades;

	public GameObject scrollView;
	/// <summary>
	/// Screen x positions in pixels of the mouse press and release, compared in Update to detect a
	/// swipe.
	/// </summary>
	float startSwipe=0;
	float endSwipe=0;
	public Text purchaseText;

	public GameObject armorUp1,armorUp2,armorUp3;
	/// <summary>
	/// armor1Price is shown while ArmorUpgrade is 0 and armor2Price while it is 1. Each is copied
	/// into weaponPrice for the armor entries so the purchase code can read one array.
	/// </summary>
	public int armor1Price,armor2Price;

	private static ShopManager instance = null;
	public static ShopManager Instance {
		get { return instance; }
	}
	void Awake(){
		// The static reference is set here rather than in Start. Anything reading Instance before
		// this Awake runs gets null, and a later ShopManager's Awake replaces it.
		instance = this;
	}
	/// <summary>
	/// While this is 0, Update returns before swipe handling. It is loaded from "ShopTut" in Start.
	/// </summary>
	public int shopTutorial=0;
	void Start () {
		print("Shop Manager");
	
		// A missing key reads as 0, so on the first run this grants one grenade and 300 medals,
		// saves them, and sets the flag so the grant is not repeated.
		if(PlayerPrefs.GetInt("firstTimeLoaded") == 0){
			PlayerPrefs.SetInt("Grenades",1);
			GameStatisticsManager.Instance.totalMedals = 300;
			PlayerPrefs.SetInt("StatstotalMedals", GameStatisticsManager.Instance.totalMedals);
			PlayerPrefs.SetInt("firstTimeLoaded", 1);
		}

		shopTutorial =PlayerPrefs.GetInt("ShopTut");

		totalGrenades.text = PlayerPrefs.GetInt("Grenades").ToString();



		// This is the signed spacing between the first two entries, and one page of scrolling
		// moves the content by exactly this much. For example, entries at x=0 and x=250 give
		// dist=-250, so GunSetup(1) shifts the content left by 250.
		dist= weaponsList[0].localPosition.x-weaponsList[1].localPosition.x;
		gunLocked= new int[weaponsList.Length];
		// The array is rebuilt at weaponsList's size, so weaponPrice must have at least as many
		// entries. The label lives at child 3, then child 2, then child 0, which is the buy button
		// toggled by CheckLockedEquippedEquip.
		for(int i=0;i< weaponsList.Length;i++){
			if(i>1){
				gunLocked[i]=  PlayerPrefs.GetInt("weapon"+i,0);
			}else{
				gunLocked[i]= 	 PlayerPrefs.GetInt("weapon"+i,0);
			}

			// Entries below 12 show "Buy" and their price. Higher entries are armor: ArmorUpgrade
			// 0 shows armor1Price, 1 shows armor2Price, and 2 or more shows "Upgraded".
			if(i< 12){
				weaponsList[i].transform.GetChild (3).transform.GetChild (2).transform.GetChild(0).GetComponent<Text>().text = "Buy "+weaponPrice[i];
			}else if(PlayerPrefs.GetInt("ArmorUpgrade") < 2){
				if(PlayerPrefs.GetInt("ArmorUpgrade") == 0){
					weaponPrice[i] = armor1Price;
					weaponsList[i].transform.GetChild (3).transform.GetChild (2).transform.GetChild(0).GetComponent<Text>().text = "Upgrade "+weaponPrice[i];
				}else if(PlayerPrefs.GetInt("ArmorUpgrade") == 1){
					weaponPrice[i] = armor2Price;
					weaponsList[i].transform.GetChild (3).transform.GetChild (2).transform.GetChild(0).GetComponent<Text>().text = "Upgrade "+weaponPrice[i];

				}

			}else{
				weaponsList[i].transform.GetChild (3).transform.GetChild (2).transform.GetChild(0).GetComponent<Text>().text = "Upgraded";
			}
		}



		// When no equipped weapon has been saved yet, the defaults 4 and 2 are cast to
		// GameState.AllGuns.
		GameState.GetInstance.primaryWeapon = (GameState.AllGuns) PlayerPrefs.GetInt("primaryWeaponGun", 4);
		GameState.GetInstance.secondaryWeapon = (GameState.AllGuns) PlayerPrefs.GetInt("secWeaponGun", 2); 

		if(PlayerPrefs.GetInt("ShopTut")==1){
			// Once the shop tutorial flag is 1, the saved primary and secondary choices are
			// replayed into the slot UI.
			primSecUp();
		}

		// This must follow the loop above, because it reads gunLocked for every entry.
		CheckLockedEquippedEquip();
		ConfirmPurchasePopup.SetActive(false);

		toatlMedals.text = GameStatisticsManager.Instance.totalMedals.ToString();
		GameStatisticsManager.Instance.SaveStats();

		UpdateArmorStats();
	}
	/// <summary>
	/// Repeats Start's ownership and label pass without touching equip markers. ConfirmPurchase
	/// calls it after an armor upgrade so the armor entry shows the next price or "Upgraded".
	/// </summary>
	public void UpdateGunStats(){

		gunLocked= new int[weaponsList.Length];
		for(int i=0;i< weaponsList.Length;i++){
			if(i>1){
				gunLocked[i]=  PlayerPrefs.GetInt("weapon"+i,0);
			}else{
				gunLocked[i]= 	 PlayerPrefs.GetInt("weapon"+i,0);
			}
			
			if(i< 12){
				weaponsList[i].transform.GetChild (3).transform.GetChild (2).transform.GetChild(0).GetComponent<Text>().text = "Buy "+weaponPrice[i];
			}else if(PlayerPrefs.GetInt("ArmorUpgrade") < 2){
				if(PlayerPrefs.GetInt("ArmorUpgrade") == 0){
					weaponPrice[i] = armor1Price;
					weaponsList[i].transform.GetChild (3).transform.GetChild (2).transform.GetChild(0).GetComponent<Text>().text = "Upgrade "+weaponPrice[i];
				}else if(PlayerPrefs.GetInt("ArmorUpgrade") == 1){
					weaponPrice[i] = armor2Price;
					weaponsList[i].transform.GetChild (3).transform.GetChild (2).transform.GetChild(0).GetComponent<Text>().text = "Upgrade "+weaponPrice[i];
					
				}
				
			}else{
				weaponsList[i].transform.GetChild (3).transform.GetChild (2).transform.GetChild(0).GetComponent<Text>().text = "Upgraded";
			}
		}
	}
	/// <summary>
	/// The order matters because selectPrimary starts false. The first EquipGun fills the secondary
	/// slot, and SelectSecondary is then a no-op. SelectPrimary switches to the primary slot so the
	/// second EquipGun fills it. The method ends with the primary slot selected. Saved indexes
	/// default to 1 and 0.
	/// </summary>
	public void primSecUp(){
		primaryWeaponindex = (PlayerPrefs.GetInt("primaryWeapon",1));
		secondaryWeaponindex = (PlayerPrefs.GetInt("secWeapon",0));

		EquipGun(secondaryWeaponindex);
		SelectSecondary();
		SelectPrimary();
		EquipGun(primaryWeaponindex);
	}

	/// <summary>
	/// Writes every ownership flag and both equipped slots, stored as both list indexes and
	/// GameState.AllGuns values. Start reads the enum values back, and primSecUp reads the indexes.
	/// </summary>
	void SaveGuns(){
		for(int i=0;i< weaponsList.Length;i++){
			PlayerPrefs.SetInt("weapon"+i,gunLocked[i]);
		}

		PlayerPrefs.SetInt("primaryWeapon", primaryWeaponindex);
		PlayerPrefs.SetInt("secWeapon", secondaryWeaponindex);

		PlayerPrefs.SetInt("primaryWeaponGun", (int)GameState.GetInstance.primaryWeapon);
		PlayerPrefs.SetInt("secWeaponGun", (int)GameState.GetInstance.secondaryWeapon);
	}

	/// <summary>
	/// num is -1 or +1. gunIndex only moves inside 1..Length-2, for example with 10 entries and
	/// gunIndex 8, GunSetup(1) leaves it at 8. The scroll coroutine is started either way.
	/// </summary>
	public void GunSetup(int num){

		if((num==-1 && gunIndex>=2) ||(num==1 && gunIndex< (weaponsList.Length-2))){
			gunIndex+=num;
		}
		// The total scroll time in seconds, which ScrollToNext divides into fixed-update steps.
		scrollDuration = 0.33f;
		StartCoroutine(ScrollToNext(num, 0));

		// At the low end only the previous button is hidden and at the high end only the next
		// button. The other button keeps its current state until a middle index re-enables both.
		if(gunIndex<=1){
			prevBtnGun.SetActive(false);
		}else if(gunIndex>=weaponsList.Length-2){
			nextBtnGun.SetActive(false);
		}else{
			prevBtnGun.SetActive(true);
			nextBtnGun.SetActive(true);
		}
	}
	float scrollDuration;

	public GameObject selectPrimaryObj, selectSecObj;
	/// <summary>
	/// Chooses which slot EquipGun writes to and which slot's weapon CheckLockedEquippedEquip marks
	/// as equipped. It starts false, meaning the secondary slot.
	/// </summary>
	bool selectPrimary = false;
	/// <summary>
	/// Each fixed step moves offsetMin and offsetMax by the same amount, so the panel shifts
	/// without resizing, by num*dist*step/scrollDuration. The steps add up to num*dist. With
	/// fixedDeltaTime 0.02 and duration 0.33 there are 16 steps of 0.02 and a final clamped step of
	/// 0.01, so the last step does not overshoot. Each step starts the next as a new coroutine.
	/// </summary>
	IEnumerator ScrollToNext(int num, float secs){
		yield return new WaitForFixedUpdate();
		if(secs< scrollDuration){
			float step = Mathf.Min(Time.fixedDeltaTime, scrollDuration - secs);
			secs+= step;
			contentWeapons.GetComponent<RectTransform>().offsetMin+= new Vector2(num*dist/(scrollDuration/step),0);
			contentWeapons.GetComponent<RectTransform>().offsetMax+= new Vector2(num*dist/(scrollDuration/step), 0);
			StartCoroutine(ScrollToNext(num , secs));
		}
	}




	public RectTransform contentWeapons;
	public float dist;

	
	
	/// <summary>
	/// Returns at once if the primary slot is already selected. Otherwise it greys the secondary
	/// slot's children to 0.35 and whitens the primary's, leaving the last child of each untouched.
	/// The loop count comes from selectSecObj, so selectPrimaryObj needs at least as many children.
	/// </summary>
	public void SelectPrimary(){
		if(selectPrimary){
			return ;
		}
		selectPrimary= true;

		if(selectPrimary){
			for(int i=0; i<selectSecObj.transform.childCount - 1; i++){
				selectSecObj.transform.GetChild(i).GetComponent<Image>().color = new Color(0.35f, 0.35f, 0.35f, 1);

				selectPrimaryObj.transform.GetChild(i).GetComponent<Image>().color = Color.white;
			}
		}else{
			for(int i=0; i<selectSecObj.transform.childCount - 1; i++){
				selectSecObj.transform.GetChild(i).GetComponent<Image>().color = Color.white;
				
				selectPrimaryObj.transform.GetChild(i).GetComponent<Image>().color = new Color(0.35f, 0.35f, 0.35f, 1);
			}
		}

		CheckLockedEquippedEquip();
	}
	/// <summary>
	/// Mirror of SelectPrimary: it returns at once if the secondary slot is already selected, then
	/// whitens the secondary slot, greys the primary, and refreshes the markers.
	/// </summary>
	public void SelectSecondary(){
		if(!selectPrimary){
			return ;
		}
		selectPrimary= false;

		if(selectPrimary){
			for(int i=0; i<selectSecObj.transform.childCount - 1; i++){
				selectSecObj.transform.GetChild(i).GetComponent<Image>().color = new Color(0.35f, 0.35f, 0.35f, 1);
				selectPrimaryObj.transform.GetChild(i).GetComponent<Image>().color = Color.white;
			}
		}else{
			for(int i=0; i<selectSecObj.transform.childCount - 1; i++){
				selectSecObj.transform.GetChild(i).GetComponent<Image>().color = Color.white;
				selectPrimaryObj.transform.GetChild(i).GetComponent<Image>().color = new Color(0.35f, 0.35f, 0.35f, 1) ;
			}
		}
		CheckLockedEquippedEquip();
	}



	/// <summary>
	/// Child 3 of each entry holds three indicators. Child 2, the buy button, shows only for
	/// unowned items. For owned items, child 0 marks the one equipped in the currently selected
	/// slot and child 1 marks all the others, so the other slot's weapon is not marked.
	/// </summary>
	void CheckLockedEquippedEquip(){

		for(int i=0;i< weaponsList.Length;i++){
			if(gunLocked[i]==0){
				weaponsList[i].transform.GetChild (3).transform.GetChild (2).gameObject.SetActive(true);
				weaponsList[i].transform.GetChild (3).transform.GetChild (1).gameObject.SetActive(false);
				weaponsList[i].transform.GetChild (3).transform.GetChild (0).gameObject.SetActive(false);

			}else{
				weaponsList[i].transform.GetChild (3).transform.GetChild (2).gameObject.SetActive(false);
				
				if(selectPrimary){
					if(primaryWeaponindex == i){
						weaponsList[i].transform.GetChild (3).transform.GetChild (0).gameObject.SetActive(true);
						weaponsList[i].transform.GetChild (3).transform.GetChild (1).gameObject.SetActive(false);
					}else{
						
						weaponsList[i].transform.GetChild (3).transform.GetChild (1).gameObject.SetActive(true);
						weaponsList[i].transform.GetChild (3).transform.GetChild (0).gameObject.SetActive(false);
					}
				}else{
					if(secondaryWeaponindex == i){
						weaponsList[i].transform.GetChild (3).transform.GetChild (0).gameObject.SetActive(true);
						weaponsList[i].transform.GetChild (3).transform.GetChild (1).gameObject.SetActive(false);
					}else{
						weaponsList[i].transform.GetChild (3).transform.GetChild (1).gameObject.SetActive(true);
						weaponsList[i].transform.GetChild (3).transform.GetChild (0).gameObject.SetActive(false);
					}
				}
			}
		}
	}

	public void EquipGun(int num){
		
			// Cases 0 to 10 each map a list index to one GameState.AllGuns value. If that weapon
			// already sits in the other slot, the slots swap. For example, with the primary slot
			// selected, primary AK47 at index 2 and secondary M4 at index 4, EquipGun(4) moves
			// AK47 and index 2 to the secondary slot and puts M4 and index 4 in the primary.
			// Ownership is not checked here.
			switch(num){
			case 0:
				purchaseText.text = "Are you sure you want to purchase this Item?";
				if(selectPrimary){
					if(GameState.GetInstance.secondaryWeapon == GameState.AllGuns.M1911){
						GameState.GetInstance.secondaryWeapon = GameState.GetInstance.primaryWeapon;
						secondaryWeaponindex = primaryWeaponindex;
						primaryWeaponindex = num;
					}else{
						primaryWeaponindex = num;
					}
					GameState.GetInstance.primaryWeapon = GameState.AllGuns.M1911;
				}else{
					if(GameState.GetInstance.primaryWeapon == GameState.AllGuns.M1911){
						GameState.GetInstance.primaryWeapon =GameState.GetInstance.secondaryWeapon;
						primaryWeaponindex = secondaryWeaponindex;
						secondaryWeaponindex = num;
					}else{
						secondaryWeaponindex = num;
					}
					GameState.GetInstance.secondaryWeapon =  GameState.AllGuns.M1911;
				}

				break;
			case 1:
				purchaseText.text = "Are you sure you want to purchase this Item?";
				if(selectPrimary){
					if(GameState.GetInstance.secondaryWeapon == GameState.AllGuns.Mp5){
						GameState.GetInstance.secondaryWeapon = GameState.GetInstance.primaryWeapon;
						secondaryWeaponindex = primaryWeaponindex;
						primaryWeaponindex = num;
					}else{
						primaryWeaponindex = num;
					}
					GameState.GetInstance.primaryWeapon = GameState.AllGuns.Mp5;
				}else{
					if(GameState.GetInstance.primaryWeapon == GameState.AllGuns.Mp5){
						GameState.GetInstance.primaryWeapon = GameState.GetInstance.secondaryWeapon;
						primaryWeaponindex = secondaryWeaponindex;
						secondaryWeaponindex = num;
					}else{
						secondaryWeaponindex = num;
					}
					GameState.GetInstance.secondaryWeapon =  GameState.AllGuns.Mp5;
				}

				break;
			case 2:
				purchaseText.text = "Are you sure you want to purchase this Item?";
				if(selectPrimary){
					if(GameState.GetInstance.secondaryWeapon == GameState.AllGuns.AK47 ){
						GameState.GetInstance.secondaryWeapon = GameState.GetInstance.primaryWeapon;
						secondaryWeaponindex = primaryWeaponindex;
						primaryWeaponindex = num;
					}else{
						primaryWeaponindex = num;
					}
					GameState.GetInstance.primaryWeapon = GameState.AllGuns.AK47;
				}else{
					if(GameState.GetInstance.primaryWeapon == GameState.AllGuns.AK47 ){
						GameState.GetInstance.primaryWeapon = GameState.GetInstance.secondaryWeapon;
						primaryWeaponindex = secondaryWeaponindex;
						secondaryWeaponindex = num;
					}else{
						secondaryWeaponindex = num;
					}
					GameState.GetInstance.secondaryWeapon =  GameState.AllGuns.AK47;
				}

				break;
			case 3:
				purchaseText.text = "Are you sure you want to purchase this Item?";
				if(selectPrimary){
					if(GameState.GetInstance.secondaryWeapon == GameState.AllGuns.Shotgun){
						GameState.GetInstance.secondaryWeapon = GameState.GetInstance.primaryWeapon;
						secondaryWeaponindex = primaryWeaponindex;
						primaryWeaponindex = num;
					}else{
						primaryWeaponindex = num;
					}
					GameState.GetInstance.primaryWeapon =  GameState.AllGuns.Shotgun;
				}else{
					if(GameState.GetInstance.primaryWeapon == GameState.AllGuns.Shotgun){
						GameState.GetInstance.primaryWeapon =  GameState.GetInstance.secondaryWeapon;
						primaryWeaponindex = secondaryWeaponindex;
						secondaryWeaponindex = num;
					}else{
						secondaryWeaponindex = num;
					}
					GameState.GetInstance.secondaryWeapon = GameState.AllGuns.Shotgun;
				}

				break;
			case 4:
				purchaseText.text = "Are you sure you want to purchase this Item?";
				if(selectPrimary){
					if(GameState.GetInstance.secondaryWeapon == GameState.AllGuns.M4){
						GameState.GetInstance.secondaryWeapon = GameState.GetInstance.primaryWeapon;
						secondaryWeaponindex = primaryWeaponindex;
						primaryWeaponindex = num;
					}else{
						primaryWeaponindex = num;
					}
					GameState.GetInstance.primaryWeapon = GameState.AllGuns.M4;
				}else{
					if(GameState.GetInstance.primaryWeapon == GameState.AllGuns.M4){
						GameState.GetInstance.primaryWeapon = GameState.GetInstance.secondaryWeapon;
						primaryWeaponindex = secondaryWeaponindex;
						secondaryWeaponindex = num;
					}else{
						secondaryWeaponindex = num;
					}
					GameState.GetInstance.secondaryWeapon = GameState.AllGuns.M4;
				}

				break;
			case 5:
				purchaseText.text = "Are you sure you want to purchase this Item?";
				if(selectPrimary){
					if(GameState.GetInstance.secondaryWeapon == GameState.AllGuns.Sniper){
						GameState.GetInstance.secondaryWeapon = GameState.GetInstance.primaryWeapon;
						secondaryWeaponindex = primaryWeaponindex;
						primaryWeaponindex = num;
					}else{
						primaryWeaponindex = num;
					}
					GameState.GetInstance.primaryWeapon = GameState.AllGuns.Sniper;
				}else{
					if(GameState.GetInstance.primaryWeapon == GameState.AllGuns.Sniper){
						GameState.GetInstance.primaryWeapon = GameState.GetInstance.secondaryWeapon;
						primaryWeaponindex = secondaryWeaponindex;
						secondaryWeaponindex = num;
					}else{
						secondaryWeaponindex = num;
					}
					GameState.GetInstance.secondaryWeapon = GameState.AllGuns.Sniper;
				}

				break;
			case 6:
				purchaseText.text = "Are you sure you want to purchase this Item?";
				if(selectPrimary){
					if(GameState.GetInstance.secondaryWeapon == GameState.AllGuns.AK47_2){
						GameState.GetInstance.secondaryWeapon = GameState.GetInstance.primaryWeapon;
						secondaryWeaponindex = primaryWeaponindex;
						primaryWeaponindex = num;
					}else{
						primaryWeaponindex = num;
					}
					GameState.GetInstance.primaryWeapon = GameState.AllGuns.AK47_2;
				}else{
					if(GameState.GetInstance.primaryWeapon == GameState.AllGuns.AK47_2){
						GameState.GetInstance.primaryWeapon = GameState.GetInstance.secondaryWeapon;
						primaryWeaponindex = secondaryWeaponindex;
						secondaryWeaponindex = num;
					}else{
						secondaryWeaponindex = num;
					}
					GameState.GetInstance.secondaryWeapon =  GameState.AllGuns.AK47_2;
				}

				break;
			case 7:
				purchaseText.text = "Are you sure you want to purchase this Item?";
				if(selectPrimary){
					if(GameState.GetInstance.secondaryWeapon == GameState.AllGuns.Sniper_1){
						GameState.GetInstance.secondaryWeapon = GameState.GetInstance.primaryWeapon;
						secondaryWeaponindex = primaryWeaponindex;
						primaryWeaponindex = num;
					}else{
						primaryWeaponindex = num;
					}
					GameState.GetInstance.primaryWeapon =  GameState.AllGuns.Sniper_1;
				}else{
					if(GameState.GetInstance.primaryWeapon == GameState.AllGuns.Sniper_1){
						GameState.GetInstance.primaryWeapon = GameState.GetInstance.secondaryWeapon;
						primaryWeaponindex = secondaryWeaponindex;
						secondaryWeaponindex = num;
					}else{
						secondaryWeaponindex = num;
					}
					GameState.GetInstance.secondaryWeapon =  GameState.AllGuns.Sniper_1;
				}

				break;
			case 8:
				purchaseText.text = "Are you sure you want to purchase this Item?";
				if(selectPrimary){
					if(GameState.GetInstance.secondaryWeapon == GameState.AllGuns.Shotgun_1){
						GameState.GetInstance.secondaryWeapon = GameState.GetInstance.primaryWeapon;
						secondaryWeaponindex = primaryWeaponindex;
						primaryWeaponindex = num;
					}else{
						primaryWeaponindex = num;
					}
					GameState.GetInstance.primaryWeapon =  GameState.AllGuns.Shotgun_1;
				}else{
					if(GameState.GetInstance.primaryWeapon == GameState.AllGuns.Shotgun_1){
						GameState.GetInstance.primaryWeapon = GameState.GetInstance.secondaryWeapon;
						primaryWeaponindex = secondaryWeaponindex;
						secondaryWeaponindex = num;
					}else{
						secondaryWeaponindex = num;
					}
					GameState.GetInstance.secondaryWeapon =  GameState.AllGuns.Shotgun_1;
				}

				break;
			case 9:
				purchaseText.text = "Are you sure you want to purchase this Item?";
				if(selectPrimary){
					if(GameState.GetInstance.secondaryWeapon == GameState.AllGuns.M4_3){
						GameState.GetInstance.secondaryWeapon = GameState.GetInstance.primaryWeapon;
						secondaryWeaponindex = primaryWeaponindex;
						primaryWeaponindex = num;
					}else{
						primaryWeaponindex = num;
					}
					GameState.GetInstance.primaryWeapon =  GameState.AllGuns.M4_3;
				}else{
					if(GameState.GetInstance.primaryWeapon == GameState.AllGuns.M4_3){
						GameState.GetInstance.primaryWeapon = GameState.GetInstance.secondaryWeapon;
						primaryWeaponindex = secondaryWeaponindex;
						secondaryWeaponindex = num;
					}else{
						secondaryWeaponindex = num;
					}
					GameState.GetInstance.secondaryWeapon =  GameState.AllGuns.M4_3;
				}

				break;
			case 10:
				purchaseText.text = "Are you sure you want to purchase this Item?";
				if(selectPrimary){
					if(GameState.GetInstance.secondaryWeapon == GameState.AllGuns.Sniper_2){
						GameState.GetInstance.secondaryWeapon = GameState.GetInstance.primaryWeapon;
						secondaryWeaponindex = primaryWeaponindex;
						primaryWeaponindex = num;
					}else{
						primaryWeaponindex = num;
					}
					GameState.GetInstance.primaryWeapon = GameState.AllGuns.Sniper_2;
				}else{
					if(GameState.GetInstance.primaryWeapon == GameState.AllGuns.Sniper_2){
						GameState.GetInstance.primaryWeapon =  GameState.GetInstance.secondaryWeapon;
						primaryWeaponindex = secondaryWeaponindex;
						secondaryWeaponindex = num;
					}else{
						secondaryWeaponindex = num;
					}
					GameState.GetInstance.secondaryWeapon = GameState.AllGuns.Sniper_2;
				}

				break;
			// Cases 11 and 12 equip nothing. They only record gunToBuy and open the confirm popup
			// if the player can afford it, or the not-enough-medals popup if not.
			case 11:
				purchaseText.text = "Are you sure you want to purchase this Item?";
				if(GameStatisticsManager.Instance.totalMedals >= weaponPrice[num]){
					gunToBuy = num;
					ShowConfirmPurchasePopup(0);
				}else{
					ShowConfirmPurchasePopup(1);
				}
				break;
			case 12:
				purchaseText.text = "Are you sure you want to Upgrade the Armor?";
				if(GameStatisticsManager.Instance.totalMedals >= weaponPrice[num]){
					gunToBuy = num;
					ShowConfirmPurchasePopup(0);
				}else{
					ShowConfirmPurchasePopup(1);
				}
				break;

			}


			// Every call, whatever num is, copies the icon from child 2 of each equipped entry
			// into child 0 of its slot, refreshes the markers, and saves.
			selectSecObj.transform.GetChild(0).GetComponent<Image>().sprite =
					weaponsList[secondaryWeaponindex].transform.GetChild(2).GetComponent<Image>().sprite;
			
			selectPrimaryObj.transform.GetChild(0).GetComponent<Image>().sprite =
					weaponsList[primaryWeaponindex].transform.GetChild(2).GetComponent<Image>().sprite;

			CheckLockedEquippedEquip();
			SaveGuns();


	}

	/// <summary>
	/// When the item is affordable, gunToBuy is stored, but for armor the confirm popup opens only
	/// while ArmorUpgrade is below 2. When it is not affordable, the not-enough-medals popup opens
	/// regardless of the armor level.
	/// </summary>
	public void UnlockGun(int num){
		if(num <12){
			purchaseText.text = "Are you sure you want to purchase this Item?";
		}else{
			purchaseText.text = "Are you sure you want to Upgrade the Armor?";
		}
		if(GameStatisticsManager.Instance.totalMedals >= weaponPrice[num]){
			gunToBuy = num;

			if(gunToBuy < 12){
				ShowConfirmPurchasePopup(0);
			}else if(PlayerPrefs.GetInt("ArmorUpgrade") < 2){
				ShowConfirmPurchasePopup(0);
			}
		}else{
			ShowConfirmPurchasePopup(1);
		}
	}

	/// <summary>
	/// Shows exactly one of three armor indicators for levels 0 to 2. Any other stored value leaves
	/// them as they were.
	/// </summary>
	public void UpdateArmorStats(){
		if(PlayerPrefs.GetInt("ArmorUpgrade") == 0){
			armorUp1.SetActive(true);
			armorUp2.SetActive(false);
			armorUp3.SetActive(false);
		}else if(PlayerPrefs.GetInt("ArmorUpgrade") == 1){
			armorUp1.SetActive(false);
			armorUp2.SetActive(true);
			armorUp3.SetActive(false);
		}else if(PlayerPrefs.GetInt("ArmorUpgrade") == 2){
			armorUp1.SetActive(false);
			armorUp2.SetActive(false);
			armorUp3.SetActive(true);
		}
	}

	/// <summary>
	/// Each popup is only switched on here. Nothing hides the other popup, and CancelPurchasePopup
	/// closes both.
	/// </summary>
	public void ShowConfirmPurchasePopup(int num){
		//0 for confirmpurchase popup
		//1 for not enough medals popup
		if(num ==0){
			ConfirmPurchasePopup.SetActive(true);
		}
		if(num ==1){
			notEnoughMedalsPopup.SetActive(true);
		}
	}

	/// <summary>
	/// Uses the gunToBuy stored by EquipGun or UnlockGun. The price is subtracted before the
	/// branch, and SaveStats at the end persists the new total.
	/// </summary>
	public void ConfirmPurchase(){
		GameStatisticsManager.Instance.totalMedals -= weaponPrice[gunToBuy];
		CancelPurchasePopup();

		// Weapons are marked owned and saved first, then EquipGun puts them straight into
		// whichever slot is currently selected.
		if(gunToBuy != 11 && gunToBuy != 12){
			gunLocked[gunToBuy]=1;
			SaveGuns();
			CheckLockedEquippedEquip();
			EquipGun(gunToBuy);
		}else{
			if(gunToBuy == 11){
				PlayerPrefs.SetInt("Grenades", PlayerPrefs.GetInt("Grenades")+1);
				totalGrenades.text = PlayerPrefs.GetInt("Grenades").ToString();
			}else if(gunToBuy == 12 && PlayerPrefs.GetInt("ArmorUpgrade") < 2){
				PlayerPrefs.SetInt("ArmorUpgrade", PlayerPrefs.GetInt("ArmorUpgrade")+1);
				UpdateArmorStats();
				UpdateGunStats();
			}
		}
		
		GameStatisticsManager.Instance.SaveStats();
		toatlMedals.text = GameStatisticsManager.Instance.totalMedals.ToString();
	}

	public void CancelPurchasePopup(){
		ConfirmPurchasePopup.SetActive(false);
		notEnoughMedalsPopup.SetActive(false);
	}

	/// <summary>
	/// The medal label refreshes every frame, but swipes are read only after the shop tutorial flag
	/// is set, while gunpannelGui is active, and while the pointer is inside scrollView. For
	/// example, pressing at x=400 and releasing at x=300 gives 100, which is above 10, so
	/// GunSetup(1) runs. A rightward drag of more than 10 pixels goes back instead.
	/// </summary>
	void Update () {

		toatlMedals.text = GameStatisticsManager.Instance.totalMedals.ToString();

		if(shopTutorial == 0){
			return;
		}

		Vector2 localCursor;
		// Converts the mouse position into scrollView's local space so rect.Contains can test
		// whether the pointer is over the list.
		RectTransformUtility.ScreenPointToLocalPointInRectangle (scrollView.GetComponent<RectTransform>(), Input.mousePosition, Camera.main, out localCursor);

		if(GUIManager.Instance.gunpannelGui.activeSelf){
			if(scrollView.GetComponent<RectTransform>().rect.Contains(localCursor)){
				if(Input.GetMouseButtonDown(0)){
					startSwipe = 0;
					endSwipe =0;
					startSwipe = Input.mousePosition.x;
				}else if(Input.GetMouseButtonUp(0)){
					endSwipe = Input.mousePosition.x;

					if(startSwipe-endSwipe < -10 && gunIndex >1){
						GunSetup(-1);
					}else if(startSwipe-endSwipe > 10 && gunIndex< weaponsList.Length-2){
						GunSetup(1);
					}
				}
			}
		}

	}
	/// <summary>
	/// Indexed like weaponsList. Entries from 12 up are overwritten with the current armor price in
	/// Start and UpdateGunStats.
	/// </summary>
	public int[] weaponPrice;
	/// <summary>
	/// The index waiting in the confirm popup. ConfirmPurchase reads it without checking that a
	/// popup set it.
	/// </summary>
	int gunToBuy;
}
