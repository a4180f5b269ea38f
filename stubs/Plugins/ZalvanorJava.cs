// Stand-in for the zalvanor SDK's Java side (sign-in and points billing), which zalvanor.cs reaches
// through the activity: init, login, getPlayerInfo, bind, logout, billing, purchaseWithPoints. Each
// answers as the SDK does, with UnitySendMessage("zalvanor", "result", text): a code first ("200"
// done, "204" the account is already bound, "482:SUCCESS:key" paid, "483" cancelled), or for
// getPlayerInfo the player info lines that Page_Login parses ("state:2", "soc-user-id:..",
// "user-platform-id:..", "session-key:..", "state:0" while signed out).
// The account is a local one kept in the run's persistent folder, so a second start is the same
// player. No sign-in service is rebuilt, and points are never spent: a purchase or a top-up answers
// cancelled unless a test set Billing.NextPurchasePaid.
using System;
using System.IO;
using UnityEngine;

public static class ZalvanorJava
{
    public const string ObjectName = "zalvanor";

    static bool s_bSignedIn = false;
    static string s_sSessionKey = string.Empty;

    public static void Register()
    {
        string act = AndroidJavaObject.Activity;
        AndroidJavaObject.Register(act, "init", a => { SignIn(); Answer("200:init"); return null; });
        AndroidJavaObject.Register(act, "login", a => { SignIn(); Answer("200:login"); return null; });
        AndroidJavaObject.Register(act, "logout", a => { s_bSignedIn = false; Answer("200:logout"); return null; });
        AndroidJavaObject.Register(act, "bind", a => { Answer("204:bind"); return null; });
        AndroidJavaObject.Register(act, "getPlayerInfo", a => { Answer(PlayerInfo()); return null; });
        AndroidJavaObject.Register(act, "billing", a => { Answer("483:CANCEL"); return null; });
        AndroidJavaObject.Register(act, "purchaseWithPoints", a =>
        {
            if (Billing.TakePaid())
                Answer("482:SUCCESS:ZV" + Guid.NewGuid().ToString("N"));
            else
                Answer("483:CANCEL");
            return null;
        });
    }

    static void Answer(string text)
    {
        Engine.SendMessageLater(ObjectName, "result", text);
    }

    static void SignIn()
    {
        s_bSignedIn = true;
        s_sSessionKey = Guid.NewGuid().ToString("N");
    }

    static string PlayerInfo()
    {
        if (!s_bSignedIn)
            return "state:0";
        string id = AccountId();
        return "state:2\nsoc-user-id:" + id + "\nuser-platform-id:" + id + "\nsession-key:" + s_sSessionKey;
    }

    /// <summary>The device's local account: made on the first sign-in, then read back.</summary>
    static string AccountId()
    {
        string path = Path.Combine(Application.persistentDataPath, "zalvanor_account.txt");
        if (File.Exists(path))
            return File.ReadAllText(path).Trim();
        string id = "ZV" + new System.Random().Next(1000000, 10000000).ToString();
        File.WriteAllText(path, id);
        return id;
    }
}
