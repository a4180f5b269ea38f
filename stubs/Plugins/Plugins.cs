// Stand-in for the Android plugins' Java side as a whole: Plugins.Register() hands every SDK's Java
// side to the engine's AndroidJavaClass stand-in (zalvanor sign-in and points billing, the T store
// plugin, the billing plugin IABAndroid talks to, the Metaps offer wall). The player calls it once at
// start. Billing is the stores' payment step that every billing stand-in asks: unpaid (the buyer
// cancels) unless a test set NextPurchasePaid, which only tests do; it is spent by the next purchase.
public static class Plugins
{
    public static void Register()
    {
        ZalvanorJava.Register();
        TstoreJava.Register();
        IABJava.Register();
        MetapsJava.Register();
    }
}

public static class Billing
{
    /// <summary>Set by a test only: the next purchase, in whichever store, is paid.</summary>
    public static bool NextPurchasePaid = false;

    /// <summary>Whether this purchase is paid; spends the test's flag.</summary>
    public static bool TakePaid()
    {
        bool paid = NextPurchasePaid;
        NextPurchasePaid = false;
        return paid;
    }
}
