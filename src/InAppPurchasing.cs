/*
 * Wraps Unity IAP for the shop behind a static instance. Callers must run Configuration, then
 * InitUnityPurchase for each product, then Init, because each step uses the builder made before
 * it. Purchases work only after OnInitialized stores the controller. OnPurchaseClicked remembers
 * the clicked CrystalInventory, and ProcessPurchase rewards that entry.
 */
using UnityEngine;
using UnityEngine.Purchasing;


public class InAppPurchasing : MonoBehaviour, IStoreListener
{
    private static IStoreController m_Controller;
    private static IAppleExtensions m_AppleExtensions;
    /// <summary>
    /// Both flags are static. PurchaseAvailable follows network reachability each time this
    /// component is enabled; InternetAvailable follows the store initialization result.
    /// </summary>
    private static bool PurchaseAvailable = true;
    private static bool InternetAvailable;

    [HideInInspector]
    public static InAppPurchasing instance;

    private StandardPurchasingModule module;
    private ConfigurationBuilder builder;

    private CrystalInventory crystalInventory;

    private void Awake()
    {
        instance = this;
    }

    private void OnEnable()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            PurchaseAvailable = false;
        }
        else
        {
            PurchaseAvailable = true;
        }

    }

    //生成Configuration
    public void Configuration()
    {
        module = StandardPurchasingModule.Instance();
        builder = ConfigurationBuilder.Instance(module);
    }
    //初始化UnityPurchase
    public void InitUnityPurchase(string inventoryID, sbyte productType)
    {
        // Codes 0, 1 and 2 map to consumable, non-consumable and subscription; any other code
        // keeps the enum's default value.
        ProductType type = new ProductType();
        
        switch (productType)
        {
            case 0:
                type = ProductType.Consumable;
                break;
            case 1:
                type = ProductType.NonConsumable;
                break;
            case 2:
                type = ProductType.Subscription;
                break;
        }

        IDs iDs = new IDs();
        // The Google Play store ID is the same string as the product ID.
        iDs.Add(inventoryID,GooglePlay.Name);

        builder.AddProduct(inventoryID, type, iDs);
    }
    //初始化连接Store  生成Controller
    public void Init()
    {
        UnityPurchasing.Initialize(this, builder);
    }
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        InternetAvailable = false;
        if (error == InitializationFailureReason.PurchasingUnavailable)
        {
            print("手机设置了禁止APP内购");
        }
    }
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // The reward goes to the entry from the latest OnPurchaseClicked call. Returning Complete
        // tells the store that the transaction is finished.
        crystalInventory.GetReward();
        return PurchaseProcessingResult.Complete;
    }
    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        print("购买失败");
    }
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_Controller = controller;
        m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();
        m_AppleExtensions.RegisterPurchaseDeferredListener(OnDeferred);
        InternetAvailable = true;
    }

    private void OnDeferred(Product obj)
    {
        print("网速慢");
    }

    public void OnPurchaseClicked(string inventory, CrystalInventory crystalInventory)
    {
        this.crystalInventory = crystalInventory;
        m_Controller.InitiatePurchase(inventory);
    }
}
