// The scenes and prefabs the game's scripts expect, built the way the Unity editor would have
// saved them: one GameObject per manager and panel, the components the scripts read, their
// Inspector references and the child order the scripts index. Nothing here plays the game.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public static partial class Scenes
{
    /// <summary>
    /// Every Ui object gets these four components. That is why code calls
    /// GetComponent&lt;TextMeshProUGUI&gt;() or GetComponent&lt;Button&gt;() on any child without
    /// adding one first.
    /// </summary>
    static readonly Type[] Standard = { typeof(Animator), typeof(Image), typeof(Button), typeof(TextMeshProUGUI) };
    /// <summary>
    /// Entries are keyed by root name, so a second Prefab with the same name replaces the first.
    /// The table is static and lives for the whole process.
    /// </summary>
    static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

    /// <summary>Builds the named scene: the intro, else the main scene (the one the intro hands over to, and "Game").</summary>
    public static void Build(string name)
    {
        // Building is true only while objects are created. Roots are passed to Engine.Wake
        // afterwards, in the order the builder returns them.
        Engine.Building = true;
        // Any name other than "Intro" builds the main scene.
        GameObject[] roots = name == "Intro" ? BuildIntro() : BuildMain(name);
        Engine.Building = false;
        foreach (GameObject root in roots) Engine.Wake(root);
    }

    static GameObject[] BuildIntro()
    {
        GameObject intro = Ui("IntroVideo", null);
        VideoPlay play = intro.AddComponent<VideoPlay>();
        play.vp = intro.AddComponent<VideoPlayer>();
        return new[] { intro };
    }

    static GameObject[] BuildMain(string name)
    {
        // Prefabs are built on the first main-scene build and reused after that.
        if (prefabs.Count == 0) BuildPrefabs();

        GameObject gm = new GameObject("GameManager");
        GameManager manager = gm.AddComponent<GameManager>();
        GameObject canvas = new GameObject("Canvas");
        // MainPanel and RewardsPanel are siblings under Canvas.
        manager.MainPanel = Ui("MainPanel", canvas.transform, typeof(Canvas));
        manager.RewardsPanel = Ui("RewardsPanel", canvas.transform);
        // The loading, no-internet and touch overlays are children of MainPanel, so they count
        // among its screens.
        manager.loadingPanel = Ui("LoadingPanel", manager.MainPanel.transform);
        manager.noInternetAlertObject = Ui("NoInternetAlert", manager.MainPanel.transform);
        manager.noInternetAlertObject.SetActive(false);
        manager.touchesBg = Ui("TouchesBg", manager.MainPanel.transform);
        manager.touchesBg.SetActive(false);
        // Add wires Submit and Cancel before they are labelled.
        RateUs rateUs = Add<RateUs>("RateUs", manager.MainPanel.transform);
        rateUs.Submit.GetComponent<TextMeshProUGUI>().text = "Submit";
        rateUs.Cancel.GetComponent<TextMeshProUGUI>().text = "Later";
        Child("Title", rateUs.transform).GetComponent<TextMeshProUGUI>().text = "Rate Us";
        // This replaces the empty list that Wire put in `stars`. Each star has an "Off" child and
        // a hidden "On" child.
        rateUs.stars = Enumerable.Range(1, 5).Select(i => Ui("Star" + i, rateUs.transform)).ToList();
        foreach (GameObject star in rateUs.stars)
        {
            Ui("Off", star.transform);
            Ui("On", star.transform).SetActive(false);
        }
        // Both buttons start hidden, and so does the whole panel.
        rateUs.Submit.SetActive(false);
        rateUs.Cancel.SetActive(false);
        manager.rateUsPanel = rateUs.gameObject;
        manager.rateUsPanel.SetActive(false);

        GameObject audio = new GameObject("AudioManager");
        // The background music's source; the timed-word tick adds its own when first needed.
        audio.AddComponent<AudioSource>();
        audio.AddComponent<AudioManager>();

        GameObject fb = new GameObject("FBManager");
        fb.AddComponent<FBManager>();

        // The store's listing, as set up in its console for the products the game sells.
        var listing = (System.Collections.Generic.Dictionary<string, object>)MiniJSON.Json.Deserialize(System.IO.File.ReadAllText(System.IO.Path.Combine(Engine.ResourcesPath, "Data", "InApp.json")));
        // Prices are parsed with the invariant culture, so "1.99" becomes 1.99m in any locale. A
        // repeated productID overwrites the earlier price.
        foreach (System.Collections.Generic.Dictionary<string, object> product in (System.Collections.Generic.List<object>)listing["InAppInfo"])
            UnityEngine.Purchasing.UnityPurchasing.Listing[(string)product["productID"]] = decimal.Parse((string)product["priceInUSD"], System.Globalization.CultureInfo.InvariantCulture);
        GameObject iap = new GameObject("InAppPurchase");
        iap.AddComponent<InAppPurchase>();

        // Both platform fields of each pair get the same local value.
        AdsManager ads = Add<AdsManager>("AdsManager", null);
        ads.applovinKey = "local-sdk-key";
        ads.admob_Android_AppId = ads.admob_IOS_AppId = "local-app";
        ads.admob_ANDROID_BannerID = ads.admob_IOS_BannerID = "local-banner";
        ads.admob_ANDROID_Interstetail = ads.admob_IOS_Interstetail = "local-interstitial";
        ads.admob_ANDROID_RewardedVideo = ads.admob_IOS_RewardedVideo = "local-rewarded";

        GameObject db = new GameObject("ResourcesDatabase");
        ResourceDatabase database = db.AddComponent<ResourceDatabase>();
        // Each public instance field of type SpriteResource gets one sprite named after the field.
        // Each PrefabResource field gets the prefabs PrefabsOf finds for it. Fields of other types
        // are left alone.
        foreach (FieldInfo f in typeof(ResourceDatabase).GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (f.FieldType == typeof(SpriteResource))
                f.SetValue(database, new SpriteResource { sprites = new[] { new Sprite { name = f.Name } } });
            else if (f.FieldType == typeof(PrefabResource))
                f.SetValue(database, new PrefabResource { prefabs = PrefabsOf(f.Name) });
        }

        // Tools: the cheat panel, the puzzle-from-letters panel and the session-file encryptor.
        Cheat cheat = new GameObject("Cheat").AddComponent<Cheat>();
        // The three tool objects' empty references are filled the same way as the panels'.
        Wire(cheat);
        GameObject dict = new GameObject("WordGameDict");
        Wire(dict.AddComponent<WordGameDict>());
        GameObject encrypt = new GameObject("EncryptTester");
        encrypt.AddComponent<EncryptTester>();
        // The "Game" scene is the main scene with a board of its own.
        if (name == "Game") UnityEngine.Object.Instantiate(prefabs["GameBoard"], manager.MainPanel.transform, false);

        // The roots are woken in this order.
        return new[] { gm, canvas, audio, fb, iap, ads.gameObject, db, cheat.gameObject, dict, encrypt };
    }

    /// <summary>Which prefabs each ResourceDatabase field holds, by the asset names the scripts ask for.</summary>
    static GameObject[] PrefabsOf(string field)
    {
        string[] names;
        switch (field)
        {
            case "MapPrefab": names = new[] { "Map" }; break;
            case "PopUpObject": names = new[] { "PopupPanel", "FbPopupPanel" }; break;
            case "WatchVideoPopUpObject": names = new[] { "WatchVideoPopUpPanel" }; break;
            case "shopObject": names = new[] { "Shop" }; break;
            case "Adrewards": names = new[] { "AdRewards" }; break;
            case "InAppPanel": names = new[] { "InappPanel" }; break;
            case "LevelCompleteWithSilkWorm": names = new[] { "LevelCompletewithsilkworms" }; break;
            case "LoadingPrefab": names = new[] { "Loading" }; break;
            case "InviteFriend": names = new[] { "InvitePopupPanel" }; break;
            // These two fields get empty arrays.
            case "EvenMapObject": case "OddMapObject": names = new string[0]; break;
            // Any other field looks up a prefab with its own name.
            default: names = new[] { field }; break;
        }
        // Names without a built prefab are dropped, so a field can end up with an empty array.
        return names.Where(prefabs.ContainsKey).Select(n => prefabs[n]).ToArray();
    }

    static void Prefab(GameObject root)
    {
        prefabs[root.name] = root;
    }

    /// <summary>A UI object with the components that the scripts look up on panels and buttons.</summary>
    public static GameObject Ui(string name, Transform parent, params Type[] extra)
    {
        // SetParent with false keeps the local transform values.
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        // The GetComponent check skips duplicates, so an extra type that is already in the
        // standard set is not added twice.
        foreach (Type t in Standard.Concat(extra))
            if (go.GetComponent(t) == null) go.AddComponent(t);
        return go;
    }

    public static T Add<T>(string name, Transform parent) where T : MonoBehaviour
    {
        // Wire runs at once, so the caller gets a component whose empty references are already
        // filled.
        T c = Ui(name, parent).AddComponent<T>();
        Wire(c);
        return c;
    }

    /// <summary>
    /// Fills each Inspector reference still empty with a child of that name: a UI object for a
    /// GameObject, or one carrying the engine or UI component the field asks for. References to the
    /// game's own scripts are left as they are.
    /// </summary>
    public static void Wire(Component c, params string[] runtimeOnly)
    {
        // The climb with DeclaredOnly also reaches fields declared in base classes, up to but not
        // including MonoBehaviour.
        for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Only fields that are public or marked SerializeField count, as in the Inspector,
                // and names in runtimeOnly are skipped.
                if ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || runtimeOnly.Contains(f.Name)) continue;
                object value = f.GetValue(c);
                // Unity's bool test decides: a reference that tests true is kept, and one that
                // tests false is refilled.
                if (value is UnityEngine.Object o && o) continue;
                // Unity's serializer never leaves a list or array field null.
                if (value == null && f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (value == null && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
                // A field of type GameObject gets a new UI child named after the field. For
                // example, `alerts` becomes a child "alerts".
                if (f.FieldType == typeof(GameObject))
                    f.SetValue(c, Ui(f.Name, c.transform));
                else if (typeof(Transform).IsAssignableFrom(f.FieldType))
                    f.SetValue(c, Ui(f.Name, c.transform).transform);
                else if (typeof(Component).IsAssignableFrom(f.FieldType) && f.FieldType.Assembly == typeof(Engine).Assembly)
                {
                    GameObject go = Ui(f.Name, c.transform);
                    // The standard set may already hold the asked-for component, such as an Image
                    // or a Button, so the existing one is reused.
                    f.SetValue(c, go.GetComponent(f.FieldType) ?? go.AddComponent(f.FieldType));
                }
            }
    }

    static void BuildPrefabs()
    {
        Prefab(MainBoard());
        foreach (string name in new[] { "PopupPanel", "FbPopupPanel", "WatchVideoPopUpPanel" })
        {
            // Add wires fbConnect on every popup.
            PopupPanel popup = Add<PopupPanel>(name, null);
            if (name != "FbPopupPanel")
            {
                // Only FbPopupPanel keeps fbConnect. On the others the object is destroyed and the
                // field set to null.
                UnityEngine.Object.DestroyImmediate(popup.fbConnect);
                popup.fbConnect = null;
            }
            // Its watch button calls GameManager.OnWatchVideoClicked.
            if (name == "WatchVideoPopUpPanel") Child("WatchButton", popup.transform).GetComponent<TextMeshProUGUI>().text = "Watch";
            Prefab(popup.gameObject);
        }
        GameObject invite = Add<InvitePopUp>("InvitePopupPanel", null).gameObject;
        Child("Title", invite.transform).GetComponent<TextMeshProUGUI>().text = "Invite Friends";
        Prefab(invite);
        // The invite popup is also registered in Engine.Registered under
        // "Prefab/InvitePopupPanel".
        Engine.Registered["Prefab/InvitePopupPanel"] = invite;
        Prefab(Ui("Loading", null));
        // Play prefabs come last.
        BuildPlayPrefabs();
    }

    static GameObject MainBoard()
    {
        PanelManager panel = Ui("MainBoard", null).AddComponent<PanelManager>();
        Transform t = panel.transform;
        panel.CoinsText = Ui("CoinsText", t).GetComponent<TextMeshProUGUI>();
        // Set before Wire(panel), so Wire keeps it.
        panel.BottomHud = new GameObject("BottomHud");
        panel.BottomHud.transform.SetParent(t, false);
        foreach (string button in new[] { "SettingsHud", "ShopHud", "ContactUsHud" }) Ui(button, panel.BottomHud.transform);
        panel.settingsPanel = Ui("SettingsPanel", t);
        Settings settings = Ui("Settings", panel.settingsPanel.transform).AddComponent<Settings>();
        // The friend-score item is a parentless, wired object held only through scoreFrnds.
        FacebookProfileItem friend = Add<FacebookProfileItem>("FriendScore", null);
        settings.scoreFrnds = friend.gameObject;
        // Wire creates LeaderBoard, loginBtn, CloseButton and the six toggle labels that the next
        // lines configure.
        Wire(settings);
        settings.LeaderBoard.SetActive(false);
        settings.loginBtn.GetComponent<TextMeshProUGUI>().text = "Facebook";
        settings.CloseButton.GetComponent<TextMeshProUGUI>().text = "Close";
        foreach (var label in new[] { (settings.musicOn, "Music On"), (settings.musicOff, "Music Off"), (settings.soundsOn, "Sounds On"),
                                      (settings.soundsOff, "Sounds Off"), (settings.notificationOn, "Notifications On"), (settings.notificationOff, "Notifications Off") })
        {
            label.Item1.text = label.Item2;
            // Each toggle label gets its text but starts disabled. Program's snapshot skips
            // disabled labels.
            label.Item1.enabled = false;
        }
        // CoinsText, BottomHud and settingsPanel are already set, so Wire keeps them and creates
        // `alerts`.
        Wire(panel);
        Title(panel.alerts, "Do you want to quit?");
        panel.alerts.SetActive(false);
        // The HUD shares the panel's coin label.
        MainBoardHudManager hud = panel.gameObject.AddComponent<MainBoardHudManager>();
        hud.coinsText = panel.CoinsText;
        hud.levelstext = Ui("LevelsText", t).GetComponent<TextMeshProUGUI>();
        Wire(hud);
        return panel.gameObject;
    }
}
