// The player's stand-in for the game's scenes, which are Unity assets and not written here: the
// objects of each scene are blank placeholders carrying the game's classes, and the run's data folder
// gets the files the app ships (the SQLite databases built from data/, APPVERSION.txt).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Data.Sqlite;
using UnityEngine;

public static class Scene
{
    /// <summary>The first scene: the classes the loading flow reaches by `instance`.</summary>
    public static readonly string[] LoadingScene =
    {
        "GameManager", "dbAccess", "CMData", "SoundManager", "SoundManager_TW", "ServerManager",
        "DownLoadAssetBudle", "zalvanor", "LoadingPop", "LoadExitPop", "ServerCheckPop", "NewDownloadDataPopControl",
        "Optimization", "LoadingControl", "MetapsPluginAndroid", "Sample",
    };

    /// <summary>
    /// The billing plugin's test screen (IABUIManager's GUI buttons, the plugin's listener) and the
    /// classes the listener reaches by `instance`.
    /// </summary>
    public static readonly string[] IABTestScene =
    {
        "IABUIManager", "IABAndroidEventListener", "GameManager", "UIManager", "ShopCrystalBuyControl", "ServerManager",
    };

    /// <summary>MainScene, loaded additively by LoadingControl: the managers, pages and popups.</summary>
    public static readonly string[] MainScene =
    {
        "UIManager", "PageManager", "VoiceManager", "InventoryManager", "SkillManager", "MissionQuestManager", "ShopManager",
        "ResultDataManager", "SaveLoadManager", "PartyManager", "MercenaryManager", "FriendManager", "ExptableManager",
        "Page_StandBy", "Page_Login", "Page_SelectMainChar", "Page_Home", "Page_MainBtn", "Page_CommonMenuBtnList",
        "Page_HeroListBox", "Page_HeroInfo", "Page_Gacha", "Page_Levelup", "Page_Evolve", "Page_MailBox", "Page_FriendList",
        "Page_PartyInfo", "Page_ETC", "ShopCrystalBuyControl", "ShopManaRecuControl", "ShopInvenExtendControl",
        "MissionListPanelControl", "SpecialMissionListPanelControl", "QuestPanelContol", "MercenaryPanelControl",
        "PartyBossPanelControl", "PlayerPanelControl", "ResultPanelControl", "MenuQuickMenuPop",
        "MenuGameLoadPop", "MenuItemBuyPop", "InventoryWarringPop", "MaxInvenOverPop", "ItemResultPop", "WatchResultPop",
        "ShopResultErrorPop", "FriendAddMercRewardPop", "TstoreEventListener", "Android_Debugtest", "EnemyManager",
        "ReviewWritePop",
    };

    /// <summary>
    /// The battle's UI, the prefab "GameUI" that the game instantiates from Resources when a battle starts
    /// and destroys when it ends: one root carrying the battle's classes (its popups are GameUIManager's).
    /// </summary>
    public static readonly string[] GameUI = { "mg_dungeon", "mg_puzzle_cross", "GameUIManager", "PlayerBuffManager" };

    /// <summary>Empties the engine, lays out the run's folder and loads the first scene.</summary>
    public static void Start(string runDir)
    {
        Engine.Reset(runDir);
        GameServer.Server.Start(int.Parse(Engine.Setting("server_port", "18080")), Engine.Setting("server_state", Path.Combine(Engine.RunDir, "Server")));
        Engine.LevelLoader = level => Load(MainScene);
        Engine.Prefabs["GameUI"] = root => Engine.LoadObjects(() => { foreach (string name in GameUI) root.AddComponent(Engine.FindType(name)); }, Place);
        Plugins.Register();
        // the battle's slots that the scene gives: buff and debuff icons, stones, bubble effects, party and drop thumbnails
        Engine.ArrayLengths["PlayerAreaControl.m_PlayerBuffSprList"] = 5;
        Engine.ArrayLengths["EnemyControl.m_EnemyDebuffSprList"] = 6;
        Engine.ArrayLengths["RuneBoxControl.StoneTexture"] = 6;
        Engine.ArrayLengths["battle_MoveBomb.BallEffect"] = 6;
        Engine.ArrayLengths["GameUIManager.MapMat"] = 5;
        Engine.ArrayLengths["PlayerAreaControl.FeverMat"] = 2;
        Engine.ArrayLengths["PartyBossPanelControl.HeroThumnailList"] = 6;
        Engine.ArrayLengths["ResultPanelControl.Stone_Spr"] = 20;
        Engine.ArrayLengths["ResultPanelControl.Hero_Thumnail"] = 20;
        BuildDatabase("SHDB", "SHDB.db");
        BuildDatabase("SHDB_SAVE", "SHDB_SAVE.db");
        string assets = Path.Combine(Application.dataPath, "Plugins", "Android", "assets");
        Directory.CreateDirectory(assets);
        Directory.CreateDirectory(Path.Combine(Application.dataPath, "assetbundle"));
        File.Copy(Path.Combine(Engine.DataDir, "APPVERSION.txt"), Path.Combine(assets, "APPVERSION.txt"), true);
        // the setting `scene` names the first scene; the billing test screen wires nothing to its objects' fields
        if (Engine.Setting("scene", "LoadingScene") == "IABTestScene") Load(IABTestScene, false);
        else Load(LoadingScene);
    }

    /// <summary>Ends the run: the game server stand-in stops.</summary>
    public static void Stop() { GameServer.Server.Stop(); }

    /// <summary>Serialized fields that the scenes set, from the settings: "Class.field" -> setting.</summary>
    static readonly string[][] Fields =
    {
        new[] { "ServerManager", "mUseURL", "server_url" },
        new[] { "NewDownloadDataPopControl", "Watch", null },   // no watch lies on the loading screen
        // the battle's UI ("GameUI") is put at the root, wherever the battle starts (the party panel is put away then)
        new[] { "PartyBossPanelControl", "GameUITarget", null },
        new[] { "UIManager", "GameUITarget", null },
        new[] { "SaveLoadManager", "GameUITarget", null },
        // the e-mail popup's inputs submit nothing (the page's OnSubmit reads the nickname): its login button sends
        new[] { "Page_Login/mObj_EmailInput", "functionName", null },
        new[] { "Page_Login/mObj_EmailPassInput", "functionName", null },
        // the shop popups each answer the page that holds them ("Page/field" is the popup's object)
        new[] { "ShopManaRecuControl/ManaRecuPop", "PartyBossCon", null },
        new[] { "ShopManaRecuControl/CrystalBuyPop", "ShopInvenExtendCon", null },
        new[] { "ShopInvenExtendControl/InvenExtendPop", "InvenWarring", null },
        new[] { "InventoryWarringPop/CrystralBuyPop", "ShopInvenExtendCon", null },
        new[] { "InventoryWarringPop/CrystralBuyPop", "ShopManaRecuCon", null },
        new[] { "InventoryWarringPop/InvenExtendPop", "ShopInvenExtendCon", null },
        new[] { "PartyBossPanelControl/ManaRecuPop", "ShopManaRecuCon", null },
        new[] { "PartyBossPanelControl/CrystalBuyPop", "ShopInvenExtendCon", null },
        new[] { "PartyBossPanelControl/CrystalBuyPop", "ShopManaRecuCon", null },
        new[] { "PartyBossPanelControl/CrystalBuyPop", "InvenWarring", null },
    };

    /// <summary>Fields that the scene points at another of its objects: { class, field, object }.</summary>
    static readonly string[][] Links =
    {
        new[] { "ResultPanelControl", "ReviewWriteCon", "ReviewWritePop" },
    };

    /// <summary>Creates a placeholder object (or a bare one, whose fields stay empty) for each class of the list that the game has.</summary>
    public static void Load(string[] classes, bool placeholders = true)
    {
        System.Reflection.Assembly.Load("Game");
        Engine.LoadObjects(() =>
        {
            foreach (string name in classes)
            {
                Type t = Engine.FindType(name);
                if (t == null || Engine.Objects().Any(g => g.name == name)) continue;
                GameObject go = placeholders ? Engine.Placeholder(name) : new GameObject(name);
                go.AddComponent(t);
            }
        }, Place);
    }

    /// <summary>
    /// Buttons the scene wires to a handler: { class, Controller_Button field, target object, function,
    /// parameter }. The main tabs go to PageManager.Click_MainBtn with the page each lights
    /// (Page_MainBtn.BtnActive_All).
    /// </summary>
    static readonly string[][] Buttons =
    {
        new[] { "Page_MainBtn", "mBtn_Mission", "PageManager", "Click_MainBtn", "gomainpage_home" },
        new[] { "Page_MainBtn", "mBtn_Hero", "PageManager", "Click_MainBtn", "gomainpage_play" },
        new[] { "Page_MainBtn", "mBtn_Shop", "PageManager", "Click_MainBtn", "gomainpage_hero" },
        new[] { "Page_MainBtn", "mBtn_Gacha", "PageManager", "Click_MainBtn", "gomainpage_shop" },
        new[] { "Page_MainBtn", "mBtn_Friend", "PageManager", "Click_MainBtn", "gomainpage_gacha" },
        new[] { "Page_MainBtn", "mBtn_Etc", "PageManager", "Click_MainBtn", "gomainpage_etc" },
        // The pages no tab lights (PageManager.Click_MainBtn routes them): buttons of the scene, not fields.
        new[] { "Page_MainBtn", "mBtn_Mail", "PageManager", "Click_MainBtn", "gomainpage_mail" },
        new[] { "Page_MainBtn", "mBtn_FriendList", "PageManager", "Click_MainBtn", "gomainpage_friend" },
        // The option popup's switches call the popup itself (target null: the component's own object).
        new[] { "Obj_OptionPopup", "mbtn_BGM_on", null, "ClickBGM_On", "" },
        new[] { "Obj_OptionPopup", "mbtn_BGM_off", null, "ClickBGM_Off", "" },
        new[] { "Obj_OptionPopup", "mbtn_EffectM_on", null, "ClickEffectM_On", "" },
        new[] { "Obj_OptionPopup", "mbtn_EffectM_off", null, "ClickEffectM_Off", "" },
        new[] { "Obj_OptionPopup", "mbtn_AutoSkill_on", null, "ClickAutoSkill_On", "" },
        new[] { "Obj_OptionPopup", "mbtn_AutoSkill_off", null, "ClickAutoSkill_Off", "" },
        new[] { "Obj_OptionPopup", "mbtn_Help_on", null, "ClickHelp_On", "" },
        new[] { "Obj_OptionPopup", "mbtn_Help_off", null, "ClickHelp_Off", "" },
    };

    /// <summary>
    /// What the scene sets on a component: the fields of the Fields list, and a popup waits off the
    /// screen at its WaitUIPosX ("the first position") until it is shown.
    /// </summary>
    static void Place(Component c)
    {
        foreach (string[] f in Fields)
            if (f[0] == c.GetType().Name || f[0].Contains("/") && Program.PathOf(c.gameObject) == f[0] && c.GetType().GetField(f[1]) != null)
            {
                FieldInfo field = c.GetType().GetField(f[1]);
                // a field the scene leaves empty has no placeholder child either
                object old = field.GetValue(c);
                GameObject child = old is Component ? ((Component)old).gameObject : old as GameObject;
                if (f[2] == null && child != null && child.transform.parent == c.transform) UnityEngine.Object.DestroyImmediate(child);
                field.SetValue(c, f[2] == null ? null : Engine.Setting(f[2], ""));
            }
        foreach (string[] l in Links)
            if (l[0] == c.GetType().Name)
            {
                FieldInfo field = c.GetType().GetField(l[1]);
                UnityEngine.Object.DestroyImmediate(((Component)field.GetValue(c)).gameObject);   // the placeholder the field got
                field.SetValue(c, GameObject.Find(l[2]).GetComponent(field.FieldType));
            }
        foreach (string[] b in Buttons)
            if (b[0] == c.GetType().Name)
                ((Controller_Button)(c.GetType().GetField(b[1])?.GetValue(c) ?? c.transform.Find(b[1]).GetComponent<Controller_Button>()))
                    .SetButtonFunction(b[2] == null ? c.gameObject : GameObject.Find(b[2]), b[3], b[4]);
        BattleScene.Place(c);
        // the loading screen's root, which LoadingControl destroys once the main scene is in: the control's object, with the exit popup
        LoadingControl loading = c as LoadingControl;
        if (loading != null)
        {
            UnityEngine.Object.DestroyImmediate(loading.MainOBJ);
            loading.MainOBJ = loading.gameObject;
            LoadExitPop.instance.transform.parent = loading.transform;
        }
        // the main tabs' sprite and label carry the names NGUI gives its widgets, 12 characters or more (Page_MainBtn.InitBtn)
        Page_MainBtn tabs = c as Page_MainBtn;
        if (tabs != null)
            foreach (Controller_Button tab in new[] { tabs.mBtn_Mission, tabs.mBtn_Hero, tabs.mBtn_Shop, tabs.mBtn_Gacha, tabs.mBtn_Friend, tabs.mBtn_Etc })
            {
                tab.mimg_btnSprite.name = "SlicedSprite (" + tab.name + ")";
                tab.mlb_Label.name = "Label (" + tab.name + ")";
            }
        var wait = c.GetType().GetField("WaitUIPosX", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        string type = c.GetType().Name;
        // the waiting overlays start where their Hide() puts them
        if (type == "LoadingPop" || type == "Page_StandBy")
            c.transform.localPosition = new Vector3(3000f, 0f, -190f);
        // a popup that a page holds in a field is shown by activating it
        if (wait == null && c.transform.parent != null && (type.EndsWith("Pop") || type.EndsWith("Popup")))
            c.gameObject.SetActive(false);
        if (wait != null && wait.FieldType == typeof(float))
        {
            Vector3 p = c.transform.localPosition;
            c.transform.localPosition = new Vector3((float)wait.GetValue(c), p.y, p.z);
        }
    }

    /// <summary>Builds a database from data/NAME/*.sql when the run has none yet, as the app ships it.</summary>
    static void BuildDatabase(string dir, string file)
    {
        string path = Path.Combine(Application.dataPath, file);
        string src = Path.Combine(Engine.DataDir, dir);
        if (File.Exists(path) || !Directory.Exists(src)) return;
        using (var con = new SqliteConnection("Data Source=" + path))
        {
            con.Open();
            foreach (string sql in Directory.GetFiles(src, "*.sql").OrderBy(f => f, StringComparer.Ordinal))
                using (var cmd = con.CreateCommand()) { cmd.CommandText = File.ReadAllText(sql); cmd.ExecuteNonQuery(); }
        }
        SqliteConnection.ClearAllPools();
    }
}
