/*
 * Initializes Unity IAP with one non-consumable App Store product each time the object is enabled.
 * It passes purchase results by SendMessage to the object named OpenIABEventManager, whose
 * handlers hide the blocker and, on success, unlock the level. A purchase can only be started on
 * iPhone, using the controller stored in OnInitialized.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public class MyAppleIAP : MonoBehaviour, IStoreListener
{
    private IStoreController m_Controller;         // Reference to the IAP Controller
    private IAppleExtensions m_AppleExtensions;

    //是否有网络连接
    private bool InternetAvailable;

    void OnEnable()
    {
        InitUnityPurchase();
    }

    private void InitUnityPurchase()
    {
        var module = StandardPurchasingModule.Instance();
        var builder = ConfigurationBuilder.Instance(module);

        // The product id is mapped to the App Store only, and InitiatePurchase later uses the same
        // string.
        builder.AddProduct("com.helu.1001", ProductType.NonConsumable, new IDs()
    {
        { "com.helu.1001", AppleAppStore.Name },
    });

        // Now we're ready to initialize Unity IAP.
        UnityPurchasing.Initialize(this, builder);
    }

    public void OnPurchaseClicked()
    {
        // On any other platform the click does nothing.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            m_Controller.InitiatePurchase("com.helu.1001");
        }
    }

    #region IStoreListener接口方法

    //当初始化失败时
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("初始化失败 " + error);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_Controller = controller;
        m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();
        // Deferred purchases are only logged, and no result is sent to OpenIABEventManager for
        // them.
        m_AppleExtensions.RegisterPurchaseDeferredListener(OnDeferred);

        InternetAvailable = true;
    }

    //购买失败时调用
    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        Debug.Log("购买失败 " + i.definition.id);
        Debug.Log("购买失败原因 " + p.ToString());
        // The receiving handler ignores the string argument.
        GameObject.Find("OpenIABEventManager").SendMessage("OnPurchaseFailed", "aa");
    }
    
	//购买成功调用（回调方法）
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Debug.Log("购买成功：" + e.purchasedProduct.definition.id);
        Debug.Log("Receipt: " + e.purchasedProduct.receipt);
        GameObject.Find("OpenIABEventManager").SendMessage("OnPurchaseSucceed", "aa");
        // Returning Complete tells Unity IAP the purchase is finished, so it is not delivered
        // again on a later launch.
        return PurchaseProcessingResult.Complete;
    }

    //购买被延迟时调用（回调方法）
    void OnDeferred(Product item)
    {
        Debug.Log("Purchase deferred: " + item.definition.id);
    }

    #endregion


}
