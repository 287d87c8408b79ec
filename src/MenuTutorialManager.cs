/*
 * Drives the menu tutorial by reordering UI transforms. Start reads three PlayerPrefs flags and
 * picks a stage from 1 to 4. UpdateEventNumber then swaps the sibling order of the shop, tutorial
 * and select-map entries, and at stage 4 it also hides the fade. While the shop tutorial is
 * unfinished, Update polls PlayerPrefs for grenades and the first two weapons and fires shop steps
 * 2, 3 and 4 once each through UpdateShopEvent. Step 4 also advances the main stage and sets
 * shopDone. RunTutorial sets GameState up for the tutorial and loads the Tutorial scene.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuTutorialManager : MonoBehaviour
{
    /// <summary>
    /// Changed only by the P key and by shop step 4; Start passes its stage straight to
    /// UpdateEventNumber without storing it here.
    /// </summary>
    public int eventNumber = 1;
    public Transform shop, tutorial, selectMap;
    public Transform fade;

    public int ShopTut;
    public int trainTut;
    public int compTut;

    public int grenadesEquipped;
    /// <summary>
    /// One-shot guards: each shop step runs once, although Update sees the same PlayerPrefs values
    /// every frame.
    /// </summary>
    private bool grenadesBought = true, pistolBought = true, riflebought = true;

    public int shopEventNumber = 1;
    public Transform grenade, pistol, mp5;

    public Transform fade1, fade2;

    public Image primaryImage, secondaryImage;

    public Transform primaryTrans, secondaryTrans;

    public Transform nextTrans;

    public GameObject backButton;

    public bool shopDone;

    public ClickCheck ShopManager;

    private void Start()
    {
        ShopManager = GetComponent<ClickCheck>();
        GameState.GetInstance.isInTutorial = false;

        ShopTut = PlayerPrefs.GetInt("ShopTutorial");
        trainTut = PlayerPrefs.GetInt("TrainingDone");
        compTut = PlayerPrefs.GetInt("TutorialComplete");

        // The flags are checked in order, and the first one still at 0 decides the stage. For
        // example, shop done but training 0 gives stage 2. Stage 1 has no branch in
        // UpdateEventNumber, so only the next button is hidden.
        if (ShopTut == 0)
        {
            UpdateEventNumber(1);
            nextTrans.gameObject.SetActive(false);
        }
        else if (trainTut == 0)
        {
            UpdateEventNumber(2);
            primaryImage.enabled = true;
            secondaryImage.enabled = true;
        }
        else if (compTut == 0)
        {
            UpdateEventNumber(3);
            primaryImage.enabled = true;
            secondaryImage.enabled = true;
        }
        else
        {
            UpdateEventNumber(4);
            primaryImage.enabled = true;
            secondaryImage.enabled = true;
        }
    }

    public void ShopTutorialDone()
    {
        // Refreshing ShopTut from PlayerPrefs ends Update's shop polling once the stored flag is
        // nonzero.
        ShopTut = PlayerPrefs.GetInt("ShopTutorial");
        nextTrans.gameObject.SetActive(true);
    }

    public void TutorialCompleted()
    {
        compTut = PlayerPrefs.GetInt("TutorialComplete");
        UpdateEventNumber(4);
        primaryImage.enabled = true;
        secondaryImage.enabled = true;
    }

    private void Update()
    {
        // Polling runs every frame until ShopTut becomes nonzero.
        if (ShopTut == 0)
        {
            grenadesEquipped = PlayerPrefs.GetInt("Grenades");

            // Two or more grenades trigger shop step 2. The three checks are independent, so
            // several steps can fire in one frame if PlayerPrefs already holds all the purchases.
            if (grenadesEquipped < 2)
            {
            }
            else if (grenadesEquipped >= 2 && grenadesBought)
            {
                shopEventNumber = 2;
                UpdateShopEvent(shopEventNumber);
                grenadesBought = false;
            }

            if (PlayerPrefs.GetInt("weapon0") == 1 && pistolBought)
            {
                shopEventNumber = 3;
                UpdateShopEvent(shopEventNumber);
                pistolBought = false;
            }

            if (PlayerPrefs.GetInt("weapon1") == 1 && riflebought)
            {
                shopEventNumber = 4;
                UpdateShopEvent(shopEventNumber);
                riflebought = false;
            }
        }
        else if(compTut == 1)
        {
            // Once the whole tutorial is complete, both fades are switched off every frame.
            fade1.gameObject.SetActive(false);
            fade2.gameObject.SetActive(false);
        }

        // Pressing P moves eventNumber up by one and applies it, stepping through the stages from
        // the keyboard.
        if(Input.GetKeyDown(KeyCode.P))
        {
            eventNumber++;
            UpdateEventNumber(eventNumber);
        }
    }

    public void UpdateShopEvent(int eventBehave)
    {
        if (eventBehave == 2)
        {
            // Sibling order within a parent sets layout position and draw order, so swapping
            // indexes rearranges the shop items.
            int pistolIndex = pistol.GetSiblingIndex();
            pistol.SetSiblingIndex(grenade.GetSiblingIndex());
            grenade.SetSiblingIndex(pistolIndex);

            // An absolute index, so the result depends on the children the parent has in the
            // scene.
            primaryTrans.SetSiblingIndex(3);
        }
        else if (eventBehave == 3)
        {
            int mp5Index = mp5.GetSiblingIndex();
            mp5.SetSiblingIndex(pistol.GetSiblingIndex());
            pistol.SetSiblingIndex(mp5Index);

            // This looks up the ShopManager component type; it is separate from the field named
            // ShopManager, which holds a ClickCheck.
            GetComponent<ShopManager>().EquipGun(0);
            SwapPrimSec(1);
            primaryImage.enabled = true;

            primaryTrans.SetSiblingIndex(1);
            secondaryTrans.SetSiblingIndex(3);
        }
        else if (eventBehave == 4)
        {
            GetComponent<ShopManager>().EquipGun(1);
            secondaryImage.enabled = true;
            SwapPrimSec(2);

            // Shop step 4 also moves the main stage on, for example from the default 1 to 2, which
            // swaps the tutorial and shop entries.
            eventNumber++;
            UpdateEventNumber(eventNumber);
            fade1.gameObject.SetActive(false);
            backButton.GetComponent<Animator>().SetBool("Animate", true);
            fade2.SetSiblingIndex(11);
            shopDone = true;
        }
    }

    /// <summary>
    /// A value of 1 moves the primary entry to index 3, and 2 swaps the primary and secondary
    /// positions; any other value does nothing.
    /// </summary>
    public void SwapPrimSec(int what)
    {
        if (what == 1)
        {
            primaryTrans.SetSiblingIndex(3);
        }
        else if(what == 2)
        {
            int secondaryIndex = secondaryTrans.GetSiblingIndex();
            secondaryTrans.SetSiblingIndex(primaryTrans.GetSiblingIndex());
            primaryTrans.SetSiblingIndex(secondaryIndex);
        }
    }

    /// <summary>
    /// Values other than 2, 3 and 4, including 1, change nothing. Stages 2 and 4 swap the same
    /// pair, and stage 4 also hides the fade.
    /// </summary>
    public void UpdateEventNumber(int eventBehave)
    {
        if (eventBehave == 2)
        {
            int tutorialIndex = tutorial.GetSiblingIndex();
            tutorial.SetSiblingIndex(shop.GetSiblingIndex());
            shop.SetSiblingIndex(tutorialIndex);
        }
        else if (eventBehave == 3)
        {
            int selectMapIndex = selectMap.GetSiblingIndex();
            selectMap.SetSiblingIndex(shop.GetSiblingIndex());
            shop.SetSiblingIndex(selectMapIndex);
        }
        else if (eventBehave == 4)
        {
            int tutorialIndex = tutorial.GetSiblingIndex();
            tutorial.SetSiblingIndex(shop.GetSiblingIndex());
            shop.SetSiblingIndex(tutorialIndex);
            fade.gameObject.SetActive(false);
        }
    }

    public void RunTutorial()
    {
        //playSound
        GUIManager.Instance.ButtonClick();

        //Initialize tutorial state
        GameState.GetInstance.currentMission = GameState.AllMissions.k_TimeBased;
        // Start of this class sets the flag back to false when the menu loads again.
        GameState.GetInstance.isInTutorial = true;

        //Load Tutorial Game Scene
        SceneManager.LoadScene("Tutorial");
    }
}
