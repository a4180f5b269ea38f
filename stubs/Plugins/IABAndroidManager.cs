// Stand-in for the Android in-app billing plugin's event side (IABAndroidManager): the object the
// plugin's Java side sends its answers to, raising the events IABAndroidEventListener listens to.
// A purchase answer is JSON: {"productId":..,"developerPayload":..}.
using System;
using System.Collections;
using LitJson;
using UnityEngine;

/// <summary>
/// Turns the plugin's string messages into static events: "true" reports billing as supported, and
/// a purchase's JSON is read for productId and developerPayload, but only when the event has a
/// subscriber.
/// </summary>
public class IABAndroidManager : MonoBehaviour
{
    public const string ObjectName = "IABAndroidManager";

    public static event Action<bool> billingSupportedEvent;
    public static event Action<Hashtable> purchaseSignatureVerifiedEvent;
    public static event Action<Hashtable> purchaseSignatureVerificationFailedEvent;
    public static event Action<string, string> purchaseSucceededEvent;
    public static event Action<string, string> purchaseCancelledEvent;
    public static event Action<string, string> confirmationFailedEvent;
    public static event Action<string, string> purchaseRefundedEvent;
    public static event Action<string, string> purchaseFailedEvent;
    public static event Action transactionsRestoredEvent;
    public static event Action<string> transactionRestoreFailedEvent;

    public void billingSupported(string supported)
    {
        if (billingSupportedEvent != null)
            billingSupportedEvent(supported == "true");
    }

    public void purchaseSucceeded(string json)
    {
        Raise(purchaseSucceededEvent, json);
    }

    public void purchaseCancelled(string json)
    {
        Raise(purchaseCancelledEvent, json);
    }

    public void transactionsRestored(string empty)
    {
        if (transactionsRestoredEvent != null)
            transactionsRestoredEvent();
    }

    static void Raise(Action<string, string> evt, string json)
    {
        if (evt == null)
            return;
        JsonData d = JsonMapper.ToObject(json);
        evt(d["productId"].ToString(), d["developerPayload"].ToString());
    }
}
