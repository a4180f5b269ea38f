// Stand-in for the T store billing plugin's Java side, which TstoreEventListener reaches through the
// activity: initIAP, _popPurchaseDlg (the purchase window), _sendItemAuth, _sendItemWholeAuth,
// _sendItemUse. The purchase window answers as the plugin does, UnitySendMessage
// ("TstoreEventListener", "ItemBuyComplete", "C") when the buyer cancels: always, unless a test set
// Billing.NextPurchasePaid ("S"). No purchase is on record, so the queries answer nothing.
using UnityEngine;

public static class TstoreJava
{
    public const string ObjectName = "TstoreEventListener";

    public static void Register()
    {
        string act = AndroidJavaObject.Activity;
        AndroidJavaObject.Register(act, "initIAP", a => null);
        AndroidJavaObject.Register(act, "_popPurchaseDlg", a =>
        {
            Engine.SendMessageLater(ObjectName, "ItemBuyComplete", Billing.TakePaid() ? "S" : "C");
            return null;
        });
        AndroidJavaObject.Register(act, "_sendItemAuth", a => null);
        AndroidJavaObject.Register(act, "_sendItemWholeAuth", a => null);
        AndroidJavaObject.Register(act, "_sendItemUse", a => null);
    }
}
