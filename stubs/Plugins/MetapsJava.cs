// Stand-in for the Metaps offer wall SDK's Java side (net.metaps.sdk.UnityWrapper), which
// MetapsPluginAndroid calls: setHandlerName, the SDK mode values, initialize, sendAction,
// checkInvitation, runInstallReport, launchOfferWall, prepare, show, buildOfferFromJson,
// finalizeOfferOnError. No Metaps server is reached from here: initialize and sendAction log what
// they were given and answer the handler, as the SDK does when its request fails, InitializeFailed
// and SendActionFailed with the reason. There are no offers here: the wall and the featured-app
// dialog answer, to the handler object named by setHandlerName, that nothing can be shown, and no
// points are ever granted. An offer built from JSON (appId, campaignId, packageName, scenario,
// appName, rewardForUser, rewardForMedia, status) answers its getters from that JSON.
using System;
using LitJson;
using UnityEngine;

public static class MetapsJava
{
    public const string JavaClass = "net.metaps.sdk.UnityWrapper";
    public const string OfferClass = "net.metaps.sdk.Offer";

    static string s_sHandler = "MetapsPluginAndroid";
    static JsonData s_Offer = null;

    public static void Register()
    {
        string cls = JavaClass;
        AndroidJavaObject.Register(cls, "setHandlerName", a => { s_sHandler = a[0].ToString(); return null; });
        AndroidJavaObject.Register(cls, "getSdkModeProductionValue", a => 0);
        AndroidJavaObject.Register(cls, "getSdkModeTestValue", a => 1);
        AndroidJavaObject.Register(cls, "initialize", a => Request("initialize", "InitializeFailed", a));
        AndroidJavaObject.Register(cls, "sendAction", a => Request("sendAction", "SendActionFailed", a));
        AndroidJavaObject.Register(cls, "checkInvitation", a => null);
        AndroidJavaObject.Register(cls, "runInstallReport", a => null);
        AndroidJavaObject.Register(cls, "launchOfferWall", a => { Send("LaunchOfferWallFailed", "no offer wall"); return null; });
        AndroidJavaObject.Register(cls, "prepare", a => { Send("FeaturedAppDialogOnNoFeaturedApplication", string.Empty); return null; });
        AndroidJavaObject.Register(cls, "show", a => { Send("FeaturedAppDialogOnShowDialogNotPossible", string.Empty); return null; });
        AndroidJavaObject.Register(cls, "buildOfferFromJson", BuildOffer);
        AndroidJavaObject.Register(cls, "finalizeOfferOnError", BuildOffer);

        // Offer getters: the offer just built (MetapsPluginAndroid.Offer reads them all at once).
        AndroidJavaObject.Register(OfferClass, "getAppId", a => Get("appId"));
        AndroidJavaObject.Register(OfferClass, "getCampaignId", a => Get("campaignId"));
        AndroidJavaObject.Register(OfferClass, "getPackageName", a => Get("packageName"));
        AndroidJavaObject.Register(OfferClass, "getScenario", a => Get("scenario"));
        AndroidJavaObject.Register(OfferClass, "getAppName", a => Get("appName"));
        AndroidJavaObject.Register(OfferClass, "getRewardForUser", a => GetInt("rewardForUser"));
        AndroidJavaObject.Register(OfferClass, "getRewardForMedia", a => GetInt("rewardForMedia"));
        AndroidJavaObject.Register(OfferClass, "getStatus", a => GetInt("status"));
    }

    /// <summary>A call that needs the Metaps server (client id, application id, key, ..., mode last).</summary>
    static object Request(string call, string failed, object[] a)
    {
        Debug.Log("Metaps " + call + ": client " + a[0] + ", application " + a[1] + ", mode " + a[a.Length - 1]);
        Send(failed, "net.metaps.sdk.MetapsException: " + call + " " + a[0] + "/" + a[1] + ": no Metaps server reachable");
        return null;
    }

    static object BuildOffer(object[] a)
    {
        s_Offer = JsonMapper.ToObject(a[0].ToString());
        return new AndroidJavaObject(OfferClass);
    }

    static string Get(string key)
    {
        if (s_Offer == null || !s_Offer.IsObject || !s_Offer.ContainsKey(key) || s_Offer[key] == null)
            return string.Empty;
        return s_Offer[key].ToString();
    }

    static object GetInt(string key)
    {
        int n;
        return int.TryParse(Get(key), out n) ? n : 0;
    }

    static void Send(string method, string arg)
    {
        Engine.SendMessageLater(s_sHandler, method, arg);
    }
}
