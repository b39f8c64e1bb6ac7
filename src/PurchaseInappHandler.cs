/*
 * Keeps one store handler alive across scenes. In Awake it registers every sku in products with
 * Unity IAP as a consumable. Each purchase is passed to the shop listener that was set last. Until
 * OnInitialized stores the controller, Purchase only logs, so early calls are dropped rather than
 * queued. ProcessPurchase returns Complete even when no listener is set, and the listener is never
 * told which sku was bought.
 */
using listener;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Sells the coin packs through the store. A completed purchase is reported to the listener set
/// by the shop that is open.
/// </summary>
public class PurchaseInappHandler : MonoBehaviour, IStoreListener
{
    public static PurchaseInappHandler Instance
    {
        get
        {
            // FindObjectOfType covers a caller that reads Instance before Awake has run; when no
            // handler is in the scene, it gives null.
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<PurchaseInappHandler>();
            }
            return mInstance;
        }
    }

    private static PurchaseInappHandler mInstance = null;

    // The store skus, set by the scene.
    public string[] products;

    private IStoreController controller;
    private shopcoinsListener shopcoinListener;

    void Awake()
    {
        // A copy in a later scene destroys itself before it reaches store setup, so Initialize
        // runs only for the first handler.
        if (mInstance != null && mInstance != this)
        {
            Destroy(gameObject);
            return;
        }

        mInstance = this;
        DontDestroyOnLoad(gameObject);

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (var sku in products)
        {
            builder.AddProduct(sku, ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public void setShopcoinListner(shopcoinsListener l)
    {
        shopcoinListener = l;
    }

    public void Purchase(string sku)
    {
        if (controller == null)
        {
            Debug.Log("Purchase not initialized: " + sku);
            return;
        }
        controller.InitiatePurchase(sku);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Purchase init failed: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        if (shopcoinListener != null)
        {
            shopcoinListener.onSuccessPurchase();
        }
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product p, PurchaseFailureReason r)
    {
        Debug.Log("Purchase failed: " + p.definition.id + " " + r);
    }
}
