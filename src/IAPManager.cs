/*
 * Sets up Unity IAP with one non-consumable remove-ads product and five consumables, and turns
 * completed purchases into PlayerPrefs flags and coin balances. Awake publishes the instance
 * through the static Instance property, and Start initializes purchasing once. The Buy_ handlers
 * send a product id through BuyProductID to the store controller. Unity IAP then calls back
 * OnInitialized, which keeps the controller in statics, and ProcessPurchase, which grants the
 * product. Other code reads the flags written here: AllGuns in MenuManager.ShowGun and AllLevels
 * in MenuManager.Start.
 */
using System;
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.Purchasing;




public class IAPManager : MonoBehaviour, IStoreListener
{

    /// <summary>
    /// Set in Awake, so it refers to the IAPManager that woke most recently.
    /// </summary>
    public static IAPManager Instance { set; get; }
    /// <summary>
    /// These ids are registered with the store and compared ordinally in ProcessPurchase, so each
    /// one must match its product id in the store.
    /// </summary>
    public static string RemoveAds = "remove_ads";

    public static string doller_2 = "doller_2";
    public static string doller_3 = "doller_3";
    public static string doller_4 = "doller_4";

    public static string allguns = "allguns";
    public static string AllLevels = "all_levels";

    /// <summary>
    /// These are static so a store connection made in one scene outlives this component. Start
    /// skips initialization while the controller is set.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;


    public Text TotalCoinText;

    public GameObject[] LevelLocks;


    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        if (m_StoreController == null)
        {

            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {


            return;
        }


        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());


        

        builder.AddProduct(RemoveAds, ProductType.NonConsumable);
        builder.AddProduct(doller_2, ProductType.Consumable);
        builder.AddProduct(doller_3, ProductType.Consumable);
        builder.AddProduct(doller_4, ProductType.Consumable);
        // allguns and AllLevels are registered as consumables, so the store does not restore them
        // the way it restores a non-consumable; their flags live only in PlayerPrefs.
        builder.AddProduct(allguns, ProductType.Consumable);
        builder.AddProduct(AllLevels, ProductType.Consumable);








        // Initialization is asynchronous, and its result arrives through OnInitialized or
        // OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);

    }


    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    public void BuyRemoveAds()

    {
        BuyProductID(RemoveAds);
    }

    public void Buy_With_doller_2()

    {
        BuyProductID(doller_2);
    }

    public void Buy_With_doller_3()

    {
        BuyProductID(doller_3);
    }

    public void Buy_With_doller_4()

    {
        BuyProductID(doller_4);
    }

    public void Buy_allguns()

    {
        BuyProductID(allguns);
    }

    public void Buy_allLevels()

    {
        BuyProductID(AllLevels);
    }


    void BuyProductID(string productId)
    {
        // A call made before OnInitialized has run only writes a log message.
        if (IsInitialized())
        {

            Product product = m_StoreController.products.WithID(productId);


            // A product the store did not return, or cannot sell right now, is logged and skipped.
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));

                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    /// <summary>
    /// Until this callback runs, IsInitialized stays false and every buy call is refused.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {

        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {

    }



    /// <summary>
    /// Most branches also set ADSUNLOCK = 1; the AllLevels branch does not.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {

        if (String.Equals(args.purchasedProduct.definition.id, RemoveAds, StringComparison.Ordinal))
        {

            PlayerPrefs.SetInt("ADSUNLOCK", 1);

        }
        else if (String.Equals(args.purchasedProduct.definition.id, doller_2, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            PlayerPrefs.SetInt("ADSUNLOCK", 1);
            // The coin packs add 3000, 6000 or 10000 to the stored Coins and refresh
            // TotalCoinText, so that label must be assigned in whatever scene processes them.
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 3000);
            TotalCoinText.text = PlayerPrefs.GetInt("Coins").ToString();

        }

        else if (String.Equals(args.purchasedProduct.definition.id, doller_3, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefs.SetInt("ADSUNLOCK", 1);
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 6000);
            TotalCoinText.text = PlayerPrefs.GetInt("Coins").ToString();
        }

        else if (String.Equals(args.purchasedProduct.definition.id, doller_4, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefs.SetInt("ADSUNLOCK", 1);
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 10000);
            TotalCoinText.text = PlayerPrefs.GetInt("Coins").ToString();
        }

        else if (String.Equals(args.purchasedProduct.definition.id, allguns, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefs.SetInt("ADSUNLOCK", 1);
            PlayerPrefs.SetInt("AllGuns" , 1);
        }


        else if (String.Equals(args.purchasedProduct.definition.id, AllLevels, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefs.SetInt("AllLevels" , 1);

            // Hides this scene's lock objects right away; on later loads MenuManager.Start hides
            // its LockStage objects from the stored flag.
            for (int i = 0; i < LevelLocks.Length; i++)
            {
                LevelLocks[i].SetActive(false);
            }
        }





        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }


        // Returning Complete tells Unity IAP the purchase is finished, even for an unrecognized
        // id, so it is not delivered again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
