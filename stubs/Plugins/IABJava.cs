// Stand-in for the Android in-app billing plugin's Java side (the store's billing service), which
// IABAndroid calls: init, purchaseProduct, restoreTransactions, enableLogging, stopBillingService.
// It answers as the plugin does, with messages to the IABAndroidManager object: billing is supported,
// nothing is there to restore, and a purchase is cancelled by the buyer unless a test set
// Billing.NextPurchasePaid.
using LitJson;
using UnityEngine;

public static class IABJava
{
    public static void Register()
    {
        string cls = IABAndroid.JavaClass;
        AndroidJavaObject.Register(cls, "init", a => { Send("billingSupported", "true"); return null; });
        AndroidJavaObject.Register(cls, "purchaseProduct", a =>
        {
            JsonData d = new JsonData();
            d["productId"] = a.Length > 0 && a[0] != null ? a[0].ToString() : string.Empty;
            d["developerPayload"] = a.Length > 1 && a[1] != null ? a[1].ToString() : string.Empty;
            Send(Billing.TakePaid() ? "purchaseSucceeded" : "purchaseCancelled", d.ToJson());
            return null;
        });
        AndroidJavaObject.Register(cls, "restoreTransactions", a => { Send("transactionsRestored", string.Empty); return null; });
        AndroidJavaObject.Register(cls, "enableLogging", a => null);
        AndroidJavaObject.Register(cls, "stopBillingService", a => { Debug.Log("IABPlugin: billing service stopped"); return null; });
    }

    static void Send(string method, string arg)
    {
        Engine.SendMessageLater(IABAndroidManager.ObjectName, method, arg);
    }
}
