/*
 * Shows the plugin in event-driven use: Awake subscribes handlers to every static event, Start
 * initializes the SDK and sends an action, and OnDisable removes the same handlers. Every handler
 * only prepends a line to infoLabel through writeLog.
 */
using UnityEngine;

public class Sample : MonoBehaviour
{
    private string clientId = "YOUR_CLIENT_ID";
    private string applicationId = "YOUR_APPLICATION_ID";
    private string applicationKey = "YOUR_APPLICATION_KEY";
    private string endUserId = "testEndUserId";
    private string scenario = "testScenario";
    private string infoLabel = string.Empty;

    void Start()
    {

        if (Application.platform == RuntimePlatform.Android)
        {
            // On Android the current thread is attached to the Java VM before Initialize and
            // SendAction make their first JNI calls.
            AndroidJNI.AttachCurrentThread();
        }

        // 初期化
        writeLog("initialization");
        // SdkModeProduction is called once for each call, crossing into Java each time. Both calls
        // use the same three credentials.
        MetapsPluginAndroid.Initialize(clientId, applicationId, applicationKey, true, MetapsPluginAndroid.SdkModeProduction());
        MetapsPluginAndroid.SendAction(clientId, applicationId, applicationKey, MetapsPluginAndroid.SdkModeProduction());
    }

    /// <summary>
    /// Runs the remaining SDK calls in this order: prepare the featured app dialog for this user
    /// and scenario, launch the offer wall, then show the dialog with true for useListener.
    /// </summary>
    private void tempoccur()
    {
        MetapsPluginAndroid.PrepareFeaturedAppDialog(endUserId, scenario);
        MetapsPluginAndroid.LaunchOfferWall(endUserId, scenario);
        MetapsPluginAndroid.ShowFeaturedAppDialog(true);
    }

    
    void Awake()
    {
        writeLog("Awake");

        // Because Awake runs before Start, these handlers are already attached when Start issues
        // the first SDK calls.
        MetapsPluginAndroid.retrievePoints += MetapsRetrivePoints;
        MetapsPluginAndroid.finalizeOfferOnError += MetapsFinalizeOfferOnError;

        MetapsPluginAndroid.onStartWaiting += MetapsOnStartWaiting;
        MetapsPluginAndroid.onShowDialog += MetapsOnShowDialog;
        MetapsPluginAndroid.onNoFeaturedApplication += MetapsOnNoFeaturedApplication;
        MetapsPluginAndroid.onCancelDialog += MetapsOnCancelDialog;
        MetapsPluginAndroid.onDownloadApplication += MetapsOnDownloadApplication;
        MetapsPluginAndroid.onShowDialogNotPossible += MetapsOnShowDialogNotPossible;

        // One handler serves all seven failure events, so the logged stack trace is the only clue
        // to which call failed.
        MetapsPluginAndroid.initializeFailed += MetapsFailureProcessing;
        MetapsPluginAndroid.launchOfferWallFailed += MetapsFailureProcessing;
        MetapsPluginAndroid.sendActionFailed += MetapsFailureProcessing;
        MetapsPluginAndroid.checkInvitationFailed += MetapsFailureProcessing;
        MetapsPluginAndroid.runInstallReportFailed += MetapsFailureProcessing;
        MetapsPluginAndroid.prepareFailed += MetapsFailureProcessing;
        MetapsPluginAndroid.showFailed += MetapsFailureProcessing;
    }
    
    void Update()
    {
    }

    void OnDisable()
    {
        writeLog("OnDisable");
        // Removes exactly the handlers added in Awake, because the static events would otherwise
        // keep referencing this component after it is disabled or destroyed.
        MetapsPluginAndroid.retrievePoints -= MetapsRetrivePoints;
        MetapsPluginAndroid.finalizeOfferOnError -= MetapsFinalizeOfferOnError;

        MetapsPluginAndroid.onStartWaiting -= MetapsOnStartWaiting;
        MetapsPluginAndroid.onShowDialog -= MetapsOnShowDialog;
        MetapsPluginAndroid.onNoFeaturedApplication -= MetapsOnNoFeaturedApplication;
        MetapsPluginAndroid.onCancelDialog -= MetapsOnCancelDialog;
        MetapsPluginAndroid.onDownloadApplication -= MetapsOnDownloadApplication;
        MetapsPluginAndroid.onShowDialogNotPossible -= MetapsOnShowDialogNotPossible;

        MetapsPluginAndroid.initializeFailed -= MetapsFailureProcessing;

        MetapsPluginAndroid.launchOfferWallFailed -= MetapsFailureProcessing;
        MetapsPluginAndroid.sendActionFailed -= MetapsFailureProcessing;
        MetapsPluginAndroid.checkInvitationFailed -= MetapsFailureProcessing;
        MetapsPluginAndroid.runInstallReportFailed -= MetapsFailureProcessing;
        MetapsPluginAndroid.prepareFailed -= MetapsFailureProcessing;
        MetapsPluginAndroid.showFailed -= MetapsFailureProcessing;
    }

    /// <summary>
    /// points is the offer's RewardEndUser, as passed by ReceiverRetrieve.
    /// </summary>
    public void MetapsRetrivePoints(int points, MetapsPluginAndroid.Offer offer)
    {
        writeLog("Points retrieved " + points + " from " + offer.AppName);       
    }

    public void MetapsFinalizeOfferOnError(MetapsPluginAndroid.Offer offer)
    {
       
        writeLog("Error with " + offer.AppName);
    }

    // ここからは FeaturedAppDialog relative の Callback
    public void MetapsOnStartWaiting()
    {
        writeLog("Start waiting featured app");
    }

    public void MetapsOnShowDialog()
    {
        writeLog("Show featured app");
    }

    public void MetapsOnNoFeaturedApplication()
    {
        writeLog("No featured app");
    }

    public void MetapsOnCancelDialog()
    {
        writeLog("Featured app dialog canceled");
    }

    public void MetapsOnDownloadApplication()
    {
        writeLog("Download on Featured app dialog");
    }

    public void MetapsOnShowDialogNotPossible()
    {
        writeLog("Featured app dialog can't be shown");
    }

    public void MetapsFailureProcessing(string stackTrace)
    {
        // エラー処理
        writeLog("Error in Metaps Wrapper " + stackTrace);
    }

    /// <summary>
    /// Prepends, so the newest entry comes first. After Awake and then Start's first log, infoLabel
    /// reads "initialization", a newline, "Awake", a newline.
    /// </summary>
    private void writeLog(string log)
    {
        infoLabel = log + "\n" + infoLabel;

    }
}
