// The prefabs of play: the map, the level panel and its level button, the board with its word
// rows, letter slots and letter wheels, and the shop that a hint opens when coins are short.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Registers each play prefab in the prefabs table under its root's name. It runs last in
    /// BuildPrefabs, so the names passed to Ui and Add here are the names PrefabsOf looks up.
    /// </summary>
    static void BuildPlayPrefabs()
    {
        Prefab(Map());
        Prefab(LevelPanel());
        Prefab(GameBoard());
        Prefab(Shop());
        Prefab(ContactUs());
        Prefab(DailyRewards());
        Prefab(AdRewards(null));
        Prefab(LevelCompleteScreen());
        Prefab(SilkwormScreen());
        // Add wires the ClusterComplete references before Title adds its heading child.
        ClusterComplete cluster = Add<ClusterComplete>("ClusterComplete", null);
        Title(cluster.gameObject, "Cluster Complete");
        Prefab(cluster.gameObject);
        FacebookLogin_ClusterComplete offer = Add<FacebookLogin_ClusterComplete>("FbLoginClusComplete", null);
        Title(offer.gameObject, "Connect with Facebook");
        Prefab(offer.gameObject);
        // Each dotted line is kept in Engine.Registered under its own name rather than in the
        // prefabs table, so PrefabsOf never returns it.
        foreach (string name in new[] { "DrawLine", "DrawLine1" })
        {
            // The tutorial's dotted line: dots that the tutorial lights one by one.
            GameObject line = new GameObject(name);
            // All five dots start inactive.
            for (int i = 0; i < 5; i++) Child("Dot" + i, line.transform, false);
            Engine.Registered[name] = line;
        }
    }

    /// <summary>The fixed text a panel shows (its heading, as drawn in the prefab).</summary>
    static void Title(GameObject panel, string text)
    {
        // Ui gives every object a TextMeshProUGUI from the standard set, so this lookup finds one.
        // Each call adds another "Title" child.
        Child("Title", panel.transform).GetComponent<TextMeshProUGUI>().text = text;
    }

    /// <summary>
    /// Builds a Ui object and sets its active flag. It returns the object so callers can chain a
    /// GetComponent on it.
    /// </summary>
    static GameObject Child(string name, Transform parent, bool active = true)
    {
        GameObject go = Ui(name, parent);
        go.SetActive(active);
        return go;
    }

    /// <summary>The clusters of the shipped puzzle data, in order, as the map was drawn for them.</summary>
    static List<KeyValuePair<string, int>> Clusters()
    {
        // Reads the file on every call. The casts expect MiniJSON's nested Dictionary<string,
        // object> and List<object>. A missing key or a different shape throws.
        var root = (Dictionary<string, object>)MiniJSON.Json.Deserialize(File.ReadAllText(Path.Combine(Engine.ResourcesPath, "Data", "Puzzles.json")));
        // Pairs each cluster's key with the length of its "Levels" list. For example, a cluster
        // with 12 levels gives (key, 12), and Map then makes spots "Level 1" to "Level 12".
        return ((Dictionary<string, object>)root["Clusters"])
            .Select(c => new KeyValuePair<string, int>(c.Key, ((List<object>)((Dictionary<string, object>)c.Value)["Levels"]).Count)).ToList();
    }

    static GameObject Map()
    {
        // PanelManager and MapController share this one root.
        GameObject map = Ui("Map", null);
        PanelManager panel = map.AddComponent<PanelManager>();
        MapController controller = map.AddComponent<MapController>();
        GameObject scroll = Child("ScrollView", map.transform);
        controller.scrollRect = scroll.AddComponent<ScrollRect>();
        // The `content` variable steps down twice, so it ends at ScrollView/Viewport/Content.
        Transform content = Child("Viewport", scroll.transform).transform;
        content = Child("Content", content).transform;
        // The avatar has no parent and is never registered. Every MapLevel's friendPrefab points
        // at this single object.
        GameObject avatar = Ui("FriendAvatar", null);
        var icons = new List<Animator>();
        foreach (KeyValuePair<string, int> cluster in Clusters())
        {
            // The Animator comes from Ui's standard set, so `icons` gets one entry per cluster, in
            // Clusters order.
            GameObject entry = Child(cluster.Key, content);
            icons.Add(entry.GetComponent<Animator>());
            // Spots are numbered from 1 up to the level count inclusive. A cluster with zero
            // levels still gets an entry and an icon but no spots.
            for (int level = 1; level <= cluster.Value; level++)
            {
                MapLevel spot = Child("Level " + level, entry.transform).AddComponent<MapLevel>();
                spot.clusterName = cluster.Key;
                spot.levelNumber = level;
                spot.ParentOfFrnds = Child("Friends", spot.transform).transform;
                spot.friendPrefab = avatar;
            }
        }
        // Icon index k belongs to the k-th cluster of Clusters().
        controller.clusterIcons = icons.ToArray();
        // BottomHud is a plain GameObject without the standard UI components. Because it is
        // already set, Wire leaves it alone.
        panel.BottomHud = new GameObject("BottomHud");
        panel.BottomHud.transform.SetParent(map.transform, false);
        // The three HUD buttons are found by name only; no field holds them.
        foreach (string button in new[] { "SettingsHud", "ShopHud", "ContactUsHud" }) Ui(button, panel.BottomHud.transform);
        // Wire creates `alerts` and the other empty references, so hiding `alerts` must come after
        // this call.
        Wire(panel);
        panel.alerts.SetActive(false);
        // scrollRect and clusterIcons are already set, so Wire keeps them.
        Wire(controller);
        return map;
    }

    static GameObject LevelPanel()
    {
        LevelsManager manager = Ui("LevelPanel", null).AddComponent<LevelsManager>();
        GameObject scroll = Child("LevelsScroll", manager.transform);
        manager.levelsScrollRect = scroll.AddComponent<ScrollRect>();
        manager.levelsParent = Child("Levels", scroll.transform).transform;
        // The button template is a separate parentless object. Only levelButtonPrefab holds it; it
        // is not in the prefabs table.
        Level button = Add<Level>("LevelButton", null);
        manager.levelButtonPrefab = button;
        Wire(manager);
        return manager.gameObject;
    }

    /// <summary>A letter slot of the board (also used for the letters of the word being traced).</summary>
    static GameObject Letter()
    {
        // LayoutElement is added on top of the standard components.
        GameObject letter = Ui("Letter", null, typeof(LayoutElement));
        // The standard Animator is switched off on the slot template.
        letter.GetComponent<Animator>().enabled = false;
        WordScript script = letter.AddComponent<WordScript>();
        // The cast relies on Ui objects carrying a RectTransform.
        script.bgRext = (RectTransform)Child("BG", letter.transform).transform;
        script.hintBorder = Child("HintBorder", letter.transform).GetComponent<Image>();
        // Glow starts hidden and is not held by any field.
        Child("Glow", letter.transform, false);
        script.particelEffect = Child("Particles", letter.transform);
        script.particelEffect.AddComponent<ParticleSystem>();
        GameObject text = Child("Text", letter.transform);
        script.letterText = Child("LetterText", text.transform).GetComponent<TextMeshProUGUI>();
        script.txtRect = (RectTransform)script.letterText.transform;
        // Hidden until found or hinted: the game shows a letter by scaling its text up.
        script.letterText.transform.localScale = Vector3.zero;
        // The coin marker starts hidden. Program.Slot shows "$" only when both this object and its
        // coinImage are active.
        script.coinWords = Child("Coins", letter.transform, false);
        CoinClaim coin = script.coinWords.AddComponent<CoinClaim>();
        Child("CoinGlow", script.coinWords.transform);
        coin.coinImage = Child("CoinImage", script.coinWords.transform);
        // coinImage (the object) and coinimage (its RectTransform) point at the same child.
        coin.coinimage = (RectTransform)coin.coinImage.transform;
        // Wired after both coin fields are set, so Wire keeps them.
        Wire(coin);
        // SilkWormClaim is not wired, so its other references stay as they are.
        script.silkwormwords = Child("Silkworm", letter.transform, false);
        SilkWormClaim silkworm = script.silkwormwords.AddComponent<SilkWormClaim>();
        Child("SilkwormFly", script.silkwormwords.transform);
        silkworm.SilkwormImage = Child("SilkwormImage", script.silkwormwords.transform);
        script.timer = Child("Timer", letter.transform, false);
        TimedWords timed = script.timer.AddComponent<TimedWords>();
        Wire(timed);
        script.wordCoin = Child("WordCoin", letter.transform, false);
        // The controller carries only a name.
        script.glowAnim = new RuntimeAnimatorController { name = "Glow" };
        return letter;
    }

    /// <summary>A letter wheel of `ring` tiles in a circle, and with `centre` one more tile in the middle.</summary>
    static GameObject Wheel(int ring, bool centre)
    {
        // The name matches a GameControll field set by reflection in GameBoard. For example, ring
        // 5 with a centre gives "panel_5_1".
        GameObject wheel = new GameObject("panel_" + ring + (centre ? "_1" : ""));
        wheel.AddComponent<UILineConnector>();
        // A centre adds one tile, with index `ring`, after the ring tiles.
        int count = ring + (centre ? 1 : 0);
        for (int i = 0; i < count; i++)
        {
            GameObject tile = Ui("Tile" + i, wheel.transform);
            // The centre tile keeps local position (0,0).
            if (i < ring)
            {
                // Tiles sit on a radius-200 circle, starting at the top and going clockwise,
                // rounded to whole units. For ring 3: tile 0 is at (0,200), tile 1 at (173,-100)
                // and tile 2 at (-173,-100).
                double angle = 2 * System.Math.PI * i / ring;
                tile.transform.localPosition = new Vector3((float)System.Math.Round(200 * System.Math.Sin(angle)), (float)System.Math.Round(200 * System.Math.Cos(angle)), 0);
            }
            // Each tile's children are created in this order: BG, Letter, Timer, Connector.
            Child("BG", tile.transform);
            Child("Letter", tile.transform);
            // The per-tile timer starts hidden; its countdown text is the "Seconds" child.
            GameObject timer = Child("Timer", tile.transform, false);
            TimedLetters timed = timer.AddComponent<TimedLetters>();
            timed.timerCountText = Child("Seconds", timer.transform).GetComponent<TextMeshProUGUI>();
            Wire(timed);
            Child("Connector", tile.transform, false);
        }
        return wheel;
    }

    static GameObject GameBoard()
    {
        GameObject board = Ui("GameBoard", null);
        GameControll game = board.AddComponent<GameControll>();
        Transform t = board.transform;
        game.wordBoard = Child("WordBoard", t);
        ((RectTransform)game.wordBoard.transform).sizeDelta = new Vector2(900, 600);
        // rowObj, wordContainer and cahracterObj are parentless templates that are not registered
        // as prefabs.
        game.rowObj = new GameObject("Row");
        game.rowObj.AddComponent<HorizontalLayoutGroup>();
        game.wordContainer = new GameObject("Word");
        game.wordContainer.AddComponent<WordContainer>();
        game.cahracterObj = Letter();
        game.drawPanel = Child("DrawPanel", t);
        // Twelve wheels are built, each ring size with and without a centre. GetField returns null
        // for a name GameControll lacks, and SetValue then throws.
        foreach (int ring in new[] { 3, 4, 5, 6, 7, 8 })
        {
            typeof(GameControll).GetField("panel_" + ring).SetValue(game, Wheel(ring, false));
            typeof(GameControll).GetField("panel_" + ring + "_1").SetValue(game, Wheel(ring, true));
        }
        game.wCon = new RuntimeAnimatorController { name = "Tile" };
        // The traced word's letters are laid out in a row here.
        game.selectedWordContainer = Child("SelectedWord", t);
        game.selectedWordContainer.AddComponent<HorizontalLayoutGroup>();
        // The pause panel starts hidden.
        game.QuitPanel = Child("QuitPanel", t, false);
        Title(game.QuitPanel, "Paused");
        Wire(game.QuitPanel.AddComponent<QuitActions>());
        game.cliamPanel = Child("ClaimPanel", t, false);
        Title(game.cliamPanel, "Extra Words");
        game.claimpanelinst = game.cliamPanel.AddComponent<Cliam>();
        // GameControll and Cliam share one progress-bar Image. It is set before
        // Wire(claimpanelinst) so that Wire keeps it.
        game.progressBar = game.claimpanelinst.progressBar = Child("ProgressBar", game.cliamPanel.transform).GetComponent<Image>();
        game.ClaimBt = Child("ClaimButton", game.cliamPanel.transform).GetComponent<Button>();
        // The label sits on the button's own object, which carries a TextMeshProUGUI from the
        // standard set.
        game.ClaimBt.GetComponent<TextMeshProUGUI>().text = "Claim";
        Wire(game.claimpanelinst);
        // claimpanelinst holds the Cliam component; Claimpanelinst holds its panel object.
        game.Claimpanelinst = game.cliamPanel;
        game.Alert = Child("Alert", t, false);
        game.ExtrawordsAlert = Child("AlertText", game.Alert.transform).GetComponent<TextMeshProUGUI>();
        // "VideoCount" is nested under a "VideoAdButton" child.
        game.videoCountObj = Child("VideoCount", Child("VideoAdButton", t).transform);
        // This nested copy starts inactive.
        game.adRewards = AdRewards(t);
        game.adRewards.SetActive(false);
        // Each name is both the GameControll field and the child's name. All of them start hidden.
        foreach (string hidden in new[] { "touch", "tocuhEnable", "MottoPatch", "Tailormade", "tutbg", "handImg", "tuttext", "tutanimhint",
                                          "hintTapImg", "tapImg", "claimGreenOn", "silkworm", "hintAnim" })
            typeof(GameControll).GetField(hidden).SetValue(game, Child(hidden, t, false));
        Wire(game, "connectingPanel", "silkWormWordObject", "timedWordObject", "currentWord");
        // The PanelManager reuses the board's coin label and ad popup, so both scripts drive the
        // same objects.
        PanelManager panel = board.AddComponent<PanelManager>();
        panel.CoinsText = game.coinsText;
        panel.adRewards = game.adRewards;
        panel.BottomHud = new GameObject("BottomHud");
        panel.BottomHud.transform.SetParent(t, false);
        Wire(panel);
        // `alerts` exists only after Wire(panel), so it is hidden afterwards.
        panel.alerts.SetActive(false);
        return board;
    }

    /// <summary>The claim-coins popup ("AdRewards"), on its own or inside a board.</summary>
    static GameObject AdRewards(Transform parent)
    {
        // The popup gets an extra Canvas, and `rewards` points back at the popup itself.
        AddRewardClaim claim = Ui("AdRewards", parent, typeof(Canvas)).AddComponent<AddRewardClaim>();
        claim.rewards = claim.gameObject;
        // Wire creates `claim`, `lowerBar`, `rewradclaim` and `pixeldustfx`, so the lines below
        // must follow it.
        Wire(claim);
        claim.claim.GetComponent<TextMeshProUGUI>().text = "Claim";
        claim.lowerBar.SetActive(false);
        claim.rewradclaim.SetActive(false);
        claim.pixeldustfx.SetActive(false);
        return claim.gameObject;
    }

    static GameObject LevelCompleteScreen()
    {
        // Add has already wired NextButton and SpecialLevelButton, so their labels and click
        // listeners can be set now.
        LevelComplete screen = Add<LevelComplete>("LevelComplete", null);
        Title(screen.gameObject, "Level Complete");
        screen.NextButton.GetComponent<TextMeshProUGUI>().text = "Next";
        screen.NextButton.onClick.AddListener(screen.OnNextButtonClicked);
        screen.SpecialLevelButton.GetComponent<TextMeshProUGUI>().text = "Special Level";
        screen.SpecialLevelButton.onClick.AddListener(screen.OnSpecialLevelButtonClicked);
        // The reward-claim child starts hidden.
        Add<rewardclaimScript>("RewardClaim", screen.transform).gameObject.SetActive(false);
        return screen.gameObject;
    }

    static GameObject SilkwormScreen()
    {
        SilkwormRewardClaiming screen = Ui("LevelCompletewithsilkworms", null).AddComponent<SilkwormRewardClaiming>();
        Title(screen.gameObject, "Silkworms Collected");
        // The reward panel starts hidden. Wire runs after it is set, so Wire keeps it.
        screen.rewardclaimObj = Child("RewardPanel", screen.transform, false);
        Add<rewardclaimScript>("RewardClaim", screen.rewardclaimObj.transform);
        Wire(screen);
        return screen.gameObject;
    }

    static GameObject Shop()
    {
        ShopManager shop = Ui("Shop", null).AddComponent<ShopManager>();
        Title(shop.gameObject, "Shop");
        // purchasingItem stays empty.
        Wire(shop, "purchasingItem");
        // The item panel is registered as its own prefab, "InappPanel", which PrefabsOf returns
        // for the InAppPanel field.
        StoreItem item = Add<StoreItem>("InappPanel", null);
        Prefab(item.gameObject);
        return shop.gameObject;
    }

    static GameObject ContactUs()
    {
        contactManager contact = Add<contactManager>("contactUs", null);
        Title(contact.gameObject, "Contact Us");
        // SendMail goes on the ShopPanel object that Add wired.
        SendMail mail = contact.ShopPanel.AddComponent<SendMail>();
        mail.sendmailbtnobj = Child("SendButton", contact.ShopPanel.transform);
        mail.sendmailbtnobj.GetComponent<TextMeshProUGUI>().text = "Send";
        mail.contactAddress = "support@example.com";
        // The alert carries a contactManager of its own, whose close sequence ends in destroyShopWithDelay.
        contactManager alert = Add<contactManager>("WrongEmail", null);
        Title(alert.gameObject, "Please enter a valid e-mail address");
        alert.emailCloseButtonobj.GetComponent<TextMeshProUGUI>().text = "OK";
        // The alert is a parentless object held only by wrongEmailPrefab. It is not in the prefabs
        // table.
        mail.wrongEmailPrefab = alert.gameObject;
        // Wired last, so the button and alert set above are kept.
        Wire(mail);
        return contact.gameObject;
    }

    /// <summary>The 7-day calendar: day i pays 10 x i coins, day 7 two free hints.</summary>
    static GameObject DailyRewards()
    {
        DailyRewardClaim reward = Ui("DailyRewards", null).AddComponent<DailyRewardClaim>();
        Title(reward.gameObject, "Daily Reward");
        reward.Panel = Child("Days", reward.transform);
        // DayClaim sits on the "Days" panel that holds the seven day entries.
        reward.Panel.AddComponent<DayClaim>();
        for (int day = 1; day <= 7; day++)
        {
            // Children Day1 to Day7 are created in day order.
            DayInformation info = Add<DayInformation>("Day" + day, reward.Panel.transform);
            // Day 3 shows "30", and day 7 shows "2".
            info.cointext.text = day < 7 ? (10 * day).ToString() : "2";
            info.TodayImg.GetComponent<TextMeshProUGUI>().text = "Today";
            info.TodayImg.SetActive(false);
            info.CheckMarkImg.GetComponent<TextMeshProUGUI>().text = "Claimed";
            info.CheckMarkImg.SetActive(false);
        }
        // The claim popup starts hidden.
        reward.RewardClaim = Child("RewardClaim", reward.transform, false);
        Child("Coins", reward.RewardClaim.transform);
        rewardclaimScript claim = Add<rewardclaimScript>("Claim", reward.RewardClaim.transform);
        claim.dailyRewardClaimScript = reward;
        // Wire fills cointextofcoincollect, so the copy on the next line must come after it.
        Wire(reward);
        claim.cointextofcoincollect = reward.cointextofcoincollect;
        // This button object is not stored in any field.
        Child("ClaimButton", reward.transform).GetComponent<TextMeshProUGUI>().text = "Claim";
        return reward.gameObject;
    }
}
