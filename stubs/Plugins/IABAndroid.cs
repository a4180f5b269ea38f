// Stand-in for the Android in-app billing plugin's C# side (IABAndroid): the calls the game makes,
// handed to the plugin's Java class (IABJava here). Its answers come back as messages to the
// IABAndroidManager object, which this class makes when the scene has none.
using UnityEngine;

public static class IABAndroid
{
    public const string JavaClass = "com.iab.IABPlugin";

    static AndroidJavaObject Plugin
    {
        get
        {
            if (GameObject.Find(IABAndroidManager.ObjectName) == null)
                new GameObject(IABAndroidManager.ObjectName).AddComponent<IABAndroidManager>();
            return new AndroidJavaClass(JavaClass);
        }
    }

    public static void init(string publicKey)
    {
        Plugin.Call("init", publicKey);
    }

    public static void purchaseProduct(string productId)
    {
        purchaseProduct(productId, string.Empty);
    }

    public static void purchaseProduct(string productId, string developerPayload)
    {
        Plugin.Call("purchaseProduct", productId, developerPayload);
    }

    public static void restoreTransactions()
    {
        Plugin.Call("restoreTransactions");
    }

    public static void enableLogging(bool shouldEnable)
    {
        Plugin.Call("enableLogging", shouldEnable);
    }

    public static void stopBillingService()
    {
        Plugin.Call("stopBillingService");
    }
}
