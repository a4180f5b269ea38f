/*
 * Bridges a Unity scene to a native Android SDK through a Java wrapper class. Static methods
 * forward calls to that class, and public instance methods receive messages back from it and
 * re-raise them as static C# events. Awake must run before any callback can arrive, because it
 * registers this object's name with the wrapper. Subscribers only use the static events, so they
 * never need a reference to the receiving instance. Offer wraps a Java offer object that the
 * wrapper builds from the JSON string a callback delivers.
 */
using UnityEngine;
using System;

public class MetapsPluginAndroid : MonoBehaviour
{
    /// <summary>
    /// Raised when points are granted; the int argument is the same offer's RewardEndUser value.
    /// </summary>
    public static event Action<int, Offer> retrievePoints;
    public static event Action<Offer> finalizeOfferOnError;

    public static event Action onStartWaiting;
    public static event Action onShowDialog;
    public static event Action onNoFeaturedApplication;
    public static event Action onCancelDialog;
    public static event Action onDownloadApplication;
    public static event Action onShowDialogNotPossible;

    public static event Action<string> initializeFailed;
    public static event Action<string> launchOfferWallFailed;
    public static event Action<string> sendActionFailed;
    public static event Action<string> checkInvitationFailed;
    public static event Action<string> runInstallReportFailed;
    public static event Action<string> prepareFailed;
    public static event Action<string> showFailed;

    /// <summary>
    /// The constructor copies every field once through the Java getters, so later changes on the
    /// Java side are not seen. RewardDeveloper comes from the getter named for media.
    /// </summary>
    public class Offer
    {
        public readonly string AppId;
        public readonly string CampaignId;
        public readonly string PackageName;
        public readonly string Scenario;
        public readonly string AppName;
        public readonly int RewardEndUser;
        public readonly int RewardDeveloper;
        public readonly int OfferStatus;

        public Offer(AndroidJavaObject androidOffer)
        {
            AppId = androidOffer.Call<string>("getAppId");
            CampaignId = androidOffer.Call<string>("getCampaignId");
            PackageName = androidOffer.Call<string>("getPackageName");
            Scenario = androidOffer.Call<string>("getScenario");
            AppName = androidOffer.Call<string>("getAppName");
            RewardEndUser = androidOffer.Call<int>("getRewardForUser");
            RewardDeveloper = androidOffer.Call<int>("getRewardForMedia");
            OfferStatus = androidOffer.Call<int>("getStatus");
        }
    }

    static AndroidJavaClass factory = null;
    /// <summary>
    /// Loaded lazily and then cached, so the first static call of any kind performs the Java class
    /// lookup. That includes SdkModeProduction when it is used as an argument to Initialize.
    /// </summary>
    static AndroidJavaClass Factory
    {
        get
        {
            if (factory == null)
            {
                Debug.Log("Loading metaps unity wrapper");
                factory = new AndroidJavaClass("net.metaps.sdk.UnityWrapper");
            }
            return factory;
        }
    }

    /// <summary>
    /// The object is renamed to the type name before that name is registered, so the registered
    /// handler name and the object's name match. The name must not change afterwards.
    /// DontDestroyOnLoad keeps the receiver alive across scene loads, so callbacks still have a
    /// target.
    /// </summary>
    void Awake()
    {
        // メソッドを呼び出すにはGameObjectの名前を一致させる必要があるのでブリッジにGameObjectの名前を教えます
        name = GetType().ToString();
        SetCallbackHandler(name);
        Debug.Log("Wrapper sends message to " + name);
        DontDestroyOnLoad(this);
    }

    private static void SetCallbackHandler(string handlerName)
    {
        Factory.CallStatic("setHandlerName", handlerName);
    }

    /**
     * 本番用 or テスト用を切り替える値。
     * 本番ステージにOFFERWALLを公開する場合は本番用の、それ以外はテスト用の値を渡します。
     */
    public static int SdkModeProduction()
    {
        return Factory.CallStatic<int>("getSdkModeProductionValue");
    }

    /// <summary>
    /// Both mode getters return whatever int the wrapper defines; Sample passes the production
    /// value as the mode argument of Initialize and SendAction.
    /// </summary>
    public static int SdkModeTest()
    {
        return Factory.CallStatic<int>("getSdkModeTestValue");
    }

    /// <summary>
    /// Each public static wrapper passes its arguments unchanged to the Java static method named in
    /// the call. PrepareFeaturedAppDialog and ShowFeaturedAppDialog use the shorter Java names
    /// prepare and show.
    /// </summary>
    public static void Initialize(string clientId, string applicationId, string applicationKey, bool useReceiver, int mode)
    {
        Factory.CallStatic("initialize", clientId, applicationId, applicationKey, useReceiver, mode);
    }

    public static void LaunchOfferWall(string endUserId, string scenario)
    {
        Factory.CallStatic("launchOfferWall", endUserId, scenario);
    }

    public static void SendAction(string clientId, string applicationId, string applicationKey, int mode)
    {
        Factory.CallStatic("sendAction", clientId, applicationId, applicationKey, mode);
    }

    public static void CheckInvitation()
    {
        Factory.CallStatic("checkInvitation");
    }

    public static void RunInstallReport()
    {
        Factory.CallStatic("runInstallReport");
    }

    public static void PrepareFeaturedAppDialog(string endUserId, string scenario)
    {
        Factory.CallStatic("prepare", endUserId, scenario);
    }

    public static void ShowFeaturedAppDialog(bool useListener)
    {
        Factory.CallStatic("show", useListener);
    }


    #region native receiver
    // ここからはネイティブ側からの呼び出し

    // ポイント付与時に呼び出されます
    public void ReceiverRetrieve(string offerJsonString)
    {
        // The Java offer is built only when someone is subscribed, so with no listeners the JSON
        // is ignored and no native call is made.
        if (retrievePoints != null)
        {
            Offer offer = new Offer(Factory.CallStatic<AndroidJavaObject>("buildOfferFromJson", offerJsonString));
            retrievePoints(offer.RewardEndUser, offer);
        }
    }

    // オファーの処理に失敗した際のエラー処理の呼び出しです
    public void ReceiverFinalizeOnError(string offerJsonString)
    {
        if (finalizeOfferOnError != null)
        {
            // Unlike ReceiverRetrieve, this gets its offer from the Java method
            // finalizeOfferOnError. That native call therefore runs only when a C# subscriber
            // exists.
            Offer offer = new Offer(Factory.CallStatic<AndroidJavaObject>("finalizeOfferOnError", offerJsonString));
            finalizeOfferOnError(offer);
        }
    }
    #endregion

    #region Callback
    // ここからは FeaturedAppDialog の Callback

    public void FeaturedAppDialogOnStartWaiting()
    {
        // Each dialog callback only raises its event; the null check avoids a
        // NullReferenceException when no handler is attached.
        if (onStartWaiting != null) onStartWaiting();
    }

    public void FeaturedAppDialogOnShowDialog()
    {
        if (onShowDialog != null) onShowDialog();
    }

    public void FeaturedAppDialogOnNoFeaturedApplication()
    {
        if (onNoFeaturedApplication != null) onNoFeaturedApplication();
    }

    public void FeaturedAppDialogOnCancelDialog()
    {
        if (onCancelDialog != null) onCancelDialog();
    }

    public void FeaturedAppDialogOnDownloadApplication()
    {
        if (onDownloadApplication != null) onDownloadApplication();
    }

    public void FeaturedAppDialogOnShowDialogNotPossible()
    {
        if (onShowDialogNotPossible != null) onShowDialogNotPossible();
    }

    #endregion

    #region error callback

    /// <summary>
    /// The string from native code is forwarded unchanged to subscribers of the matching event.
    /// </summary>
    public void InitializeFailed(string stackTrace)
    {
        if (initializeFailed != null) initializeFailed(stackTrace);
    }


    public void LaunchOfferWallFailed(string stackTrace)
    {
        if (launchOfferWallFailed != null) launchOfferWallFailed(stackTrace);
    }

    public void SendActionFailed(string stackTrace)
    {
        if (sendActionFailed != null) sendActionFailed(stackTrace);
    }

    public void CheckInvitationFailed(string stackTrace)
    {
        if (checkInvitationFailed != null) checkInvitationFailed(stackTrace);
    }

    public void RunInstallReportFailed(string stackTrace)
    {
        if (runInstallReportFailed != null) runInstallReportFailed(stackTrace);
    }

    public void PrepareFailed(string stackTrace)
    {
        if (prepareFailed != null) prepareFailed(stackTrace);
    }

    public void ShowFailed(string stackTrace)
    {
        if (showFailed != null) showFailed(stackTrace);
    }
    #endregion
}
