/*
 * Sells and grants in-app products through Unity IAP. Start registers every StoreItem with a
 * configuration builder and starts asynchronous initialization, and OnInitialized then stores the
 * controller and extension provider in static fields. UI buttons go through PurchaseItemButton,
 * which skips mission and ad-free products the player already owns, and BuyProductID then starts a
 * store purchase whose outcome arrives in ProcessPurchase or OnPurchaseFailed. ProcessPurchase
 * validates the receipt, adds medals, cash, the starter pack contents or ad removal to
 * GameStatisticsManager and PlayerPrefs, and shows the success or failure panel, while Update
 * copies the totals onto the labels every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;



public class IAP : MonoBehaviour, IStoreListener
{
    // Unity IAP objects 
    [System.Serializable] 
    public struct StoreItem {
        public string productID;
        public ProductType type;
    }
    /// <summary>
    /// Set by the most recent Awake, so if several IAP components exist, Instance returns the last
    /// one to wake.
    /// </summary>
    private static IAP instance;
    /// <summary>
    /// Static, so these references outlive this component across scene loads; Start only
    /// initializes again while the controller is still null.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    public MonoBehaviour _Main;
    /// <summary>
    /// Filled in the inspector, and each entry is added to the builder in InitializePurchasing; a
    /// purchase ID missing here is not found by BuyProductID.
    /// </summary>
    public StoreItem[] inAppProducts;

    public GameObject IAPMenuObj;

    public GameObject loadingObj;

    public GameObject restoreButton;

    public GameObject starterPackDialg;

    public GameObject starterPackBtn;

    public GameObject purchaseSuccessfulObj;

    public GameObject purchaseFailedObj;

    public Text cashLabel;
    public Text medalLabel;
    public Text grenadeLabel;
    public Text armorLabel;

    /// <summary>
    /// Shown by ShowIAPMenu when the PlayerPrefs flag NoAds is 1.
    /// </summary>
    public GameObject adsPurchased;

    /// <summary>
    /// Shown by ShowIAPMenu once MissionsCompletedLegendary exceeds 6.
    /// </summary>
    public GameObject missionsPurchased;

    private static Action<bool> m_RestoreCallback;
    public static IAP Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }

        // The restore button appears only on iPhone builds; RestorePurchases also accepts macOS
        // players, but there the button stays hidden.
        if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            restoreButton.SetActive(true);
        }
        else
        {
            restoreButton.SetActive(false);
        }
    
    }

    /// <summary>
    /// Returns at once when both store references are already set, so calling it again after
    /// initialization does not start a second initialization.
    /// </summary>
    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if(IsInitialized())
        {
            // ... we are already initialized
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.
       
        foreach(StoreItem item in inAppProducts)
        {
            builder.AddProduct(item.productID, item.type);
        }

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);

    }



    /// <summary>
    /// OnInitialized assigns both references together, so a null in either one means initialization
    /// has not finished or has failed.
    /// </summary>
    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    /// <summary>
    /// Only starts the purchase, and the result arrives later through ProcessPurchase or
    /// OnPurchaseFailed; every failure inside this method is only logged, so no panel is shown for
    /// it.
    /// </summary>
    public void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        try
        {
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing 
                // system's products collection.
                 Product product = m_StoreController.products.WithID(productId);

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                    // asynchronously.
                    m_StoreController.InitiatePurchase(product);
                }
                // Otherwise ...
                else
                {
                    // ... report the product look-up failure situation  
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            // Otherwise ...
            else
            {
                // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
                // retrying initiailization.
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }
        // Complete the unexceptional buy process.
        catch (Exception e) {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }

    }

    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");


            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    // Unity IAP's initialization functions
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Until this runs, IsInitialized is false, and BuyProductID and RestorePurchases only log
        // and return.
        Debug.Log ("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Both references stay null, so IsInitialized stays false, and the next Start, for example
        // after a scene load, calls InitializePurchasing again.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    // Unity IAP Process purchases
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // The store keeps the IAP that initialized it; after a scene reload that one is destroyed,
        // so the purchase goes to the current one.
        if (instance && instance != this)
            return instance.ProcessPurchase(args);
        // Stays true unless Validate throws IAPSecurityException; no other exception type is
        // caught here.
        bool validPurchase = true; // Presume valid for platforms with no R.V.

        // Prepare the validator with the secrets we prepared in the Editor obfuscation window.
        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(),
            Application.bundleIdentifier);

        try {
            // Validate parses the receipt and checks it against the GooglePlayTangle and
            // AppleTangle data and the bundle identifier. It throws IAPSecurityException when the
            // receipt does not match.
            var result = validator.Validate(args.purchasedProduct.receipt);

            // For informational purposes, we list the receipt(s)
            Debug.Log("Receipt is valid. Contents:");
            // A receipt can hold several purchases, so each one is logged.
            foreach (IPurchaseReceipt productReceipt in result) {
                Debug.Log(productReceipt.productID);
                Debug.Log(productReceipt.purchaseDate);
                Debug.Log(productReceipt.transactionID);
            }
        }
        catch (IAPSecurityException) {
            // The method still returns Complete further down, so the store does not deliver this
            // transaction again.
            Debug.Log("Invalid receipt, not unlocking content");
            validPurchase = false;
        }
        // Product IDs are compared ordinally, so case and spelling must match the IDs registered
        // in inAppProducts exactly.
        if (validPurchase)
        {
            Debug.Log("PURCHASE VALID");

            //medals
             if(String.Equals(args.purchasedProduct.definition.id, "com.dorradex.games.medals.small", StringComparison.Ordinal))
            {
                purchaseSuccessfulObj.SetActive(true);
                // Example: a player with 100 medals who buys the small pack gets 45 more, for 145.
                // The new total is written to StatstotalMedals and saved to disk straight away.
                GameStatisticsManager.Instance.totalMedals += 45;
                PlayerPrefs.SetInt("StatstotalMedals", GameStatisticsManager.Instance.totalMedals);
                PlayerPrefs.Save();
            }

            else if(String.Equals(args.purchasedProduct.definition.id, "com.dorradex.games.medals.medium", StringComparison.Ordinal))
            {
                purchaseSuccessfulObj.SetActive(true);
                GameStatisticsManager.Instance.totalMedals += 96;
                PlayerPrefs.SetInt("StatstotalMedals", GameStatisticsManager.Instance.totalMedals);
                PlayerPrefs.Save();

            }
              else if(String.Equals(args.purchasedProduct.definition.id, "com.dorradex.games.medals.large", StringComparison.Ordinal))
            {
                purchaseSuccessfulObj.SetActive(true);
                GameStatisticsManager.Instance.totalMedals += 250;
                PlayerPrefs.SetInt("StatstotalMedals", GameStatisticsManager.Instance.totalMedals);
                PlayerPrefs.Save();

            }

            else if (String.Equals(args.purchasedProduct.definition.id, "com.dorradex.games.medals.xl", StringComparison.Ordinal))
            {
                purchaseSuccessfulObj.SetActive(true);
                GameStatisticsManager.Instance.totalMedals += 520;
                PlayerPrefs.SetInt("StatstotalMedals", GameStatisticsManager.Instance.totalMedals);
                PlayerPrefs.Save();

            }
              else if(String.Equals(args.purchasedProduct.definition.id, "com.dorradex.games.medals.xxl", StringComparison.Ordinal))
            {
                purchaseSuccessfulObj.SetActive(true);
                GameStatisticsManager.Instance.totalMedals += 1200;
                PlayerPrefs.SetInt("StatstotalMedals", GameStatisticsManager.Instance.totalMedals);
                PlayerPrefs.Save();

            }
            //cash
            else if(String.Equals(args.purchasedProduct.definition.id, "com.dorradex.games.bucks.small", StringComparison.Ordinal))
            {
                purchaseSuccessfulObj.SetActive(true);
                // The cash tiers follow the same pattern as the medal tiers: they add 210, 450,
                // 1150, 2400 or 5000 to totalCash and save it under StatstotalCash.
                GameStatisticsManager.Instance.totalCash += 210;
                PlayerPrefs.SetInt("StatstotalCash", GameStatisticsManager.Instance.totalCash);
                PlayerPrefs.Save();
            }

            else if(String.Equals(args.purchasedProduct.definition.id, "com.dorradex.games.bucks.medium", StringComparison.Ordinal))
            {
                purchaseSuccessfulObj.SetActive(true);
                GameStatisticsManager.Instance.totalCash += 450;
                PlayerPrefs.SetInt("StatstotalCash", GameStatisticsManager.Instance.totalCash);
                PlayerPrefs.Save();

            }
              else if(String.Equals(args.purchasedProduct.definition.id, "com.dorradex.games.bucks.large", StringComparison.Ordinal))
            {
                purchaseSuccessfulObj.SetActive(true);
                GameStatisticsManager.Instance.totalCash += 1150;
                PlayerPrefs.SetInt("StatstotalCash", GameStatisticsManager.Instance.totalCash);
                PlayerPrefs.Save();

            }

            else if (String.Equals(args.purchasedProduct.definition.id, "com.dorradex.games.bucks.xl", StringComparison.Ordinal))
            {
                purchaseSuccessfulObj.SetActive(true);
                GameStatisticsManager.Instance.totalCash += 2400;
                PlayerPrefs.SetInt("StatstotalCash", GameStatisticsManager.Instance.totalCash);
                PlayerPrefs.Save();

            }
              else if(String.Equals(args.purchasedProduct.definition.id, "com.dorradex.games.bucks.xxl", StringComparison.Ordinal))
            {
                purchaseSuccessfulObj.SetActive(true);
                GameStatisticsManager.Instance.totalCash += 5000;
                PlayerPrefs.SetInt("StatstotalCash", GameStatisticsManager.Instance.totalCash);
                PlayerPrefs.Save();

            }
            else if(String.Equals(args.purchasedProduct.definition.id, "com.dorradex.games.starterpack", StringComparison.Ordinal))
            {
                // Hides both the starter pack button and its dialog, so the pack is not offered
                // again while this menu is open.
                starterPackBtn.SetActive(false);
                starterPackDialg.SetActive(false);
                purchaseSuccessfulObj.SetActive(true);
                
                //150 medals
                GameStatisticsManager.Instance.totalMedals += 150;
                PlayerPrefs.SetInt("StatstotalMedals", GameStatisticsManager.Instance.totalMedals);
                //3 grenades
                PlayerPrefs.SetInt("Grenades", PlayerPrefs.GetInt("Grenades") + 3);
                //3 body armor
                PlayerPrefs.SetInt("HasArmor", PlayerPrefs.GetInt("HasArmor") + 3);
                //weapon
                GameState.AllGuns gun = GameState.AllGuns.M1911S;
                // The enum member name becomes the key suffix, so the unlock key is
                // WeaponPurchasedM1911S; renaming that enum member would change the stored keys.
                string weaponString = gun.ToString();
                PlayerPrefs.SetInt("WeaponPurchased" + weaponString, 1);//to unlock weapon
                // StarterPack set to 1 records the purchase. The weapon level on the next line
                // counts up from a default of 0, so a first purchase sets WeaponLevelM1911S to 1.
                PlayerPrefs.SetInt("StarterPack", 1);
                // to increase weapon level and fire rate, etc
                PlayerPrefs.SetInt("WeaponLevel" + weaponString, PlayerPrefs.GetInt("WeaponLevel" + weaponString,0)+1);

                PlayerPrefs.Save();

                PlayerPrefs.Save();

            }
            else if(String.Equals(args.purchasedProduct.definition.id, "com.dorradexgames.battlefield.noads", StringComparison.Ordinal))
            {
                purchaseSuccessfulObj.SetActive(true);
                // NoAds is the flag ShowIAPMenu, PurchaseItemButton and the interstitials read.
                PlayerPrefs.SetInt("NoAds", 1);
                PlayerPrefs.Save();
            }

            else
            {
                
                // An ID that passes validation but matches no branch grants nothing and shows the
                // failure panel.
                starterPackDialg.SetActive(false);
                purchaseFailedObj.SetActive(true);
                Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));

            }
        }
        else
        {
             // A rejected receipt grants nothing.
             purchaseFailedObj.SetActive(true);
             Debug.Log("Receipt not validated from server");
        }

    
        // Return a flag indicating wither this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }

    // Unity IAP Process failed purchases
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        if (instance && instance != this)
        {
            instance.OnPurchaseFailed(product, failureReason);
            return;
        }
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        // Shown for every failure reason, including a player cancelling.
        purchaseFailedObj.SetActive(true);
    }

    //In-App Purchasing UI

    public void PurchaseItemButton(string productID)
    {
        // The mission pack is only bought while MissionsCompletedLegendary is below 7 and
        // UnlockAllMissions is 0, which is the same threshold ShowIAPMenu uses to mark it owned;
        // otherwise the tap does nothing.
        if(productID == "com.dorradexgames.battlefield.missionpackcomplete")
        {
            if(PlayerPrefs.GetInt("MissionsCompletedLegendary") < 7 && PlayerPrefs.GetInt("UnlockAllMissions",0) == 0)
            {
                BuyProductID(productID);
            }
            
        }

        else if(productID == "com.dorradexgames.battlefield.noads")
        {
            // Ad removal is only bought while NoAds is 0; every other ID goes straight to
            // BuyProductID.
            if(PlayerPrefs.GetInt("NoAds",0) == 0)
            {
                BuyProductID(productID);
            }
        }


        else
        {
             BuyProductID(productID);
        }


        
    }

    public void ShowIAPMenu()
    {
         IAPMenuObj.SetActive(true);
        GUIManager.Instance.mainGui.SetActive(false);
        // Clears any result panels left from an earlier purchase, so each visit to the menu starts
        // without one.
        purchaseFailedObj.SetActive(false);
        purchaseSuccessfulObj.SetActive(false);

        // Example: 7 legendary missions shows the missions as purchased, while 6 leaves them
        // offered for sale.
        if(PlayerPrefs.GetInt("MissionsCompletedLegendary",0) > 6)
        {
            missionsPurchased.SetActive(true);
        }
        else
        {
            missionsPurchased.SetActive(false);
        }

        if(PlayerPrefs.GetInt("NoAds",0) == 1)
        {
            adsPurchased.SetActive(true);
        }

        else
        {
            adsPurchased.SetActive(false);
        }

    }

    public void HideIAPMenu()
    {
        // Closing the menu hides the banner ad and brings back the main GUI, unless the shop GUI
        // is active, in which case the main GUI stays off.
        AdsManagerRG.Instance.AdmobHideBanner();
        IAPMenuObj.SetActive(false);
        if(GUIManager.Instance.shopGui.activeSelf )
        {
            GUIManager.Instance.mainGui.SetActive(false);
        }
        else
        {
            GUIManager.Instance.mainGui.SetActive(true);
        }
    }

    public void Update()
    {
        // Refreshed every frame, so grants from ProcessPurchase appear without any explicit call;
        // missing grenade or armor keys read as 0.
        cashLabel.text = GameStatisticsManager.Instance.totalCash.ToString();
       medalLabel.text = GameStatisticsManager.Instance.totalMedals.ToString();
       grenadeLabel.text = PlayerPrefs.GetInt("Grenades").ToString();
        armorLabel.text = PlayerPrefs.GetInt("HasArmor").ToString();
    }
    
    
}
