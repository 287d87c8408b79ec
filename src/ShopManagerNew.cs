/*
 * Runs an in-game shop screen in Unity. It loads the weapon list and builds a horizontal scroll of
 * weapon items, followed by one grenade item and one armor item. Whichever item is chosen is
 * previewed with its image, price, level markers and stat bars. Buying and upgrading take two
 * steps: ConfirmPurchasePopup fills the shared currency fields and opens a popup, then Purchase
 * spends from those fields, writes the result to PlayerPrefs and refreshes the scroll and preview.
 * Owned guns can be equipped as primary or secondary, with GameState holding the pair and
 * PlayerPrefs saving it. A tutorial state gates most handlers until it reaches shop_closed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
#pragma warning disable 108
/// <summary>
/// The same GameObject must also carry a Tutorial component, because UpdateTutorialStateTo fetches
/// it with GetComponent when the shop tutorial ends.
/// </summary>
public class ShopManagerNew : MonoBehaviour
{
	public GameObject shopPanelObj;
	public GameObject ScrollContent;
	public GameObject ScrollItem;
	public GameObject GScrollItem;
	public RectTransform contentRect;
	public Sprite grenadeImage;
	public Sprite armorImage;
	public Sprite grenadeGlow;
	public Sprite armorGlow;
    /// <summary>
    /// Filled and sorted in Start. Position i here matches the index given to scroll item i, so
    /// weapons[i] and scrollItems[i] describe the same gun, and PreviewScrollItem reads the array
    /// by item.index.
    /// </summary>
    public WeaponProperties.Weapons[] weapons;
	/// <summary>
	/// Holds only the weapon items, in sorted order. The grenade and armor items are built in the
	/// same loop but are kept in selectedGrenadeItem and selectedArmorItem instead.
	/// </summary>
	public List<WeaponScrollItem> scrollItems = new List<WeaponScrollItem>();
	public Image gunImage;
	public Image gunGlow;
	public UnityEngine.UI.Text gunName;

	public Image rangeSlider;
	public Image damageSlider;
	public Image accuracySlider;
    /// <summary>
    /// maxRange is 65 and maxDamage is 120, which are the slider denominators. The GetAdjusted
    /// methods compress anything above the base by a factor of ten, so a raw damage of 300 maps to
    /// 100 + 200/10 = 120 and fills the bar. A raw range of 200 maps to 50 + 150/10 = 65 and fills
    /// its bar.
    /// </summary>
    private static float maxRangeBase = 50;
    private static float maxDamageBase = 100;
    private float maxRange = maxRangeBase + 15;
	private float maxDamage = maxDamageBase + 20;

	public Image rangeSliderPop;
	public Image damageSliderPop;
	public Image accuracySliderPop;

	public Image rangeSliderPopUpgrade;
	public Image damageSliderPopUpgrade;
	public Image accuracySliderPopUpgrade;

	public Text rangeNumUpgrade;
	public Text damageNumUpgrade;
	public Text accuracyNumUpgrade;

	public GameObject statsPanel;

	public GameObject upgradeText;
	public GameObject buyText;

	public GameObject buyButton;

	public Text gunPrice;
	public GameObject medalImage;
	public GameObject cashImage;

	public GameObject gAUpgradeButton;
	public Text gAPrice;
	public GameObject gAmedalImage;
	public GameObject gAcashImage;
	public GameObject[] weaponLevelImages;
	public GrenadeScrollItem grenadeScrollItem;
    public GrenadeScrollItem armorScrollItem;

	public Text primaryText;
	public Text secondaryText;
	public Sprite selectedImage;
	public Sprite unselectedImage;
    /// <summary>
    /// A fraction added to the content's anchorMax.x once per created item, so the content grows
    /// with the item count. For example, 12 weapons plus grenade and armor widen it by 14 × 0.1 =
    /// 1.4.
    /// </summary>
    public float itemWidth = 0.1f;

	public Text medalLabel;
	public Text cashLabel;
	public Text grenadeLabel;
    public Text armorLabel;
	public GameObject confirmPurchase;
	public GameObject confirmUpgrade;
	public GameObject notEnoughMedals;

    public GameObject[] medalButtonsInPopup;
    public GameObject[] cashButtonsInPopup;
    public Image[] adButtonImages;

	public WeaponProperties.Weapons selectedWeapon;
	public WeaponScrollItem selectedWeaponItem;
    /// <summary>
    /// Position in the combined sequence: 0 to scrollItems.Count - 1 are weapons, scrollItems.Count
    /// is the grenade and scrollItems.Count + 1 is the armor. NextWeapon and PreviousWeapon step
    /// through this sequence.
    /// </summary>
    public int selectedWeaponIndex = -1;
	public GrenadeScrollItem selectedGrenadeItem;
	public WeaponProperties.Grenade selectedGrenade ;
    public GrenadeScrollItem selectedArmorItem;
    public WeaponProperties.Armor selectedArmor;

	public GameState.AllGuns primaryWeapon;
	public GameState.AllGuns secondaryWeapon;
    public Color unselectedColor = Color.gray;
    public Button storeButton;
	public GameObject[] firstPreviewObjects;

	/// <summary>
	/// Tells Purchase and ConfirmPurchasePopup which item kind is being bought. The preview methods
	/// set it.
	/// </summary>
	public enum PreviewType
	{
		weapon,
		grenade,
        armor,
		none}
	;
	public PreviewType previewType;

    /// <summary>
    /// Captured at the end of populateScrollView. ScrollToIndex shifts the content's offsets
    /// relative to these values.
    /// </summary>
    private Vector2 initialAnchorsMin, initialAnchorsMax;

    public GameObject upgradeParticles;

    /// <summary>
    /// The numeric values matter: tutorialStateAnimators and tutorialStateArrows are indexed by
    /// them, and analytics reports the value plus one as the step. shop_closed is also the normal
    /// free-browsing state that most handlers require.
    /// </summary>
    public enum TutorialState
    {
        shop_opened,
        primary_selected,
        primary_confirmed,
        secondary_selected,
        secondary_confirmed,
        shop_closed,
        not_started
    }
    public TutorialState tutorialState = TutorialState.shop_closed;

    /// <summary>
    /// These three fields, together with upgrading, are shared between the two purchase steps. The
    /// Purchasing and Upgrading helpers write them when the popup opens, and Purchase reads them
    /// when the buy is confirmed.
    /// </summary>
    private int currencyRequired;
    private int currencyAvailable;
    private string currencyType = "soft";
    /// <summary>
    /// Set by ConfirmGrenadeUpgrade so that grenade or armor actions upgrade rather than buy. It is
    /// cleared when any popup closes and at the end of Purchase.
    /// </summary>
    private bool upgrading;

    /// <summary>
    /// Both arrays need an entry, which may be null, at each state value passed to
    /// UpdateTutorialStateTo. The entries at indices 0 and 2 of the animators are overwritten in
    /// populateScrollView.
    /// </summary>
    public Animator[] tutorialStateAnimators;
    public Animator[] tutorialStateArrows;
    public GameObject[] firstPreviewObjectsToShow;

	void Awake()
	{
		
	}

	void Start()
	{
		// Restores the equipped pair saved by EquipPrimarySecondary, defaulting to enum value 0
		// when nothing has been stored yet.
		GameState.GetInstance.primaryWeapon = (GameState.AllGuns)PlayerPrefs.GetInt ("primaryWeaponGun", 0);
		GameState.GetInstance.secondaryWeapon = (GameState.AllGuns)PlayerPrefs.GetInt ("secWeaponGun", 0);
		primaryWeapon = GameState.GetInstance.primaryWeapon;
		secondaryWeapon = GameState.GetInstance.secondaryWeapon;
        // The configuration entries fill this array from slot 0 in enumeration order. That order
        // doesn't matter, because SortWeaponsArray reorders the guns afterwards.
        weapons = new WeaponProperties.Weapons[12];
        int i = 0;
        foreach (System.Collections.DictionaryEntry gunKeyValuePair in WeaponProperties.GetInstance.weaponsConfiguration)
        {
            weapons[i] = WeaponProperties.GetInstance.GetWeaponProperties((string)gunKeyValuePair.Key);
            // Sprites are found by the gun's usedGameIndex. A gun with index 4 loads "Guns/4" and
            // "Guns/Glow/4_glow" from a Resources folder.
            weapons[i].gunImage = Resources.Load<Sprite>("Guns/" + weapons[i].usedGameIndex);
            weapons[i].gunGlow = Resources.Load<Sprite>("Guns/Glow/" + weapons[i].usedGameIndex + "_glow");
            i++;
        }

        // Sorting has to come before populateScrollView, because each scroll item is given its
        // array index and that index must stay valid for later lookups into weapons.
        SortWeaponsArray();
		populateScrollView (weapons.Length);
        ResetMenu ();

		// Hides the glow image and particles so the first preview starts without the effect that
		// StartUpgradeAnimation turns on after a purchase.
		StopUpgradeAnimation ();
	}

	void Update()
	{
		// Refreshed every frame, so balances and consumable counts changed anywhere, including by
		// ad rewards, appear without an explicit call. Grenade and armor counts are read straight
		// from PlayerPrefs.
		medalLabel.text = GameStatisticsManager.Instance.totalMedals.ToString();
		cashLabel.text = GameStatisticsManager.Instance.totalCash.ToString();
		grenadeLabel.text = PlayerPrefs.GetInt("Grenades").ToString();
        armorLabel.text = PlayerPrefs.GetInt("HasArmor").ToString();
	}

    public void ShowShopMenu()
    {
        shopPanelObj.SetActive(true);

        ResetMenu();
		RefreshScroller ();
        // Depends on Start having filled scrollItems. It previews the first gun after
        // RefreshScroller so the stat bars show that gun and not the last item the refresh
        // visited.
        PreviewScrollItem(scrollItems[0]);
    }

    public void HideShopMenu()
    {
        // Closing during the last tutorial step finishes the tutorial first. In any other tutorial
        // state the panel stays open.
        if (this.tutorialState == TutorialState.secondary_confirmed)
        {
            this.UpdateTutorialStateTo(TutorialState.shop_closed);
        }
        if (this.tutorialState == TutorialState.shop_closed)
        {
            shopPanelObj.SetActive(false);
        }
    }

    //To be done when shop is about to be shown
    public void ResetMenu()
    {
		// During the first tutorial step the regular preview widgets are swapped for the tutorial
		// ones. In every other state the regular ones are shown.
		if (this.tutorialState == TutorialState.shop_opened) 
		{
			DisableFirstPreviewObjects ();
		} 
		else
		{
			EnableFirstPreviewObjects ();
		}

		// Whatever sits at the content's second child is kept as shotgun. It is the gun given as
		// the default secondary below.
		WeaponScrollItem shotgun = ScrollContent.transform.GetChild (1).GetComponent<WeaponScrollItem> ();
		selectedWeaponItem = scrollItems[0];
        selectedWeaponIndex = 0;
        // Resets the selection to the first gun in sorted order before any default purchase runs,
        // because Purchase and SelectPrimary act on selectedWeaponItem.
        PreviewUpdated ();

		if( PlayerPrefs.GetInt("DefaultWeaponsEnabled", 0) == 1 ) {
			if ( PlayerPrefs.GetInt("FirstLoadTest", 0) == 0 ) {
				// Purchase is called here without a PurchasingWeapon call first, so it uses
				// whatever the currency fields already hold. On a fresh instance both fields are
				// zero, so the check 0 >= 0 passes and nothing is deducted. The first gun is
				// marked bought, then equipped as primary; the item stored in shotgun is then
				// previewed, bought and equipped as secondary.
				Purchase ();
				SelectPrimary ();
				PreviewScrollItem (shotgun);
				Purchase ();
				SelectSecondary ();

				// Stores the flag so that the default guns are granted only once across sessions.
				PlayerPrefs.SetInt ("FirstLoadTest", 1);
			}
		}

    }

    public void PreviewSelected()
    {
		// Identifies the tapped item through the EventSystem's current selection. The onClick
		// listener added in populateScrollView passes no argument, so this is how the item is
		// found.
		WeaponScrollItem item = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.GetComponent<WeaponScrollItem>();

        // During the tutorial only the first gun (index 0) and then the second (index 1) react to
        // taps, and each tap advances the state. Taps in the other tutorial states are ignored.
        if (this.tutorialState == TutorialState.shop_opened)
        {
            if (item.index == 0)
            {
                PreviewScrollItem(item);
                this.UpdateTutorialStateTo(TutorialState.primary_selected);
				EnableFirstPreviewObjects ();
            }
            else
            {
                return;
            }
        }
        else if (this.tutorialState == TutorialState.primary_confirmed)
        {
            if (item.index == 1)
            {
                PreviewScrollItem(item);
                this.UpdateTutorialStateTo(TutorialState.secondary_selected);
            }
            else
            {
                return;
            }
        }
        else if(this.tutorialState == TutorialState.shop_closed)
        {
            PreviewScrollItem(item);
        }
    }

    public void PreviewUpdated()
    {
        // Re-renders the preview for the stored item. Selecting and purchasing use it to pick up
        // changed ownership, level and equip flags.
        PreviewScrollItem(selectedWeaponItem);
    }

    public void PreviewScrollItem(WeaponScrollItem item)
    {
        // Switching to a weapon hides the grenade/armor upgrade button, which only the grenade and
        // armor previews turn on.
        this.previewType = PreviewType.weapon;
        gAUpgradeButton.SetActive(false);
        int index = item.index;

        gunImage.sprite = weapons[index].gunImage;
		gunGlow.sprite = weapons[index].gunGlow;
		gunName.text = weapons[index].gunName;
		gunPrice.text = weapons[index].price.ToString();
		gAPrice.text = weapons[index].upgradeCost.ToString();

		bool purchased = false;
		// Ownership is read from PlayerPrefs under "WeaponPurchased" plus the item key. Once the
		// gun is owned, the price text shows the upgrade cost instead of the buy price.
		if (PlayerPrefs.GetInt ("WeaponPurchased" + item.key, 0) == 1) 
		{
			purchased = true;
			gunPrice.text = weapons [index].upgradeCost.ToString ();
		}
        int level = PlayerPrefs.GetInt("WeaponLevel" + item.key, 0);

        // Lights the first `level` markers for an owned gun. A gun at level 2 with five markers
        // shows two lit and three hidden; an unowned gun shows none.
        for (int i = 0; i < weaponLevelImages.Length; i++)
        {
            if (purchased && i < level)
            {
                weaponLevelImages[i].SetActive(true);
            }
            else
            {
                weaponLevelImages[i].SetActive(false);
            }
        }

        // The buttons have three states. Unowned guns get a Buy button and no equip buttons. Owned
        // guns within the upgrade limit get equip buttons and an Upgrade button. Owned guns past
        // the limit lose the buy/upgrade button altogether.
        if ( !purchased ) {
            this.primaryText.transform.parent.gameObject.SetActive(false);
            this.secondaryText.transform.parent.gameObject.SetActive(false);
            buyButton.SetActive(true);
            upgradeText.SetActive(false);
            buyText.SetActive(true);
        } else if ( purchased && (level <= weapons[index].maxUpgrades )) {
            this.primaryText.transform.parent.gameObject.SetActive(true);
            this.secondaryText.transform.parent.gameObject.SetActive(true);
            buyButton.SetActive(true);
            upgradeText.SetActive(true);
            buyText.SetActive(false);
        } else {
            this.primaryText.transform.parent.gameObject.SetActive(true);
            this.secondaryText.transform.parent.gameObject.SetActive(true);
            buyButton.SetActive(false);
            buyText.SetActive(false);
            upgradeText.SetActive(false);
        }

        // Any currency value other than "soft" shows the medal icon.
        if (weapons[index].currency == "soft") 
		{
			cashImage.SetActive (true);
			medalImage.SetActive (false);
		} 
		else 
		{
			cashImage.SetActive (false);
			medalImage.SetActive (true);
		}

		selectedWeapon = weapons [index];
		selectedWeaponItem = item;
        // Kept in step with the item's list position so that NextWeapon and PreviousWeapon
        // continue from the gun that was tapped.
        selectedWeaponIndex = scrollItems.IndexOf(item);
		item.CalculateStats ();
		// Stats are recalculated for the current level and then scaled. For example, a damage of
		// 150 becomes 100 + 50/10 = 105, giving a fill of 105/120 = 0.875. Accuracy is treated as
		// a percentage, so 80 fills 0.8.
		damageSlider.fillAmount = GetAdjustedDamage(item.damage) / this.maxDamage;
		rangeSlider.fillAmount = GetAdjustedRange(item.range) / this.maxRange;
		accuracySlider.fillAmount = item.accuracy / 100;

		// The gun's usedGameIndex is compared with the equipped enum values to highlight whichever
		// equip button already applies. A gun that is neither primary nor secondary shows both
		// buttons unselected.
		if (item.weapon.usedGameIndex == (int)GameState.GetInstance.primaryWeapon) {
			primaryText.color = Color.white;
			primaryText.transform.parent.GetComponent<Image>().sprite = selectedImage;
			secondaryText.color = unselectedColor;
			secondaryText.transform.parent.GetComponent<Image>().sprite = unselectedImage;
		} else if (item.weapon.usedGameIndex == (int)GameState.GetInstance.secondaryWeapon) {
			primaryText.color = unselectedColor;
			primaryText.transform.parent.GetComponent<Image>().sprite = unselectedImage;
			secondaryText.color = Color.white;
			secondaryText.transform.parent.GetComponent<Image>().sprite = selectedImage;
		} else {
			primaryText.color = unselectedColor;
			primaryText.transform.parent.GetComponent<Image>().sprite = unselectedImage;
			secondaryText.color = unselectedColor;
			secondaryText.transform.parent.GetComponent<Image>().sprite = unselectedImage;
		}

        this.statsPanel.SetActive(true);
    }


    public void PreviewSelectedGrenade()
    {
        this.previewType = PreviewType.grenade;
        // scrollItems.Count is the grenade's slot in the combined sequence that the next and
        // previous buttons walk.
        selectedWeaponIndex = scrollItems.Count;
        gunImage.sprite = grenadeImage;
        gunGlow.sprite = grenadeGlow;
        gunName.text = "Grenade";
        gunPrice.text = selectedGrenade.price.ToString();
        gAPrice.text = selectedGrenade.upgradeCost.ToString();
        // Grenade level starts at 1 when nothing is stored. The grenade's properties are fetched
        // for that level, and the first `level` markers are lit.
        int level = PlayerPrefs.GetInt("GrenadeLevel", 1);
        selectedGrenade = WeaponProperties.GetInstance.GetGrenadeProperties(level);
        for (int i = 0; i < weaponLevelImages.Length; i++)
        {
            if (i < level)
            {
                weaponLevelImages[i].SetActive(true);
            }
            else
            {
                weaponLevelImages[i].SetActive(false);
            }
        }
        this.primaryText.transform.parent.gameObject.SetActive(false);
        this.secondaryText.transform.parent.gameObject.SetActive(false);
        this.buyText.transform.parent.gameObject.SetActive(true);
        upgradeText.SetActive(false);
        buyText.SetActive(true);
        // The separate upgrade button appears only below the configured maximum. Buying more
        // grenades stays possible through the main button.
        if ( level < WeaponProperties.GetInstance.GrenadeMaxUpdates() ) {
            gAUpgradeButton.SetActive(true);
        } else {
            gAUpgradeButton.SetActive(false);
        }
		if (selectedGrenade.currency == "soft") 
		{
			cashImage.SetActive (true);
			medalImage.SetActive (false);
		} 
		else 
		{
			cashImage.SetActive (false);
			medalImage.SetActive (true);
		}

		if (selectedGrenade.upgradeCurrency == "soft") 
		{
			gAcashImage.SetActive (true);
			gAmedalImage.SetActive (false);
		} 
		else 
		{
			gAcashImage.SetActive (false);
			gAmedalImage.SetActive (true);
		}

        // Stat bars describe only guns, so they are hidden for grenade and armor.
        statsPanel.SetActive(false);

    }

    public void PreviewSelectedArmor()
    {
        this.previewType = PreviewType.armor;
        // scrollItems.Count + 1 is the armor's slot, the last position in the sequence.
        selectedWeaponIndex = scrollItems.Count + 1;
        gunImage.sprite = armorImage;
        gunGlow.sprite = armorGlow;
        gunName.text = "Armor";
        gunPrice.text = selectedArmor.price.ToString();
        gAPrice.text = selectedArmor.upgradeCost.ToString();
        // Armor level defaults to 1, just as the grenade's does. The level then chooses the armor
        // properties and the number of lit markers.
        int level = PlayerPrefs.GetInt("ArmorLevel", 1);
        Debug.Log("ARMORLEVEL:" + level );
        selectedArmor = WeaponProperties.GetInstance.GetArmorProperties(level);
        for (int i = 0; i < weaponLevelImages.Length; i++)
        {
            if (i < level)
            {
                weaponLevelImages[i].SetActive(true);
            }
            else
            {
                weaponLevelImages[i].SetActive(false);
            }
        }
        this.primaryText.transform.parent.gameObject.SetActive(false);
        this.secondaryText.transform.parent.gameObject.SetActive(false);
        this.buyText.transform.parent.gameObject.SetActive(true);
        upgradeText.SetActive(false);
        buyText.SetActive(true);
        if ( level < WeaponProperties.GetInstance.ArmorMaxUpdates() ) {
            gAUpgradeButton.SetActive(true);
        } else {
            gAUpgradeButton.SetActive(false);
        }
        if (selectedArmor.currency == "soft") 
        {
            cashImage.SetActive (true);
            medalImage.SetActive (false);
        } 
        else 
        {
            cashImage.SetActive (false);
            medalImage.SetActive (true);
        }

        if (selectedArmor.upgradeCurrency == "soft") 
        {
            gAcashImage.SetActive (true);
            gAmedalImage.SetActive (false);
        } 
        else 
        {
            gAcashImage.SetActive (false);
            gAmedalImage.SetActive (true);
        }

        statsPanel.SetActive(false);

    }

    public void NextWeapon()
    {
        // Browsing by arrows is disabled while a tutorial step is active.
        if (this.tutorialState != TutorialState.shop_closed)
        {
            return;
        }

        bool scroll = false;
        // This advances through the sequence of weapons, then grenade, then armor. At the armor
        // slot (Count + 1) none of these branches match, so nothing changes.
        if ( selectedWeaponIndex < ( scrollItems.Count - 1 ) ) {
            PreviewScrollItem(scrollItems[selectedWeaponIndex + 1]);
            scroll = true;
        } else if ( selectedWeaponIndex == ( scrollItems.Count - 1 ) ) {
            PreviewSelectedGrenade();
            scroll = true;
        } else if ( selectedWeaponIndex == ( scrollItems.Count ) ) {
            PreviewSelectedArmor();
            scroll = true;
        }
        // Only weapon positions above 0 move the scroll. Index 0 and the grenade and armor slots
        // leave the content where it is.
        if ( scroll && selectedWeaponIndex >0 && selectedWeaponIndex < scrollItems.Count ) {
            ScrollToIndex(selectedWeaponIndex);
        }
    }

    public void PreviousWeapon()
    {
        if (this.tutorialState != TutorialState.shop_closed)
        {
            return;
        }

        bool scroll = false;
        // This steps back through the sequence, where the grenade slot (Count) goes to the last
        // gun and the armor slot goes to the grenade. At index 0 nothing happens.
        if (selectedWeaponIndex > 0 && selectedWeaponIndex < scrollItems.Count + 1)
        {
            PreviewScrollItem(scrollItems[selectedWeaponIndex - 1]);
            scroll = true;
        }
        else if (selectedWeaponIndex == scrollItems.Count + 1)
        {
            PreviewSelectedGrenade();
            scroll = true;
        }
        if ( scroll && selectedWeaponIndex > 0 && selectedWeaponIndex < scrollItems.Count ) {
            ScrollToIndex(selectedWeaponIndex);
        }
    }

    public void ScrollToIndex(int index)
    {
        // Shifts the content left so the given item comes into view. Taking items 200 wide with
        // spacing 20 and index 3, the shift is 200 × 2 + 20 × 1 = 420 subtracted from both initial
        // x values; index 1 gives 200 - 20 = 180.
        float itemWidth = scrollItems[index].gameObject.GetComponent<RectTransform>().sizeDelta.x;
        float spacingWidth = contentRect.GetComponent<HorizontalLayoutGroup>().spacing;
        float shift = itemWidth * (index - 1) + spacingWidth * (index - 2);
        Vector2 newAnchors = new Vector2(initialAnchorsMin.x - shift, initialAnchorsMin.y);
        contentRect.offsetMin = newAnchors;
        newAnchors = new Vector2(initialAnchorsMax.x - shift, initialAnchorsMax.y);
        contentRect.offsetMax = newAnchors;
    }

    public void VanishConfirmPurchase()
	{
        // The GUIManager call and hiding the popup happen only outside the selection steps of the
        // tutorial. The upgrading flag is cleared in every case so that the next grenade or armor
        // action defaults to buying.
        if (this.tutorialState == TutorialState.shop_closed || this.tutorialState == TutorialState.primary_confirmed || this.tutorialState == TutorialState.secondary_confirmed)
        {
            GUIManager.Instance.GunBuy();
            confirmPurchase.SetActive(false);
        }
		upgrading = false;
	}

    public void VanishConfirmUpgrade()
    {
        if (this.tutorialState == TutorialState.shop_closed || this.tutorialState == TutorialState.primary_confirmed || this.tutorialState == TutorialState.secondary_confirmed)
        {
            GUIManager.Instance.GunUpgrade();
            confirmUpgrade.SetActive(false);
        }
		upgrading = false;
    }

    public void Purchase()
	{
		// Totals are reloaded from PlayerPrefs before subtracting, so the deduction starts from
		// the stored balance. currencyAvailable, however, is the value the helper captured when
		// the popup opened.
		GameStatisticsManager.Instance.totalCash = PlayerPrefs.GetInt ("StatstotalCash");
		GameStatisticsManager.Instance.totalMedals = PlayerPrefs.GetInt ("StatstotalMedals");

		// If the balance check fails, nothing is deducted or granted, but the scroller and preview
		// are still refreshed below.
		if (currencyAvailable >= currencyRequired) {
			if (currencyType == "soft") {
				PlayerPrefs.SetInt ("StatstotalCash", GameStatisticsManager.Instance.totalCash - currencyRequired);
				PlayerPrefs.Save ();
				GameStatisticsManager.Instance.totalCash = PlayerPrefs.GetInt ("StatstotalCash");
			} else {
				PlayerPrefs.SetInt ("StatstotalMedals", GameStatisticsManager.Instance.totalMedals - currencyRequired);
				PlayerPrefs.Save ();
				GameStatisticsManager.Instance.totalMedals = PlayerPrefs.GetInt ("StatstotalMedals");
			}

			// Shows the glow image as purchase feedback. It stays visible until
			// StopUpgradeAnimation hides it.
			StartUpgradeAnimation ();

            if (this.previewType == PreviewType.grenade)
            {
                // For grenades, upgrading raises GrenadeLevel by one while still below the
                // maximum. A plain buy adds one to the stored grenade count instead. Armor below
                // follows the same pattern with ArmorLevel and HasArmor.
                if (upgrading)
                {
                    if (PlayerPrefs.GetInt("GrenadeLevel", 1) < WeaponProperties.GetInstance.GrenadeMaxUpdates())
                    {
                        int newGrenadeLevel = PlayerPrefs.GetInt("GrenadeLevel", 1) + 1;
                        PlayerPrefs.SetInt("GrenadeLevel", newGrenadeLevel);
                        AnalyticsManager.GetInstance.WeaponUpgrade("Grenade", newGrenadeLevel);
                    }
                }
                else
                {
                    PlayerPrefs.SetInt("Grenades", PlayerPrefs.GetInt("Grenades") + 1);
                    AnalyticsManager.GetInstance.WeaponBuy("Grenade");
                }
            }
            else if (this.previewType == PreviewType.armor)
            {
                if (upgrading)
                {
                    if (PlayerPrefs.GetInt("ArmorLevel", 1) < WeaponProperties.GetInstance.ArmorMaxUpdates())
                    {
                        int newArmorLevel = PlayerPrefs.GetInt("ArmorLevel", 1) + 1;
                        Debug.Log("ARMORLEVELNEW:" + newArmorLevel);
                        PlayerPrefs.SetInt("ArmorLevel", newArmorLevel);
                        AnalyticsManager.GetInstance.WeaponUpgrade("Armor", newArmorLevel);
                    }
                }
                else
                {
                    PlayerPrefs.SetInt("HasArmor", PlayerPrefs.GetInt("HasArmor") + 1);
                    AnalyticsManager.GetInstance.WeaponBuy("Armor");
                }
            }
            else
            {
                // A first purchase marks the gun owned and reports a buy. Otherwise an upgrade to
                // the next level is reported.
                if (PlayerPrefs.GetInt("WeaponPurchased" + selectedWeaponItem.key, 0) == 0)
                {
                    PlayerPrefs.SetInt("WeaponPurchased" + selectedWeaponItem.key, 1);
                    AnalyticsManager.GetInstance.WeaponBuy(selectedWeaponItem.weapon.gunName);
                }
                else
                {
                    AnalyticsManager.GetInstance.WeaponUpgrade(selectedWeaponItem.weapon.gunName, PlayerPrefs.GetInt("WeaponLevel" + selectedWeaponItem.key, 0) + 1);
                }
                // The level is raised in both cases, so a newly bought gun goes from level 0 to 1,
                // and each later upgrade adds one more.
                PlayerPrefs.SetInt("WeaponLevel" + selectedWeaponItem.key, PlayerPrefs.GetInt("WeaponLevel" + selectedWeaponItem.key, 0) + 1);
                PlayerPrefs.Save();
            }

			PlayerPrefs.Save ();
			// Closes whichever popup was opened. In the tutorial path no popup was opened, and the
			// state checks inside the vanish methods skip the GUIManager call.
			if ( confirmPurchase.activeSelf ) {	
				VanishConfirmPurchase ();
			}else {
				VanishConfirmUpgrade ();
			}

            // The tutorial state is moved forward before equipping, because SelectPrimary and
            // SelectSecondary return early unless the state is primary_confirmed,
            // secondary_confirmed or shop_closed.
            if (this.tutorialState == TutorialState.primary_selected)
            {
                this.UpdateTutorialStateTo(TutorialState.primary_confirmed);
                SelectPrimary();
            }else if (this.tutorialState == TutorialState.secondary_selected) {

                this.UpdateTutorialStateTo(TutorialState.secondary_confirmed);
                SelectSecondary();
                
                // If SelectSecondary equipped the gun, EquipPrimarySecondary has already moved the
                // state to shop_closed and started RunTutorial. This call then sees shop_closed as
                // the previous state, so RunTutorial is not run again.
                this.UpdateTutorialStateTo(TutorialState.shop_closed);
            } else if (this.tutorialState == TutorialState.shop_closed && this.previewType == PreviewType.weapon)
            {
                // Outside the tutorial, every successful gun buy or upgrade also equips that gun
                // as primary.
                SelectPrimary();
            }
		}

        // Refreshing the scroller leaves the stat bars at the last gun's values, so the preview
        // call after it restores the bars for the current item.
        RefreshScroller ();

        if (this.previewType == PreviewType.weapon)
        {
            PreviewUpdated();
        }
        else if (this.previewType == PreviewType.grenade)
        {
            PreviewSelectedGrenade();
        }
        else if (this.previewType == PreviewType.armor)
        {
            PreviewSelectedArmor();
        }

        // Cleared once more so that an upgrade flag cannot carry over into the next purchase.
        upgrading = false;
	}

	public void StartUpgradeAnimation ()
	{
		gunGlow.gameObject.SetActive (true);
	}

	/// <summary>
	/// Also hides the particle object, which no shown code turns on.
	/// </summary>
	public void StopUpgradeAnimation ()
	{
		gunGlow.gameObject.SetActive (false);
        upgradeParticles.SetActive(false);
	}

    public void vanishNotEnough()
    {
        notEnoughMedals.SetActive(false);
        // Closing the shortage popup also cancels any pending upgrade mode.
        upgrading = false;
    }

	public void ConfirmPurchasePopup ()
	{
        // During the tutorial's selection steps no popup is shown: PurchasingWeapon fills the
        // currency fields and Purchase runs straight away.
        if (this.tutorialState == TutorialState.primary_selected)
        {
            this.PurchasingWeapon();
            Purchase();
            return;
        }
        else if (this.tutorialState == TutorialState.secondary_selected)
        {
            PurchasingWeapon();
            Purchase();
            return;
        }
        // In the other tutorial states taps on the buy button are ignored.
        if (this.tutorialState != TutorialState.shop_closed)
        {
            return;
        }

        
		bool couldPurchase = false;
		bool isWeaponUpgrade = false;
	
		if (this.previewType == PreviewType.weapon) 
		{
			couldPurchase = PurchasingWeapon ();
            // Checked after PurchasingWeapon so that an owned gun opens the upgrade popup with its
            // before/after stat preview instead of the buy popup.
            if (PlayerPrefs.GetInt("WeaponPurchased" + selectedWeaponItem.key, 0) != 0)
            {
                isWeaponUpgrade = true;
            }
		} 
		else if (this.previewType == PreviewType.grenade) 
		{
            // The upgrading flag, set by ConfirmGrenadeUpgrade, decides whether the grenade or
            // armor action is an upgrade or a plain buy.
            if (upgrading)
            {
				couldPurchase = UpgradingGrenade ();
            }
            else
            {
				couldPurchase = PurchasingGrenade ();
			}
		} 
        else if (this.previewType == PreviewType.armor) 
        {
            if (upgrading)
            {
                couldPurchase = UpgradingArmor ();
            }
            else
            {
                couldPurchase = PurchasingArmor ();
            }
        }

		// Both outcomes update the ad buttons, because the popups that open offer a rewarded ad in
		// the currency held in currencyType.
		if (couldPurchase) 
		{
			if ( isWeaponUpgrade ) {
				confirmUpgrade.SetActive (true);
	            SetUpgradeSliderValues();
			} else {
				confirmPurchase.SetActive (true);
			}
            CheckAndSetAdButtonState();

        } 
        else 
        {
            notEnoughMedals.gameObject.SetActive (true);
            CheckAndSetAdButtonState();
        }
    }


    private void SetUpgradeSliderValues()
    {
		// The "before" bars copy the main preview, so the preview must already show the selected
		// gun.
		accuracySliderPop.fillAmount    = accuracySlider.fillAmount;
		damageSliderPop.fillAmount      = damageSlider.fillAmount;
		rangeSliderPop.fillAmount       = rangeSlider.fillAmount;


		// The "after" bars use the same scaling as the main bars, so the two sets compare
		// directly.
		damageSliderPopUpgrade.fillAmount   = GetAdjustedDamage(selectedWeaponItem.CalculateNextLevelDamage()) / this.maxDamage;
		rangeSliderPopUpgrade.fillAmount    = GetAdjustedRange(selectedWeaponItem.CalculateNextLevelRange()) / this.maxRange;
		accuracySliderPopUpgrade.fillAmount = selectedWeaponItem.CalculateNextLevelAccuracy() / 100;

		// The displayed gains are rounded up: a damage change from 80 to 95 shows 15, and a gain
		// of 0.2 shows 1.
		rangeNumUpgrade.text    = Mathf.CeilToInt(selectedWeaponItem.CalculateNextLevelRange()    - selectedWeaponItem.range   ).ToString();
		damageNumUpgrade.text   = Mathf.CeilToInt(selectedWeaponItem.CalculateNextLevelDamage()   - selectedWeaponItem.damage  ).ToString();
		accuracyNumUpgrade.text = Mathf.CeilToInt(selectedWeaponItem.CalculateNextLevelAccuracy() - selectedWeaponItem.accuracy).ToString();

		// An unchanged accuracy shows blank rather than 0.
		if ( accuracyNumUpgrade.text == "0" ) {
			accuracyNumUpgrade.text = string.Empty;
		}
	}

    private void CheckAndSetAdButtonState()
    {
        // Ad buttons are bright only when a rewarded video is ready and no tutorial is running.
        // Otherwise they are tinted grey at half opacity.
        if ( AdsManagerRG.Instance.UnityRewardedAdAvailable( "rewardedVideo" ) && this.tutorialState == TutorialState.shop_closed )
        {
            foreach ( Image adImage in adButtonImages )
            {
                adImage.color = new Color( 1, 1, 1, 1 );
            }
        }
        else
        {
            foreach (Image adImage in adButtonImages )
            {
                adImage.color = new Color( 0.5f, 0.5f, 0.5f, 0.5f );
            }
        }

        // Only the reward buttons for the currency being spent are shown, and each is labelled
        // with that currency's reward amount from GameState.
        if (this.currencyType == "soft")
        {
            foreach (GameObject cashbutton in cashButtonsInPopup)
            {
                cashbutton.SetActive(true);
                cashbutton.GetComponentInChildren<Text>().text = GameState.GetInstance.cashRewardAmount.ToString();
            }
            foreach (GameObject medalbutton in medalButtonsInPopup)
            {
                medalbutton.SetActive(false);
            }
        }
        else
        {
            foreach (GameObject cashbutton in cashButtonsInPopup)
            {
                cashbutton.SetActive(false);
            }
            foreach (GameObject medalbutton in medalButtonsInPopup)
            {
                medalbutton.SetActive(true);
                medalbutton.GetComponentInChildren<Text>().text = GameState.GetInstance.medalsRewardAmount.ToString();
            }
        }
    }

    public void ShowRewardedAdIfAvailable()
    {
        // Does nothing unless an ad is ready and the tutorial is over. The reward type and amount
        // follow currencyType, which was set by the last helper call.
        if (AdsManagerRG.Instance.UnityRewardedAdAvailable("rewardedVideo") && this.tutorialState == TutorialState.shop_closed )
        {
            if (this.currencyType == "soft")
            {
                AdsManagerRG.Instance.UnityShowRewardedAd(GameState.AdRewardType.low_currency_cash, "rewardedVideo", GameState.GetInstance.cashRewardAmount);
            }
            else
            {
                AdsManagerRG.Instance.UnityShowRewardedAd(GameState.AdRewardType.low_currency_medals, "rewardedVideo", GameState.GetInstance.medalsRewardAmount);
            }
            // All three popups are dismissed after the ad is requested, and each call also clears
            // the upgrading flag.
            VanishConfirmPurchase();
            VanishConfirmUpgrade();
            vanishNotEnough();
        }
    }

    public void ConfirmGrenadeUpgrade()
    {
        // Both the grenade and the armor upgrade route through here: the flag makes
        // ConfirmPurchasePopup call the matching Upgrading helper, chosen by previewType.
        upgrading = true;
        ConfirmPurchasePopup();
    }

	/// <summary>
	/// Fills currencyAvailable, currencyRequired and currencyType for the next Purchase and reports
	/// whether the current balance covers the cost. For an unowned gun the cost is its price in its
	/// currency; for an owned gun within the limit it is upgradeCost in upgradeCurrency.
	/// </summary>
	private bool PurchasingWeapon()
	{
		int newWeaponLevel = -1;

		if (PlayerPrefs.GetInt ("WeaponPurchased" + selectedWeaponItem.key, 0) == 0) 
		{
			newWeaponLevel = 0;
			if (selectedWeapon.currency == "soft") 
			{
				currencyAvailable = GameStatisticsManager.Instance.totalCash;
			} 
			else 
			{
				currencyAvailable = GameStatisticsManager.Instance.totalMedals;
			}
			currencyRequired = selectedWeapon.price;
			currencyType = selectedWeapon.currency;
		} 
		else if (PlayerPrefs.GetInt ("WeaponLevel" + selectedWeaponItem.key, 0) <= selectedWeapon.maxUpgrades) 
		{
			newWeaponLevel = PlayerPrefs.GetInt ("WeaponLevel" + selectedWeaponItem.key, 0);
			if (selectedWeapon.upgradeCurrency == "soft") 
			{
				currencyAvailable = GameStatisticsManager.Instance.totalCash;
			} 
			else 
			{
				currencyAvailable = GameStatisticsManager.Instance.totalMedals;
			}
			currencyRequired = selectedWeapon.upgradeCost;
			currencyType = selectedWeapon.upgradeCurrency;
		}

		if (currencyAvailable >= currencyRequired) 
		{
			return true;
		} 
		else 
		{
			return false;
		}
	}

    /// <summary>
    /// Sets up a plain grenade buy priced at the current level's price, which changes as
    /// GrenadeLevel grows.
    /// </summary>
    private bool PurchasingGrenade()
	{
		if (selectedGrenade.currency == "soft") 
		{
			currencyAvailable = GameStatisticsManager.Instance.totalCash;
		} 
		else 
		{
			currencyAvailable = GameStatisticsManager.Instance.totalMedals;
		}
		currencyRequired = selectedGrenade.price;
		currencyType = selectedGrenade.currency;

		if (currencyAvailable >= currencyRequired) 
		{
			return true;
		} 
		else 
		{
			return false;
		}
	}

    /// <summary>
    /// Same as PurchasingGrenade but for armor, using the properties for the current ArmorLevel.
    /// </summary>
    private bool PurchasingArmor()
    {
        if (selectedArmor.currency == "soft")
        {
            currencyAvailable = GameStatisticsManager.Instance.totalCash;
        }
        else
        {
            currencyAvailable = GameStatisticsManager.Instance.totalMedals;
        }
        currencyRequired = selectedArmor.price;
        currencyType = selectedArmor.currency;

        if (currencyAvailable >= currencyRequired)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Below the maximum grenade level this loads the upgrade cost and its currency into the shared
    /// fields. The comparison then decides between the upgrade popup and the shortage popup.
    /// </summary>
    private bool UpgradingGrenade()
    {
        if (PlayerPrefs.GetInt("GrenadeLevel", 1) < WeaponProperties.GetInstance.GrenadeMaxUpdates())
        {
            if (selectedGrenade.upgradeCurrency == "soft")
            {
                currencyAvailable = GameStatisticsManager.Instance.totalCash;
            }
            else
            {
                currencyAvailable = GameStatisticsManager.Instance.totalMedals;
            }
            currencyRequired = selectedGrenade.upgradeCost;
            currencyType = selectedGrenade.upgradeCurrency;
        }

        if (currencyAvailable >= currencyRequired)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Same as UpgradingGrenade for armor, bounded by ArmorMaxUpdates.
    /// </summary>
    private bool UpgradingArmor()
    {
        if (PlayerPrefs.GetInt("ArmorLevel", 1) < WeaponProperties.GetInstance.ArmorMaxUpdates())
        {
            if (selectedArmor.upgradeCurrency == "soft")
            {
                currencyAvailable = GameStatisticsManager.Instance.totalCash;
            }
            else
            {
                currencyAvailable = GameStatisticsManager.Instance.totalMedals;
            }
            currencyRequired = selectedArmor.upgradeCost;
            currencyType = selectedArmor.upgradeCurrency;
        }

        if (currencyAvailable >= currencyRequired)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

	public void EquipPrimarySecondary()
	{
		// Stores the equipped pair under the keys Start reads back on the next launch.
		PlayerPrefs.SetInt ("primaryWeaponGun", (int)GameState.GetInstance.primaryWeapon);
		PlayerPrefs.SetInt ("secWeaponGun", (int)GameState.GetInstance.secondaryWeapon);

        // Equipping in the last tutorial step ends the tutorial, and that transition starts
        // RunTutorial.
        if (this.tutorialState == TutorialState.secondary_confirmed)
        {
            this.UpdateTutorialStateTo(TutorialState.shop_closed);
        }

    }
    public void SelectPrimary()
    {
        // Allowed only after the tutorial's primary purchase or outside the tutorial.
        if (this.tutorialState != TutorialState.primary_confirmed && this.tutorialState != TutorialState.shop_closed)
        {
            return;
        }
        bool purchased = false;
        // The key is built from the gun's AllGuns name, the same string the scroll items' key is
        // compared against, so it matches the flag Purchase writes.
        if (PlayerPrefs.GetInt("WeaponPurchased" + (GameState.AllGuns)selectedWeaponItem.weapon.usedGameIndex, 0) == 1)
        {
            purchased = true;
        }

        if (purchased)
        {
            // If the gun is currently the secondary, the two slots swap, so one gun is never both
            // primary and secondary.
            if ((int)GameState.GetInstance.secondaryWeapon != selectedWeaponItem.weapon.usedGameIndex)
            {

                GameState.GetInstance.primaryWeapon = (GameState.AllGuns)selectedWeaponItem.weapon.usedGameIndex;
            }
            else
            {
                GameState.AllGuns temp = GameState.GetInstance.primaryWeapon;
                GameState.GetInstance.primaryWeapon = GameState.GetInstance.secondaryWeapon;
                GameState.GetInstance.secondaryWeapon = temp;
            }

            EquipPrimarySecondary();
        }

        // The scroller and preview refresh even when the gun isn't owned and nothing changed.
        RefreshScroller();

        PreviewUpdated();
    }
    public void SelectSecondary()
    {
        // Allowed only after the tutorial's secondary purchase or outside the tutorial.
        if (this.tutorialState != TutorialState.secondary_confirmed && this.tutorialState != TutorialState.shop_closed)
        {
            return;
        }
        bool purchased = false;
		if (PlayerPrefs.GetInt("WeaponPurchased" + (GameState.AllGuns)selectedWeaponItem.weapon.usedGameIndex, 0) == 1)
        {
            purchased = true;
        }

		if (purchased) {
			// Mirrors SelectPrimary: choosing the current primary as secondary swaps the two
			// slots.
			if ((int)GameState.GetInstance.primaryWeapon != selectedWeaponItem.weapon.usedGameIndex) {

				GameState.GetInstance.secondaryWeapon = (GameState.AllGuns)selectedWeaponItem.weapon.usedGameIndex;
			} else {
				GameState.AllGuns temp = GameState.GetInstance.secondaryWeapon;
				GameState.GetInstance.secondaryWeapon = GameState.GetInstance.primaryWeapon;
				GameState.GetInstance.primaryWeapon = temp;
			}

			EquipPrimarySecondary ();

		}

		RefreshScroller ();

        PreviewUpdated();
    }
    public void UpdateGUI()
    {
    }
	public void populateScrollView(int items)
	{
        // Item spacing shrinks as screens get wider. At 4:3, 232 - 173 = 59; at 16:9, 232 - 231 =
        // 1; at 2:1, 232 - 260 = -28, which is clamped to 0.
        int spacing = 232 - (int)((float)Screen.width / (float)Screen.height * 130f);

        if (spacing < 0)
        {
            spacing = 0;
        }

        contentRect.gameObject.GetComponent<HorizontalLayoutGroup>().spacing = spacing;
        // The list is cleared before building, but item objects already under ScrollContent are
        // not removed here.
        scrollItems.Clear();
        // Makes two extra passes after the guns: the first builds the grenade item and the second
        // the armor item.
        for (int i = 0; i < items + 2; i++)
        {
            Vector2 newAnchors = new Vector2(contentRect.anchorMax.x + itemWidth, contentRect.anchorMax.y);
            contentRect.anchorMax = newAnchors;

            GameObject sItem;

            // Gun items get their index, properties, ownership and equip highlight, plus two click
            // listeners: one previews the item and the other calls GUIManager's ButtonClick.
            if (i < items)
            {
                sItem = Instantiate(ScrollItem);
                
                bool purchased = false;
                // Ownership counts only when the stored flag is exactly 1.
                if (PlayerPrefs.GetInt("WeaponPurchased" + (GameState.AllGuns)weapons[i].usedGameIndex, 0) == 0)
                {
                    purchased = false;
                }
                else if (PlayerPrefs.GetInt("WeaponPurchased" + (GameState.AllGuns)weapons[i].usedGameIndex, 0) == 1)
                {
                    purchased = true;
                }

                WeaponScrollItem wItem = sItem.GetComponent<WeaponScrollItem>();
				wItem.AssignItemProperties(i, weapons[i], weapons[i].gunImage, weapons[i].gunName, weapons[i].price.ToString(), weapons[i].currency.ToLower(), purchased, weapons[i].usedGameIndex);

				if ( GameState.GetInstance.primaryWeapon.ToString() == wItem.key ) 
				{
					wItem.EnableSelection ("Primary");
				} 
				else if ( GameState.GetInstance.secondaryWeapon.ToString() == wItem.key ) 
				{
					wItem.EnableSelection ("Secondary");
				} 
				else 
				{
					wItem.DisableSelection ();
				}

                sItem.GetComponent<Button>().onClick.AddListener(delegate () { this.PreviewSelected(); });
                sItem.GetComponent<Button>().onClick.AddListener(GUIManager.Instance.ButtonClick);

                this.scrollItems.Add(wItem);
            }
            else if (i == items)
            {
                // The grenade and armor items use the GScrollItem prefab. Their current-level
                // properties are loaded here so that selectedGrenade and selectedArmor are set
                // before any preview reads them.
                sItem = Instantiate(GScrollItem);
                selectedGrenadeItem = sItem.GetComponent<GrenadeScrollItem>();
                sItem.GetComponent<Button>().onClick.AddListener(delegate () { this.PreviewSelectedGrenade(); });
                int level = PlayerPrefs.GetInt("GrenadeLevel", 1);
                selectedGrenade = WeaponProperties.GetInstance.GetGrenadeProperties(level);
                selectedGrenadeItem.AssignItemProperties(this.grenadeImage, "Grenade", selectedGrenade.price.ToString(), selectedGrenade.currency);
            }
            else
            {
                sItem = Instantiate(GScrollItem);
                selectedArmorItem = sItem.GetComponent<GrenadeScrollItem>();
                sItem.GetComponent<Button>().onClick.AddListener(delegate () { this.PreviewSelectedArmor(); });
                int level = PlayerPrefs.GetInt("ArmorLevel", 1);
                Debug.Log("ARMORLEVEL:" + level);
                selectedArmor = WeaponProperties.GetInstance.GetArmorProperties(level);
                selectedArmorItem.AssignItemProperties(this.armorImage, "Armor", selectedArmor.price.ToString(), selectedArmor.currency);
            }
            // Reparenting in Unity keeps the world transform, so the local scale is reset to 1
            // afterwards to keep each item at its prefab size.
            sItem.transform.parent = ScrollContent.transform;
            sItem.transform.localScale = new Vector3(1,1,1);
		}

        // These slots match shop_opened (0) and primary_confirmed (2), so in those states the
        // first or the second gun's image animates to show which item to tap. At least two guns
        // are needed.
        tutorialStateAnimators[0] = scrollItems[0].gunImage.GetComponent<Animator>();
        tutorialStateAnimators[2] = scrollItems[1].gunImage.GetComponent<Animator>();

        // The starting anchors are recorded after all items have widened the content, giving
        // ScrollToIndex a fixed base.
        initialAnchorsMax = contentRect.anchorMax;
        initialAnchorsMin = contentRect.anchorMin;
        contentRect.offsetMin = initialAnchorsMin;
        contentRect.offsetMax = initialAnchorsMax;
    }

    public void UpdateTutorialStateTo(TutorialState tState)
    {
        TutorialState previousState = this.tutorialState;
        this.tutorialState = tState;

        ///Enable relevant animators and disable all others
        for(int i = 0; i < tutorialStateAnimators.Length; i++)
        {
            if (tutorialStateAnimators[i] != null)
            {
                // Every animator is stopped, disabled and reset to unit scale so that no animation
                // from an earlier step leaves an item enlarged.
                tutorialStateAnimators[i].Stop();
                tutorialStateAnimators[i].enabled = false;
                tutorialStateAnimators[i].gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            }
        }
        // Only the entry at the new state's index is enabled again, and a null entry means that
        // state has no animation.
        if (tutorialStateAnimators[(int)tState] != null)
        {
            tutorialStateAnimators[(int)tState].enabled = true;
        }

        ///Show relevant arrows and hide all others
        foreach (Animator anim in tutorialStateArrows)
        {
            if (anim)
            {
                anim.gameObject.SetActive(false);
            }
        }
        // Likewise, only the arrow for the new state is shown.
        if (tutorialStateArrows[(int)tState] != null)
        {
            tutorialStateArrows[(int)tState].gameObject.SetActive(true);
        }

        ///Enable shop button in case we're done with the shop tutorial
        if (tState == TutorialState.shop_closed)
        {
            // Reaching shop_closed saves the tutorial as finished, notifies the Tutorial component
            // and re-enables the store button. Every other state keeps the button disabled.
            PlayerPrefs.SetInt("ShopTutorial", 1);
            PlayerPrefs.Save();
            this.GetComponent<Tutorial>().isShopTutorialDone();
            storeButton.interactable = true;
        }
        else
        {
            storeButton.interactable = false;
        }


        // Each step before shop_closed is reported with a one-based number: shop_opened is step 1
        // and secondary_confirmed is step 5.
        if ((int)tState < (int)TutorialState.shop_closed)
        {
            int step = (int)tState + 1;
            string stepName = tState.ToString();
            AnalyticsManager.GetInstance.FunnelTutorialWithStep(step, stepName);
        }

        ///When going from secondary_confirmed to shop_closed, run the tutorial.
        if (previousState == TutorialState.secondary_confirmed && tState == TutorialState.shop_closed)
        {
            // RunTutorial starts only on the transition from secondary_confirmed to shop_closed,
            // so repeated calls with shop_closed do not start it again.
            this.GetComponent<Tutorial>().RunTutorial();
        }
    }

	private void RefreshScroller()
	{
		// Re-reads ownership, equip flags and stats for every gun, then reloads grenade and armor
		// properties from their stored levels so that prices reflect upgrades.
		for (int i = 0; i < scrollItems.Count + 2; i++)
        {
            if ( i < scrollItems.Count ) {
                WeaponScrollItem wItem = scrollItems [i];

				bool purchased = false;
				if (PlayerPrefs.GetInt("WeaponPurchased" + (GameState.AllGuns)wItem.weapon.usedGameIndex, 0) == 0)
				{
					purchased = false;
				}
				else if (PlayerPrefs.GetInt("WeaponPurchased" + (GameState.AllGuns)wItem.weapon.usedGameIndex, 0) == 1)
				{
					purchased = true;
				}

				if ( GameState.GetInstance.primaryWeapon.ToString() == scrollItems [i].key )
                {
					scrollItems [i].EnableSelection ("Primary");
		        } 
                else if ( GameState.GetInstance.secondaryWeapon.ToString() == scrollItems [i].key )
                {
					scrollItems [i].EnableSelection ("Secondary");
		        } 
                else 
                {
					scrollItems [i].DisableSelection ();
		        }

				scrollItems[i].AssignPurchasedProperty(purchased);

				// The main stat bars are written for each gun in turn and so end on the last gun.
				// Callers follow with a preview call that writes them again.
				scrollItems[i].CalculateStats();
				damageSlider.fillAmount = GetAdjustedDamage(scrollItems[i].damage) / this.maxDamage;
				rangeSlider.fillAmount  = GetAdjustedRange(scrollItems[i].range) / this.maxRange;
				accuracySlider.fillAmount = scrollItems[i].accuracy / 100; 
            } else if (i == scrollItems.Count ){
                // The grenade and armor items are rebuilt from their current levels, which also
                // updates selectedGrenade and selectedArmor.
                int level = PlayerPrefs.GetInt("GrenadeLevel", 1);
                selectedGrenade = WeaponProperties.GetInstance.GetGrenadeProperties(level);
                selectedGrenadeItem.AssignItemProperties(this.grenadeImage, "Grenade", selectedGrenade.price.ToString(), selectedGrenade.currency);
            } else {
                int level = PlayerPrefs.GetInt("ArmorLevel", 1);
                Debug.Log("ARMORLEVEL:" + level);
                selectedArmor = WeaponProperties.GetInstance.GetArmorProperties(level);
                selectedArmorItem.AssignItemProperties(this.armorImage, "Armor", selectedArmor.price.ToString(), selectedArmor.currency);
            }
		}
	}

	/// <summary>
	/// An in-place exchange sort into ascending order. With orders [3, 1, 2], the pass for i = 0
	/// swaps to [1, 3, 2], and the pass for i = 1 swaps to [1, 2, 3].
	/// </summary>
	private void SortWeaponsArray () {
		for (int i = 0; i < weapons.Length - 1; i++) {
			WeaponProperties.Weapons tempI = weapons [i];
			for (int j = i + 1; j < weapons.Length; j++) {
				WeaponProperties.Weapons tempJ = weapons [j];
				// tempI is replaced by each swap, so later j steps compare against the smallest
				// order found so far.
				if (tempJ.order < tempI.order) {
					WeaponProperties.Weapons temp = tempI;
					tempI = tempJ;
					tempJ = temp;
					weapons [i] = tempI;
					weapons [j] = tempJ;
				}
			}
		}
	}
		

	/// <summary>
	/// Used in the first tutorial step: the regular preview widgets are hidden and the
	/// tutorial-only ones are shown.
	/// </summary>
	public void DisableFirstPreviewObjects()
	{
		foreach (GameObject obj in firstPreviewObjects) 
		{
			obj.SetActive (false);
		}

		foreach (GameObject obj in firstPreviewObjectsToShow)
		{
			obj.SetActive (true);
		}
	}

	/// <summary>
	/// The reverse of DisableFirstPreviewObjects, used outside the first tutorial step and once the
	/// first gun is picked.
	/// </summary>
	public void EnableFirstPreviewObjects()
	{
		foreach (GameObject obj in firstPreviewObjects) 
		{
			obj.SetActive (true);
		}

		foreach (GameObject obj in firstPreviewObjectsToShow)
		{
			obj.SetActive (false);
		}
	}

	/// <summary>
	/// Damage up to 100 passes through unchanged; anything above is compressed to a tenth. For
	/// example, 140 becomes 104, so very strong guns still fit the 120 scale.
	/// </summary>
	public float GetAdjustedDamage(float damage)
    {
		if (damage > maxDamageBase) {
			damage = maxDamageBase + (damage - maxDamageBase) / 10;
		}
		return damage;
	}

    /// <summary>
    /// Range up to 50 passes through unchanged; anything above is compressed to a tenth. For
    /// example, 90 becomes 54, against a full scale of 65.
    /// </summary>
    public float GetAdjustedRange(float range)
    {
		if (range > maxRangeBase) {
			range = maxRangeBase + (range - maxRangeBase) / 10;
		}
		return range;
	}

}
