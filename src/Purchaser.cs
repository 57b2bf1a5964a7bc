using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using System;


public class Purchaser : MonoBehaviour, IStoreListener
{
    public Text descriptionText1;
    public Text priceText1;
    public Text descriptionText2;
    public Text priceText2;
    public Text descriptionText3;
    public Text priceText3;
    public Text descriptionText4;
    public Text priceText4;
    public Text descriptionText5;
    public Text priceText5;
    public Text descriptionText6;
    public Text priceText6;
    public Text descriptionText7;
    public Text priceText7;
    public Text descriptionText8;
    public Text priceText8;

    string texto;
    string texto1;
    string texto2;
    string texto3;
    string texto4;
    string texto5;
    string texto6;
    string texto7;
    string texto8;
    string texto9;
    string texto10;

    public GameObject botonbuy1;
    public GameObject botonbuy2;
    public GameObject botonbuy3;
    public GameObject botonbuy4;
    public GameObject botonbuy5;
    public GameObject botonbuy6;
    public GameObject botonbuy7;
    public GameObject botonbuy8;
    public GameObject botonRestore;

    public int numSoluciones;

    public static string kProductIDConsumable1 = "com.zaltarix.waterfountain.extrasolutions";

    public static string kProductIDNonConsumable1 = "com.zaltarix.waterfountain.removeads";
    public static string kProductIDNonConsumable2 = "com.zaltarix.waterfountain.allparts";
    public static string kProductIDNonConsumable3 = "com.zaltarix.waterfountain.masterpart";
    public static string kProductIDNonConsumable4 = "com.zaltarix.waterfountain.geniuspart";
    public static string kProductIDNonConsumable5 = "com.zaltarix.waterfountain.maniacpart";
    public static string kProductIDNonConsumable6 = "com.zaltarix.waterfountain.pools6part";
    public static string kProductIDNonConsumable7 = "com.zaltarix.waterfountain.mixpart";

    public GameObject cajaErrorIAP;
    private string errorText;

    public Text errorText1;
    public Text errorText2;
    public Text errorText3;
    public Text errorText4;
    public Text errorText5;
    public Text errorText6;
    public Text errorText7;
    public Text errorText8;
    public Text errorText9;

    public int errorOninit;

    private AudioManager0 audioManager0;
    private AudioManager audioManager;

    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;
    private bool processPurchaseCalled;

    private string click = "Click";


    // Start is called before the first frame update
    void Start()
    {
        if (UIManagerSelScript0.callingScene <=1)
        {
            audioManager0 = AudioManager0.instance;
        }
        else
        {
            audioManager = AudioManager.instance;
        }     

        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
        else
        {
            doInformarProductos();
        }
    }

    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add products to the builder
        builder.AddProduct(kProductIDConsumable1, ProductType.Consumable);
        builder.AddProduct(kProductIDNonConsumable1, ProductType.NonConsumable);
        builder.AddProduct(kProductIDNonConsumable2, ProductType.NonConsumable);
        builder.AddProduct(kProductIDNonConsumable3, ProductType.NonConsumable);
        builder.AddProduct(kProductIDNonConsumable4, ProductType.NonConsumable);
        builder.AddProduct(kProductIDNonConsumable5, ProductType.NonConsumable);
        builder.AddProduct(kProductIDNonConsumable6, ProductType.NonConsumable);
        builder.AddProduct(kProductIDNonConsumable7, ProductType.NonConsumable);

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
        errorOninit = 0;
    }

    bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyConsumable1()
    {
        BuyProductID(kProductIDConsumable1);
    }

    public void BuyNonConsumable1()
    {
        // Buy the non-consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDNonConsumable1);
    }

    public void BuyNonConsumable2()
    {
        BuyProductID(kProductIDNonConsumable2);
    }
    public void BuyNonConsumable3()
    {
        BuyProductID(kProductIDNonConsumable3);
    }
    public void BuyNonConsumable4()
    {
        BuyProductID(kProductIDNonConsumable4);
    }

    public void BuyNonConsumable5()
    {
        BuyProductID(kProductIDNonConsumable5);
    }

    public void BuyNonConsumable6()
    {
        BuyProductID(kProductIDNonConsumable6);
    }
    public void BuyNonConsumable7()
    {
        BuyProductID(kProductIDNonConsumable7);
    }


    void BuyProductID(string productId)
    {
        if (UIManagerSelScript0.callingScene <= 1)
        {
            audioManager0.PlaySound(click);
        }
        else
        {
            audioManager.PlaySound(click);
        }

        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                m_StoreController.InitiatePurchase(product);
            }
            
        }
        else
        {
            if (errorOninit == 1)
            {
                errorText = "No products available for purchase! Check billing in device settings";
            }
            else
            {
                errorText = "No products available for purchase! Check your internet connection";
            }
            
            doError();
            cajaErrorIAP.SetActive(true);
            botonbuy1.GetComponent<Button>().interactable = false;
            botonbuy2.GetComponent<Button>().interactable = false;
            botonbuy3.GetComponent<Button>().interactable = false;
            botonbuy4.GetComponent<Button>().interactable = false;
            botonbuy5.GetComponent<Button>().interactable = false;
            botonbuy6.GetComponent<Button>().interactable = false;
            botonbuy7.GetComponent<Button>().interactable = false;
            botonbuy8.GetComponent<Button>().interactable = false;
            
        }
    }

    public void doError()
    {
        errorText1.text = errorText;
        errorText2.text = errorText;
        errorText3.text = errorText;
        errorText4.text = errorText;
        errorText5.text = errorText;
        errorText6.text = errorText;
        errorText7.text = errorText;
        errorText8.text = errorText;
        errorText9.text = errorText;
    }

    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... stop restoring.
            return;
        }
        processPurchaseCalled = false;

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) =>
            {
                if (result)
                {
                    if (processPurchaseCalled == false)
                    {
                    }
                }
            });

        }
    }


    //
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
        doInformarProductos();
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason.
        errorText = "No products available for purchase!";
        switch (error)
        {
            case InitializationFailureReason.AppNotKnown:
            {
                    break;
            }

            case InitializationFailureReason.NoProductsAvailable:
            {
                    break;
            }

            case InitializationFailureReason.PurchasingUnavailable:
            {
                    errorOninit = 1;
                    errorText = "Billing disabled!";
                    break;
            }
        }
        doError();
        cajaErrorIAP.SetActive(true);
        
    }


    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A consumable product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable1, StringComparison.Ordinal))
        {
            doExtraSolutions();
        }
        // Or ... a non-consumable product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable1, StringComparison.Ordinal))
        {
            doRemoveAds();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable2, StringComparison.Ordinal))
        {
            doActiveAll();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable3, StringComparison.Ordinal))
        {
            doActiveMaster();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable4, StringComparison.Ordinal))
        {
            doActiveGenius();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable5, StringComparison.Ordinal))
        {
            doActiveManiac();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable6, StringComparison.Ordinal))
        {
            doActivePools6();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable7, StringComparison.Ordinal))
        {
            doActiveMix();
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
    }

    public void doInformarProductos()
    {
        // Fetch the Product reference to this item's Product Id
        Product[] products = m_StoreController.products.all;
        foreach (Product product in products)
        {
            if (product.definition.id == kProductIDNonConsumable1)
            {
                priceText1.text = product.metadata.localizedPriceString;
            }
            if (product.definition.id == kProductIDNonConsumable2)
            {
                priceText2.text = product.metadata.localizedPriceString;
            }
            if (product.definition.id == kProductIDNonConsumable3)
            {
                priceText3.text = product.metadata.localizedPriceString;
            }
            if (product.definition.id == kProductIDNonConsumable4)
            {
                priceText4.text = product.metadata.localizedPriceString;
            }
            if (product.definition.id == kProductIDNonConsumable5)
            {
                priceText5.text = product.metadata.localizedPriceString;
            }
            if (product.definition.id == kProductIDConsumable1)
            {
                priceText6.text = product.metadata.localizedPriceString;
            }
            if (product.definition.id == kProductIDNonConsumable6)
            {
                priceText7.text = product.metadata.localizedPriceString;
            }
            if (product.definition.id == kProductIDNonConsumable7)
            {
                priceText8.text = product.metadata.localizedPriceString;
            }
        }
    }

    public void testBuyConsumable1()
    {
        doExtraSolutions();
    }


    public void testBuyNonConsumable1()
    {
        doRemoveAds();
    }

    public void testBuyNonConsumable2()
    {
        doActiveAll();
    }

    public void testBuyNonConsumable3()
    {
        doActiveMaster();
    }
    public void testBuyNonConsumable4()
    {
        doActiveGenius();
    }

    public void testBuyNonConsumable5()
    {
        doActiveManiac();
    }

    public void testBuyNonConsumable6()
    {
        doActivePools6();
    }

    public void testBuyNonConsumable7()
    {
        doActiveMix();
    }

    public void doRemoveAds()
    {
        PlayerPrefs.SetInt("RemoveAds", 1);
        UIManagerStoreScript.changed = true;
    }

    public void doExtraSolutions()
    {
        numSoluciones = PlayerPrefs.GetInt("NumSoluciones", 3);
        numSoluciones = numSoluciones + 15;
        PlayerPrefs.SetInt("NumSoluciones", numSoluciones);
    }
    public void doActiveAll()
    {
        PlayerPrefs.SetInt("RemoveAds", 1);
        PlayerPrefs.SetInt("Master", 1);
        PlayerPrefs.SetInt("Genius", 1);
        PlayerPrefs.SetInt("Big", 1);
        PlayerPrefs.SetInt("Maniac", 1);
        PlayerPrefs.SetInt("Pools6", 1);
        PlayerPrefs.SetInt("Mix", 1);
        UIManagerStoreScript.changed = true;
    }
    public void doActiveMaster()
    {
        PlayerPrefs.SetInt("RemoveAds", 1);
        PlayerPrefs.SetInt("Master", 1);
        UIManagerStoreScript.changed = true;
    }
    public void doActiveGenius()
    {
        PlayerPrefs.SetInt("RemoveAds", 1);
        PlayerPrefs.SetInt("Genius", 1);
        UIManagerStoreScript.changed = true;
    }

    public void doActiveManiac()
    {
        PlayerPrefs.SetInt("RemoveAds", 1);
        PlayerPrefs.SetInt("Maniac", 1);
        UIManagerStoreScript.changed = true;
    }

    public void doActivePools6()
    {
        PlayerPrefs.SetInt("RemoveAds", 1);
        PlayerPrefs.SetInt("Pools6", 1);
        UIManagerStoreScript.changed = true;
    }

    public void doActiveMix()
    {
        PlayerPrefs.SetInt("RemoveAds", 1);
        PlayerPrefs.SetInt("Mix", 1);
        UIManagerStoreScript.changed = true;
    }
}
