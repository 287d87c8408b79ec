/*
 * Drives a weapon shop screen: it builds one scroll-list button per ScrollItem prefab, shows the
 * clicked item's stats in a preview panel, and handles buying weapons, grenades, armor and armor
 * upgrades with medals. Ownership, equipped slots, medal totals, grenade and armor counts and the
 * armor level are kept in PlayerPrefs, and medal changes are written there first and then copied
 * back into GameStatisticsManager. Start must build the list before ResetMenu, because ResetMenu
 * previews the list's first child. Click sets selectedWeapon, which the purchase, upgrade and
 * equip handlers then read, and tutorial steps are reported to the Tutorial component on the same
 * object as the player moves through the shop.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ClickCheck : MonoBehaviour
{
    /// <summary>
    /// Per-weapon stats handed to each list item in populateScrollView; GunPreview later shows an
    /// item's Accuracy, Damage and Range as Image fill amounts, which run from 0 to 1.
    /// </summary>
    [System.Serializable]
    public struct WeaponStats
    {
        public float accuracy;
        public float damage;
        public float range;

    }
    /// <summary>
    /// Shop entry edited in the Inspector: the display sprite, price and stats for one gun type.
    /// </summary>
    [System.Serializable]
    public struct WeaponStructure
    {
        public string name;
        public Sprite WeaponImage;
        public int price;
        public WeaponStats stats;
    }

    /// <summary>
    /// Indexed by the integer value of GunInterface.GunType. populateScrollView pairs entry i with
    /// ScrollItem[i] and gun type i, and SelectPrimary and SelectSecondary read sprites by
    /// (int)thisGun, so the order must match the enum and the array must be at least as long as
    /// ScrollItem.
    /// </summary>
    public WeaponStructure[] WeaponList;

    /// <summary>
    /// Which equip slot was chosen last; UpdateGUI shows the matching highlight.
    /// </summary>
    public enum clickState { none, casePrimary, caseSecondary };
    public clickState state = clickState.none;

    public Text clickText;
    public Image primarySelect;
    public Image secondarySelect;
    public GameObject ScrollContent;
    public GameObject[] ScrollItem;
    public RectTransform contentRect;
    /// <summary>
    /// Added to contentRect.anchorMax.x once per list item, so the content width grows with the
    /// item count.
    /// </summary>
    public float itemWidth = 0.1f;
    public Text previewText;
    public Image previewImage;
    public Text price;
    public Text medalLabel;
    public Text grenadeLabel;
    public Text armorLabel;

    public Image range;
    public Image damage;
    public Image accuracy;
    public Image upgrade;
    public Image purchased;
    public Image notPurchased;
    public Image previewPurchase;
    public GameObject legendaryLock;
    public Button armorUpgradeButton;
    public Text armorUpgradePrice;
    public Image armorMedalIcon;
    /// <summary>
    /// Medal costs of the first and second armor upgrade, indexed by the current ArmorUpgrade
    /// level, 0 or 1.
    /// </summary>
    public int[] ArmorUpgradePrices;
    public Sprite greenSprite;
    
    /// <summary>
    /// Shop item last clicked, or the first item after ResetMenu; Purchase, UpgradeArmor,
    /// SelectPrimary and SelectSecondary all act on it.
    /// </summary>
    public GameObject selectedWeapon;
    public GameObject StatsPanel;
    public GameObject StatsArmor;
    public GameObject confirmPurchase;
    public GameObject notEnoughMedals;
    public Image primaryImage;
    public Image secondaryImage;

    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
       
        // Must run before ResetMenu, which reads the first child of ScrollContent.
        populateScrollView(ScrollItem.Length);

        // Restores the slots saved by EquipPrimarySecondary; the default 0 is what
        // UpdatePrimSecGUI treats as an empty slot.
        GameState.GetInstance.primaryWeapon = (GameState.AllGuns)PlayerPrefs.GetInt("primaryWeaponGun", 0);
		GameState.GetInstance.secondaryWeapon = (GameState.AllGuns)PlayerPrefs.GetInt("secWeaponGun", 0);
		ResetMenu ();
        
    }

    public void ResetMenu()
    {
        // The preview restarts on the first item, so any legendary lock left from an earlier click
        // is cleared.
        legendaryLock.SetActive(false);

        UpdatePrimSecGUI();

        // After populateScrollView this is the first clone added, provided ScrollContent started
        // with no children.
        GunDescription selected = ScrollContent.transform.GetChild(0).GetComponent<GunDescription>();
        GunPreview(selected.Name, selected.GunImage, selected.Price, selected.Accuracy, selected.Damage, selected.Range, selected.Purchased, selected.Equipped);
        selectedWeapon = selected.gameObject;
        StatsPanel.SetActive(true);
        StatsArmor.SetActive(false);
        GetComponent<Tutorial>().PopulateTutorial(ScrollItem.Length);
        UpdateGUI();
    }

    public void UpdatePrimSecGUI()
    {
        if (PlayerPrefs.GetInt("primaryWeaponGun") == 0)   //Primary not equipped
        {
            primaryImage.enabled = false;
        }
        else
        {
            primaryImage.enabled = true;
        }

        if (PlayerPrefs.GetInt("secWeaponGun") == 0)   //Secondary not equipped
        {
            secondaryImage.enabled = false;
        }
        else
        {
            secondaryImage.enabled = true;
        }

        // Sprites are assigned even to a hidden slot, so enabling that slot later shows the right
        // image.
        primaryImage.sprite = WeaponList[GameState.GetInstance.GetIndex(GameState.GetInstance.primaryWeapon)].WeaponImage;
        secondaryImage.sprite = WeaponList[GameState.GetInstance.GetIndex(GameState.GetInstance.secondaryWeapon)].WeaponImage;
    }

    public void Click()
    {
        GUIManager.Instance.ButtonClick();
        print("Click");
        // populateScrollView adds this listener to each list button, so the selected object is the
        // button just pressed.
        GunDescription clicked = EventSystem.current.currentSelectedGameObject.GetComponent<GunDescription>();
        GunPreview(clicked.Name, clicked.GunImage, clicked.Price, clicked.Accuracy, clicked.Damage, clicked.Range, clicked.Purchased , clicked.Equipped);
        print("create preview: " + clicked.Name);

        selectedWeapon = clicked.gameObject;

        StatsPanel.SetActive(true);
        StatsArmor.SetActive(false);

        // These two guns stay locked until MissionsCompleted reaches totalMissionsHeroic. This
        // check must come after GunPreview, which re-shows the purchase button for unowned guns;
        // the lock has to hide it again.
        if (selectedWeapon.GetComponent<GunInterface>().thisGun == GunInterface.GunType.FNP90 
            || selectedWeapon.GetComponent<GunInterface>().thisGun == GunInterface.GunType.DSR50Sniper)
        {
            if (PlayerPrefs.GetInt("MissionsCompleted", 0) < GameState.GetInstance.totalMissionsHeroic)
            {
                legendaryLock.SetActive(true);
                previewPurchase.gameObject.SetActive(false);
            }
        }
        else
        {
            legendaryLock.SetActive(false);
        }

        if (selectedWeapon.GetComponent<GunInterface>().thisGun == GunInterface.GunType.Grenade)
        {
            
        }

        // Armor has no weapon stats, so the armor panel with its upgrade level replaces the stats
        // panel.
        if (selectedWeapon.GetComponent<GunInterface>().thisGun == GunInterface.GunType.Armor)
        {
            StatsPanel.SetActive(false);
            StatsArmor.SetActive(true);
            UpdateArmorUpgradeGUI();
        }
        //Tutorial
        if (PlayerPrefs.GetInt("ShopTutorial") == 0)    //Tutorial not done
        {
            // Tutorial step 1 is pressing the M1911 and step 4 is pressing the MP_5; steps 2 and 5
            // come from Purchase.
            if(selectedWeapon.GetComponent<GunInterface>().thisGun == GunInterface.GunType.M1911)
            {
                GetComponent<Tutorial>().ClickedInShop(1);
            }

            if (selectedWeapon.GetComponent<GunInterface>().thisGun == GunInterface.GunType.MP_5)
            {
                GetComponent<Tutorial>().ClickedInShop(4);
            }
        }
        //Tutorial Dialogue
    
        if (!GameState.GetInstance.isInTutorial)
        {
            GetComponent<Tutorial>().WeaponPurchased(false);
        }
    }

    public void GunPreview(string _Name, Sprite _GunImage, int _Price, float _Accuracy, float _Damage, float _Range,
        bool _Purchased, int _Equipped)
    {
        previewText.text = _Name;
        previewImage.sprite = _GunImage;            
        // Stats fill the bars directly, so a value of 0.5 shows a half-full bar.
        accuracy.fillAmount = _Accuracy;
        damage.fillAmount = _Damage;
        range.fillAmount = _Range;           
        previewPurchase.gameObject.SetActive(!_Purchased);
    }

    /// <summary>
    /// activate takes effect only when the medal total covers the selected price; otherwise the
    /// not-enough-medals popup opens, whatever activate is.
    /// </summary>
    public void ConfirmPurchasePopup(bool activate)
    {
        GUIManager.Instance.ButtonClick();
        if (GameStatisticsManager.Instance.totalMedals >= selectedWeapon.GetComponent<GunDescription>().Price)
        {
            confirmPurchase.SetActive(activate);
        }
        else
        {
            notEnoughMedals.gameObject.SetActive(true);
        }
    }

    public void VanishConfirmPurchase()
    {
        GUIManager.Instance.ButtonClick();
        confirmPurchase.SetActive(false);
    }

    public void Purchase()
    {
        GUIManager.Instance.ButtonClick();
        // Checked here as well, so calling Purchase without going through the popup still cannot
        // spend past the total.
        if (GameStatisticsManager.Instance.totalMedals >= selectedWeapon.GetComponent<GunDescription>().Price)
        {
            // The new total goes to PlayerPrefs first and is read back into GameStatisticsManager
            // so both hold the same value; for example, 500 medals and a price of 300 leave 200.
            PlayerPrefs.SetInt("StatstotalMedals", GameStatisticsManager.Instance.totalMedals - selectedWeapon.GetComponent<GunDescription>().Price);
            GameStatisticsManager.Instance.totalMedals = PlayerPrefs.GetInt("StatstotalMedals");
            VanishConfirmPurchase();

            // Grenades and armor are counted items with no ownership flag, so they can be bought
            // again. Every other gun gets its one-time weapon flag instead.
            if (selectedWeapon.GetComponent<GunInterface>().thisGun == GunInterface.GunType.Grenade)
            {
                PlayerPrefs.SetInt("Grenades", (PlayerPrefs.GetInt("Grenades") + 1));
            }
            else if (selectedWeapon.GetComponent<GunInterface>().thisGun == GunInterface.GunType.Armor)
            {
                StatsPanel.SetActive(false);
                StatsArmor.SetActive(true);
                PlayerPrefs.SetInt("HasArmor", (PlayerPrefs.GetInt("HasArmor") + 1));

                UpdateArmorUpgradeGUI();
            }
            else
            {
                if (!GameState.GetInstance.isInTutorial)
                {
                    GetComponent<Tutorial>().WeaponPurchased(true);
                }

                // The key is "weapon" plus the gun type's integer, the same key populateScrollView
                // reads to mark the item owned on the next build.
                PlayerPrefs.SetInt("weapon" + (int)selectedWeapon.GetComponent<GunInterface>().thisGun, 1);               
                selectedWeapon.GetComponent<GunInterface>().onGunPurchase(true);
                previewPurchase.gameObject.SetActive(false);
            }
            //Tutorial
            if (PlayerPrefs.GetInt("ShopTutorial") == 0)    //Tutorial not done
            {
                if (selectedWeapon.GetComponent<GunInterface>().thisGun == GunInterface.GunType.M1911)
                {
                    GetComponent<Tutorial>().ClickedInShop(2);
                }
                else if (selectedWeapon.GetComponent<GunInterface>().thisGun == GunInterface.GunType.MP_5)
                {
                    GetComponent<Tutorial>().ClickedInShop(5);
                }
            }
        }
    }

    public void UpgradeArmor()
    {
        GUIManager.Instance.ButtonClick();
        // Does nothing unless the selected item is armor.
        if (selectedWeapon.GetComponent<GunInterface>().thisGun == GunInterface.GunType.Armor)
        {
            StatsPanel.SetActive(false);
            StatsArmor.SetActive(true);

            // ArmorUpgrade runs from 0 to 2; at 2 no medals are spent and only the GUI refresh
            // below runs.
            if (PlayerPrefs.GetInt("ArmorUpgrade") < 2)
            {
                if (PlayerPrefs.GetInt("ArmorUpgrade") == 0)
                {
                    if (GameStatisticsManager.Instance.totalMedals >= ArmorUpgradePrices[0])
                    {
                        PlayerPrefs.SetInt("StatstotalMedals", GameStatisticsManager.Instance.totalMedals - ArmorUpgradePrices[0]);
                        GameStatisticsManager.Instance.totalMedals = PlayerPrefs.GetInt("StatstotalMedals");

                        PlayerPrefs.SetInt("ArmorUpgrade", (PlayerPrefs.GetInt("ArmorUpgrade") + 1));
                    }
                    else
                    {
                        notEnoughMedals.gameObject.SetActive(true);
                    }
                }
                else if (PlayerPrefs.GetInt("ArmorUpgrade") == 1)
                {
                    if (GameStatisticsManager.Instance.totalMedals >= ArmorUpgradePrices[1])
                    {
                        // Works like the level 0 branch with the second price: at level 1 with 800
                        // medals and ArmorUpgradePrices[1] = 500, the total drops to 300 and the
                        // level becomes 2.
                        PlayerPrefs.SetInt("StatstotalMedals", GameStatisticsManager.Instance.totalMedals - ArmorUpgradePrices[1]);
                        GameStatisticsManager.Instance.totalMedals = PlayerPrefs.GetInt("StatstotalMedals");

                        PlayerPrefs.SetInt("ArmorUpgrade", (PlayerPrefs.GetInt("ArmorUpgrade") + 1));
                    }
                    else
                    {
                        notEnoughMedals.gameObject.SetActive(true);
                    }
                }
            }

            // Runs on both success and failure so the label and bar match the stored level.
            UpdateArmorUpgradeGUI();
        }
    }

    public void UpdateArmorUpgradeGUI()
    {
        // The fill shows progress in three steps: level 0 gives 0.33, level 1 gives 0.67 and level
        // 2 a full bar. Any other stored value leaves the panel unchanged.
        if (PlayerPrefs.GetInt("ArmorUpgrade") == 0)
        {
            armorUpgradePrice.text = "Upgrade " + ArmorUpgradePrices[0];
            upgrade.fillAmount = 0.33f;
        }
        else if (PlayerPrefs.GetInt("ArmorUpgrade") == 1)
        {
            armorUpgradePrice.text = "Upgrade " + ArmorUpgradePrices[1];
            upgrade.fillAmount = 0.67f;
        }
        else if (PlayerPrefs.GetInt("ArmorUpgrade") == 2)
        {
            armorUpgradePrice.text = "Upgraded";
            // At the last level the button turns green, loses its medal icon and has its Button
            // component disabled, so further clicks do nothing.
            armorUpgradeButton.GetComponent<Image>().sprite = greenSprite;
            armorMedalIcon.gameObject.SetActive(false);
            armorUpgradeButton.enabled = false;
            upgrade.fillAmount = 1;
        }
    }

    public void vanishNotEnough()
    {
        notEnoughMedals.SetActive(false);
    }

    public void EquipPrimarySecondary()
    {
        GUIManager.Instance.ButtonClick();
        // Slots are stored as GunType integers under the keys that Start reads back.
        PlayerPrefs.SetInt("primaryWeaponGun", (int)GameState.GetInstance.primaryWeapon);
        PlayerPrefs.SetInt("secWeaponGun", (int)GameState.GetInstance.secondaryWeapon);
    }

    /// <summary>
    /// If only the primary slot is filled, copies the primary gun into the secondary slot and
    /// reports tutorial step 6. SelectPrimary calls this first, so the gun being replaced moves
    /// into the secondary slot.
    /// </summary>
    public void JHOOT()
    {
        GunInterface gunScript = selectedWeapon.GetComponent<GunInterface>();

        if (!secondaryImage.enabled && primaryImage.enabled)
        {
            secondaryImage.sprite = primaryImage.sprite;
            GameState.GetInstance.secondaryWeapon = GameState.GetInstance.primaryWeapon;
            secondaryImage.enabled = true;
            GetComponent<Tutorial>().ClickedInShop(6);
        }
    }

    public void SelectPrimary()
    {
        GunInterface gunScript = selectedWeapon.GetComponent<GunInterface>();

        // Unowned guns are not equipped, but the tutorial check, state change and tutorial call
        // below still run.
        if (gunScript.DescComponent.Purchased)
        {
            JHOOT();
            primaryImage.enabled = true;
            // If the chosen gun is already the secondary, the two slots swap instead of holding
            // the same gun twice; for example, with primary A and secondary B, choosing B gives
            // primary B and secondary A.
            if (GameState.GetInstance.secondaryWeapon != GameState.GetInstance.GetGun((int)gunScript.thisGun))
            {
                GameState.GetInstance.primaryWeapon = GameState.GetInstance.GetGun((int)gunScript.thisGun);
                print("Primary Weapon: " + GameState.GetInstance.primaryWeapon);
                primaryImage.sprite = WeaponList[(int)gunScript.thisGun].WeaponImage;
            }
            else
            {
                GameState.AllGuns tempGun = GameState.GetInstance.primaryWeapon;
                Sprite tempSprite = primaryImage.sprite;

                GameState.GetInstance.primaryWeapon = GameState.GetInstance.secondaryWeapon;
                primaryImage.sprite = secondaryImage.sprite;

                GameState.GetInstance.secondaryWeapon = tempGun;
                secondaryImage.sprite = tempSprite;
            }
            // Saves the new slot pair to PlayerPrefs.
            EquipPrimarySecondary();
        }
        // Tutorial step 3 applies only while the secondary slot is still empty after the equip
        // above.
        if (PlayerPrefs.GetInt("ShopTutorial") == 0 && !secondaryImage.enabled)
        {
            GetComponent<Tutorial>().ClickedInShop(3);
        }
        state = clickState.casePrimary;
        if (!GameState.GetInstance.isInTutorial)
        {
            GetComponent<Tutorial>().WeaponPurchased(false);
        }
    }

    public void SelectSecondary()
    {
        GunInterface gunScript = selectedWeapon.GetComponent<GunInterface>();

        if (gunScript.DescComponent.Purchased)
        {
            secondaryImage.enabled = true;
            // Mirrors SelectPrimary: choosing the current primary swaps the two slots.
            if (GameState.GetInstance.primaryWeapon != GameState.GetInstance.GetGun((int)gunScript.thisGun))
            {
                GameState.GetInstance.secondaryWeapon = GameState.GetInstance.GetGun((int)gunScript.thisGun);
                print("Secondary Weapon: " + GameState.GetInstance.secondaryWeapon);
                secondaryImage.sprite = WeaponList[(int)gunScript.thisGun].WeaponImage;
            }
            else
            {
                GameState.AllGuns tempGun = GameState.GetInstance.secondaryWeapon;
                Sprite tempSprite = secondaryImage.sprite;

                GameState.GetInstance.secondaryWeapon = GameState.GetInstance.primaryWeapon;
                secondaryImage.sprite = primaryImage.sprite;

                GameState.GetInstance.primaryWeapon = tempGun;
                primaryImage.sprite = tempSprite;
            }
            EquipPrimarySecondary();
        }
        // While the tutorial is unfinished, any secondary choice reports step 6, owned or not.
        if (PlayerPrefs.GetInt("ShopTutorial") == 0)
        {
            GetComponent<Tutorial>().ClickedInShop(6);
        }
        state = clickState.caseSecondary;
        if (!GameState.GetInstance.isInTutorial)
        {
            GetComponent<Tutorial>().WeaponPurchased(false);
        }
    }

    public void UpdateGUI()
    {
        switch (state)
        {
            case clickState.none:
                primarySelect.gameObject.SetActive(false);
                secondarySelect.gameObject.SetActive(false);
                break;

            case clickState.casePrimary:
                primarySelect.gameObject.SetActive(true);
                secondarySelect.gameObject.SetActive(false);
                break;

            case clickState.caseSecondary:
                secondarySelect.gameObject.SetActive(true);
                primarySelect.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Instantiates ScrollItem[0] up to ScrollItem[items-1], so items must not exceed the length of
    /// ScrollItem or WeaponList.
    /// </summary>
    public void populateScrollView(int items)
    {
        for (int i = 0; i < items; i++)
        {
            // Widens the content by itemWidth per item; with the default 0.1 and 10 items,
            // anchorMax.x grows by 1.0.
            Vector2 newAnchorMax = new Vector2(contentRect.anchorMax.x + itemWidth, contentRect.anchorMax.y);
            contentRect.anchorMax = newAnchorMax;
            GameObject itemClone = Instantiate(ScrollItem[i]);
            itemClone.GetComponent<GunInterface>().gunImage = WeaponList[i].WeaponImage;
            // The gun type is the loop index, which ties the order of ScrollItem, WeaponList and
            // GunType together.
            itemClone.GetComponent<GunInterface>().thisGun = (GunInterface.GunType)i;
            // Every item calls Click, which finds the item through the EventSystem selection.
            itemClone.GetComponent<Button>().onClick.AddListener(Click);

            // Both branches load the same stats and differ only in the owned flag passed to
            // onGunPurchase. "weapon"+i equal to 1 means owned; any other value, including an
            // unset key read as 0, means not owned.
            if (PlayerPrefs.GetInt("weapon" + i) != 1)      //if not purchased
            {
                itemClone.GetComponent<GunInterface>().populateGunDesctription(WeaponList[i].price, WeaponList[i].stats.accuracy, WeaponList[i].stats.damage, WeaponList[i].stats.range);
                itemClone.GetComponent<GunInterface>().onGunPurchase(false);
            }
            else if (PlayerPrefs.GetInt("weapon" + i) == 1) //  if purchased
            {
                itemClone.GetComponent<GunInterface>().populateGunDesctription(WeaponList[i].price, WeaponList[i].stats.accuracy, WeaponList[i].stats.damage, WeaponList[i].stats.range);
                itemClone.GetComponent<GunInterface>().onGunPurchase(true);
            }
            // Items are parented in creation order, so child 0 is the first gun type.
            itemClone.transform.parent = ScrollContent.transform;
        }
    }

    void Update()
    {
        // Refreshed every frame, so counts changed by Purchase, UpgradeArmor or other code show at
        // once.
        medalLabel.text = GameStatisticsManager.Instance.totalMedals.ToString();
        grenadeLabel.text = PlayerPrefs.GetInt("Grenades").ToString();
        armorLabel.text = PlayerPrefs.GetInt("HasArmor").ToString();
    }

    public void ForceBuySelectedWeapon()    //for debug only !!
    {
		// Grenades, armor and owned guns are ignored. Otherwise the gun is marked owned as in
		// Purchase, but the medal total is set to 0 instead of being reduced by the price.
		if (selectedWeapon.GetComponent<GunInterface>().thisGun == GunInterface.GunType.Grenade || selectedWeapon.GetComponent<GunInterface>().thisGun == GunInterface.GunType.Armor
                    || selectedWeapon.GetComponent<GunDescription>().Purchased)
        {
            return;
        }
        else
        {
            GUIManager.Instance.ButtonClick();

            // Save writes the zero total to disk immediately, which the other handlers do not do.
            PlayerPrefs.SetInt("StatstotalMedals", 0);
            PlayerPrefs.Save();
            GameStatisticsManager.Instance.totalMedals = PlayerPrefs.GetInt("StatstotalMedals");

            if (!GameState.GetInstance.isInTutorial)
            {
                GetComponent<Tutorial>().WeaponPurchased(true);
            }

            PlayerPrefs.SetInt("weapon" + (int)selectedWeapon.GetComponent<GunInterface>().thisGun, 1);
            selectedWeapon.GetComponent<GunInterface>().onGunPurchase(true);
            previewPurchase.gameObject.SetActive(false);
            //Tutorial
            if (PlayerPrefs.GetInt("ShopTutorial") == 0)    //Tutorial not done
            {
                if (selectedWeapon.GetComponent<GunInterface>().thisGun == GunInterface.GunType.M1911)
                {
                    GetComponent<Tutorial>().ClickedInShop(2);
                }
                else if (selectedWeapon.GetComponent<GunInterface>().thisGun == GunInterface.GunType.MP_5)
                {
                    GetComponent<Tutorial>().ClickedInShop(5);
                }
            }
        }
    }
}
