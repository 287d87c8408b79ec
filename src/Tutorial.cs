/*
 * Runs the first-run tutorial by dimming and locking menu and shop items so that only one item can
 * be used. Progress is stored in the PlayerPrefs keys ShopTutorial, TrainingDone and
 * TutorialComplete, and Start reads them once to choose a stage. A fresh start clears weapon
 * purchases and opens only the shop item. A finished shop loads the tutorial mission right away,
 * finished training leaves only the first menu item, and full completion unlocks everything. Shop
 * steps come from outside: PopulateTutorial gathers the weapon entries, then ClickedInShop or
 * stateSecondary move the shop stage forward.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Tutorial : MonoBehaviour {


	/// <summary>
	/// ClickedInShop casts an int straight to this enum, so member order is the index, from 0 for
	/// SelectWeapon1 to 7 for Complete.
	/// </summary>
	public enum ShopTutorialState
	{
		SelectWeapon1,
		PurchaseWeapon1,
		SelectAsPrimary,
		SelectWeapon2,
		PurchaseWeapon2,
		SelectAsSecondary,
		Done,
		Complete
		
	};
	/// <summary>
	/// In MenuTutorialProgress, every stage except AllDone leaves one fixed MainMenuItems entry
	/// usable; AllDone frees them all.
	/// </summary>
	public enum TutorialState
	{
		ShopTutorial,
		ShopDone,
		TrainingTutorial,
		TrainingDone,
		AllDone
		
	};
    

    /// <summary>
    /// PopulateTutorial fills this by index and never resizes it, so it must already be at least as
    /// long as the count passed there.
    /// </summary>
    public CanvasGroup[] AllWeapons;
    /// <summary>
    /// The stages use indexes 0, 1 and 4 directly, so this needs at least five entries.
    /// </summary>
    public CanvasGroup[] MainMenuItems;
    public CanvasGroup preview;
    public CanvasGroup primary;
    public CanvasGroup secondary;
    public CanvasGroup back;
    public CanvasGroup store;
    public CanvasGroup PurchaseButton;   
    public CanvasGroup stats;
    public CanvasGroup sidePanel;
 

    public GameObject fadeOverlay;
    public GameObject menuFadeOverlay;
    public GameObject ScrollView;
    public GameObject content;   
    public TutorialState CurrentState = TutorialState.ShopTutorial;
    public ShopTutorialState ShopState = ShopTutorialState.SelectWeapon1;
    /// <summary>
    /// Alpha for locked items; usable items get 1.
    /// </summary>
    public  float fade = 0.3f;
    /// <summary>
    /// Progress flags where 0 means not done. Start reloads them, and later code reads only
    /// ShopTutorialDone.
    /// </summary>
    public int ShopTutorialDone=0;
    public int TrainingTutorialDone=0;
    public int completeTutorialDone=0;


    void Start()
	{
        ShopTutorialDone = PlayerPrefs.GetInt("ShopTutorial", 0);
        TrainingTutorialDone = PlayerPrefs.GetInt("TrainingDone", 0);
        completeTutorialDone=PlayerPrefs.GetInt("TutorialComplete", 0);
        if (completeTutorialDone == 0)
        {
            GameState.GetInstance.isInTutorial = true;
            if (TrainingTutorialDone == 0)
            {
                if (ShopTutorialDone == 0)
                {
                    // Clears the flags of the first 19 guns. Each key is the prefix plus the
                    // AllGuns member name; a number with no named member would add its digits
                    // instead.
                    for (int i=0; i<19; i++)
                    {
                        PlayerPrefs.SetInt("WeaponPurchased" + ((GameState.AllGuns)i), 0);
                    }
                    GetComponent<ShopManagerNew>().UpdateTutorialStateTo(ShopManagerNew.TutorialState.not_started);
                    // Also clears both weapon slots and the primary and secondary choices, so the
                    // shop stage starts empty.
                    PlayerPrefs.SetInt("weapon0", 0);
                    PlayerPrefs.SetInt("weapon1", 0);
                    PlayerPrefs.SetInt("primaryWeaponGun", 0);
                    PlayerPrefs.SetInt("secWeaponGun", 0);
                    // Leaves only MainMenuItems[1] usable.
                    MenuTutorialProgress(TutorialState.ShopTutorial);
                }
                else
                {
                    // Shop done but training not: only item 4 stays usable, then the tutorial
                    // mission scene loads at once.
                    GetComponent<ShopManagerNew>().UpdateTutorialStateTo(ShopManagerNew.TutorialState.shop_closed);
                    isShopTutorialDone();                   
                    RunTutorial();
                }
            }
            else
            {
                // Training done: ShopDone, then TrainingDone, leave only item 0 usable.
                GetComponent<ShopManagerNew>().UpdateTutorialStateTo(ShopManagerNew.TutorialState.shop_closed);
                print("This");
                isShopTutorialDone();
                isTrainingDone();
            }
        }
        else
        {
            // Applies every stage in order so that the last one, AllDone, wins and every item ends
            // up usable.
            isShopTutorialDone();
            MenuTutorialProgress(TutorialState.ShopDone);
            isTrainingDone();
            isCompleteTutorialDone();
            GameState.GetInstance.isInTutorial = false;

        }
    }	
	public void WeaponPurchased(bool Animate)
	{	
    }
    public void isCompleteTutorialDone()
    {
        MenuTutorialProgress(TutorialState.AllDone);
    }
    public void isTrainingDone()
    {
        MenuTutorialProgress(TutorialState.TrainingDone);
           
    }

	public void MenuTutorialProgress(TutorialState state)
	{
		switch (state)
		{
		case TutorialState.ShopTutorial:
			foreach (CanvasGroup c in MainMenuItems)
			{
				// This is a reference comparison, so only that exact entry stays at alpha 1 with
				// its optional Animator's Animate set true; the rest drop to fade and lock.
				if(c != MainMenuItems[1])
				{
                        if(c.GetComponent<Animator>())
                        c.GetComponent<Animator>().SetBool("Animate", false);
					c.interactable = false;
					c.alpha = fade;
				}
				else
                    {
                        if (c.GetComponent<Animator>())
                            c.GetComponent<Animator>().SetBool("Animate", true);
                        c.interactable=true;
					c.alpha = 1;
				}
			}
			break;
		case TutorialState.ShopDone:
			foreach (CanvasGroup c in MainMenuItems)
			{
				// ShopDone and TrainingTutorial both keep index 4.
				if(c != MainMenuItems[4] )
				{
                        if (c.GetComponent<Animator>())
                            c.GetComponent<Animator>().SetBool("Animate", false);
                        c.interactable = false;
					c.alpha = fade;
				}
				else
                    {
                        if (c.GetComponent<Animator>())
                            c.GetComponent<Animator>().SetBool("Animate", true);
                        c.interactable = true;
					c.alpha = 1;
				}
			}
			break;
		case TutorialState.TrainingTutorial:
			foreach (CanvasGroup c in MainMenuItems)
			{
				if(c != MainMenuItems[4])
				{
                        if (c.GetComponent<Animator>())
                            c.GetComponent<Animator>().SetBool("Animate", false);
                        c.interactable = false;
					c.alpha = fade;
				}
				else
                    {
                        if (c.GetComponent<Animator>())
                            c.GetComponent<Animator>().SetBool("Animate", true);
                        c.interactable = true;
					c.alpha = 1;
				}
			}
			break;
		case TutorialState.TrainingDone:
			foreach (CanvasGroup c in MainMenuItems)
			{
				// After training, only index 0 stays usable.
				if(c != MainMenuItems[0])
				{
                        if (c.GetComponent<Animator>())
                            c.GetComponent<Animator>().SetBool("Animate", false);
                        c.interactable = false;
					c.alpha = fade;
				}
				else
                    {
                        if (c.GetComponent<Animator>())
                            c.GetComponent<Animator>().SetBool("Animate", true);
                        c.interactable = true;
					c.alpha = 1;
				}
			}
			break;
		case TutorialState.AllDone:
           
            // Clears the global tutorial flag, stops every highlight animation and restores all
            // items.
            GameState.GetInstance.isInTutorial = false;
            foreach (CanvasGroup c in MainMenuItems)
            {
                if(c.GetComponent<Animator>())
                c.GetComponent<Animator>().SetBool("Animate", false);
                    
					c.alpha = 1;
					c.interactable = true;
				
			}
			break;
		}
	}
	
	/// <summary>
	/// Uses the first count children of ClickCheck's ScrollContent as shop entries. If the shop
	/// stage is still open, it then locks every entry but the first. The count must not exceed
	/// either the child count or the AllWeapons length.
	/// </summary>
	public void PopulateTutorial(int count)
    {
        print("populate");
        for (int r = 0; r < count; r++)
        {
            print("populatejere");
            AllWeapons[r] =  GetComponent<ClickCheck>().ScrollContent.transform.GetChild(r).GetComponent<CanvasGroup>();
        }
       
        if (ShopTutorialDone == 0)
        {
            ShopTutorialProgress(ShopTutorialState.SelectWeapon1);
        }
    }

    /// <summary>
    /// Ends the shop steps by dimming and locking every weapon entry.
    /// </summary>
    public void stateSecondary()
    {
        ShopTutorialProgress(ShopTutorialState.Done);
    }
	public void ShopTutorialProgress(ShopTutorialState state)
	{
        
		switch (state)
		{
		case ShopTutorialState.SelectWeapon1:
                foreach (CanvasGroup c in AllWeapons)
                {
                    // Example: with three entries, only AllWeapons[0] keeps alpha 1 and clicks;
                    // the other two drop to 0.3 and lock.
                    if (c != AllWeapons[0])
                    {
                        c.alpha = fade;
                        c.interactable = false;
                    }
                    else
                    {
                        c.alpha = 1;
                        c.interactable = true;
                    }
                }
                break;
		// The purchase and select stages change nothing, so the list keeps the look of the
		// previous stage.
		case ShopTutorialState.PurchaseWeapon1:
               
            
			break;
		case ShopTutorialState.SelectAsPrimary:
     
         
			break;
		case ShopTutorialState.SelectWeapon2:
                foreach (CanvasGroup c in AllWeapons)
                {
                    if (c != AllWeapons[1])
                    {
                        c.alpha = fade;
                        c.interactable = false;
                    }
                    else
                    {
                        c.alpha = 1;
                        c.interactable = true;
                    }
                }
                break;
		case ShopTutorialState.PurchaseWeapon2:
               
            
			break;
		case ShopTutorialState.SelectAsSecondary:
            
			break;
		case ShopTutorialState.Done:
                foreach (CanvasGroup c in AllWeapons)
                {
                    c.alpha = fade;
                    c.interactable = false;
                }
               
			break;
		// Restores every entry, as used once the shop stage is over.
		case ShopTutorialState.Complete:
                foreach (CanvasGroup c in AllWeapons)
                {
                    c.alpha = 1;
                    c.interactable = true;
                }
            break;
		}
	}

	/// <summary>
	/// Example: Index 3 casts to SelectWeapon2 and leaves only the second weapon usable. A value
	/// outside 0–7 matches no case, so nothing changes.
	/// </summary>
	public void ClickedInShop(int Index)
	{
        
		    ShopTutorialProgress((ShopTutorialState)Index);
	}


    /// <summary>
    /// Restores the shop list and switches the menu to its after-shop state, where only item 4 is
    /// usable.
    /// </summary>
    public void isShopTutorialDone()
    {
        ShopTutorialProgress(ShopTutorialState.Complete);
        MenuTutorialProgress(TutorialState.ShopDone);
    }
    /// <summary>
    /// Sets the current mission to the tutorial, raises the tutorial flag, then loads MissionIntro.
    /// </summary>
    public void RunTutorial()
    {
        GUIManager.Instance.ButtonClick();
        GameState.GetInstance.currentMission = GameState.AllMissions.k_TimeBased;
        GameState.GetInstance.isInTutorial = true;
        SceneManager.LoadScene("MissionIntro");
    }
    // Update is called once per frame
    void Update () {
	
	}
}
