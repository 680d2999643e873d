// Stand-in for Unity IAP (UnityEngine.Purchasing): a store on this machine that answers unpaid, unless a test sets paid.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing;

public enum ProductType { Consumable, NonConsumable, Subscription }
public enum InitializationFailureReason { PurchasingUnavailable }
public enum PurchaseProcessingResult { Complete }
public enum PurchaseFailureReason { PaymentDeclined }
public class Product { }
public class PurchaseEventArgs { }
public class StandardPurchasingModule
{
    public static StandardPurchasingModule Instance() => new();
}
public class IDs : Dictionary<string, string> { }
public static class GooglePlay
{
    public const string Name = "GooglePlay";
}

public interface IStoreListener
{
    void OnInitializeFailed(InitializationFailureReason error);
    PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
    void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    void OnInitialized(IStoreController controller, IExtensionProvider extensions);
}

public interface IStoreController
{
    void InitiatePurchase(string productId);
}

public interface IExtensionProvider
{
    T GetExtension<T>();
}

public interface IAppleExtensions
{
    void RegisterPurchaseDeferredListener(Action<Product> callback);
}

public class ConfigurationBuilder
{
    internal HashSet<string> products = new();

    public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new();
    public void AddProduct(string id, ProductType type, IDs storeIDs) => products.Add(id);
}

public class UnityPurchasing : IStoreController, IExtensionProvider, IAppleExtensions
{
    // Only a test's own call sets this.
    public static bool paid;
    private IStoreListener listener;
    private ConfigurationBuilder builder;

    /// <summary>
    /// Answers at once inside this call and fails only when internetReachability is NotReachable.
    /// Unity IAP answers later, from the store.
    /// </summary>
    public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
    {
        UnityPurchasing store = new() { listener = listener, builder = builder };
        if (Application.internetReachability == NetworkReachability.NotReachable)
            listener.OnInitializeFailed(InitializationFailureReason.PurchasingUnavailable);
        else
            listener.OnInitialized(store, store);
    }

    public void InitiatePurchase(string productId)
    {
        if (paid && builder.products.Contains(productId))
            listener.ProcessPurchase(new PurchaseEventArgs());
        else
            listener.OnPurchaseFailed(new Product(), PurchaseFailureReason.PaymentDeclined);
    }

    /// <summary>
    /// Casts itself to T, so any T this class doesn't implement throws InvalidCastException.
    /// </summary>
    public T GetExtension<T>() => (T)(object)this;
    public void RegisterPurchaseDeferredListener(Action<Product> callback) { }
}
