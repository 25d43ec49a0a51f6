// Rewards, shop and menus: daily reward, video-ad reward, shop, contact us, settings, quit, popups.
using System;
using System.IO;
using Google;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts the game as its own process on a fresh data folder through Play.Run. It then
/// checks two things: the text that each "show" command printed, and the Save.json or
/// PlayerPrefs.json the run left behind.
/// </summary>
public class MenuTests
{
    /// <summary>A save installed the given days ago and last played the given hours ago.</summary>
    static string Calendar(int daysSinceInstall, int hoursSincePlay, params int[] claimedDays)
    {
        // Calendar writes Save.json into a folder of its own, so tests built on it never share a
        // save.
        string data = Play.NewData();
        // The install date goes back one hour past the whole days, so the gap to now is
        // daysSinceInstall days plus a little. For example, 3 gives 3 days 1 hour. Last play is
        // set to the given number of hours before now.
        var record = new CloudData
        {
            gameInstalleddate = DateTime.Now.AddDays(-daysSinceInstall).AddHours(-1).ToString(),
            PlayDate = DateTime.Now.AddHours(-hoursSincePlay).ToString()
        };
        // Claimed days count from 1, so day n marks Days[n - 1] with the string "true". For
        // example, claimed days 1 and 2 set Days[0] and Days[1].
        foreach (int day in claimedDays) record.Days[day - 1] = "true";
        Play.Save(data, record);
        return data;
    }

    [Fact]
    public void DailyRewardPaysTodaysCoinsOnce()
    {
        // The save was installed three days ago, days 1 and 2 are claimed, and the last play was
        // 30 hours ago, so day 3 is the one offered today.
        string data = Calendar(3, 30, 1, 2);
        // The calendar opens, is shown, is claimed, and then is asked for a second time. The
        // second show proves that the panel does not come back once today's reward is paid.
        string output = Play.Run(data, "wait 10; call PanelManager.addDaycheck; wait 1; show; call DailyRewardClaim.OnClickButton; wait 1; "
            + "call Claim:rewardclaimScript.checkFreeHint; wait 1; call PanelManager.addDaycheck; wait 1; show");
        // Play.Shows cuts the output at each "screens:" line, so shows[0] is the first show
        // command and shows[1] the second.
        var shows = Play.Shows(output);
        Assert.Contains("DailyRewards(Clone)/Days/Day3/TodayImg: Today", shows[0]);
        Assert.Contains("DailyRewards(Clone)/Days/Day2/CheckMarkImg: Claimed", shows[0]);
        // The balance moves to 130 on the main board after the claim.
        Assert.Contains("MainBoard(Clone)/CoinsText: 130", shows[1]);
        Assert.DoesNotContain("DailyRewards", shows[1]);
        // The saved balance matches the screen, so the claim was written to disk and not only
        // drawn.
        Assert.Equal(130, Play.Saved(data).chips);
        // Index 2 is day 3, the day that was just claimed.
        Assert.Equal("true", Play.Saved(data).Days[2]);
    }

    [Fact]
    public void SeventhDayGivesTwoFreeHintsInsteadOfCoins()
    {
        // Days 1 to 6 are claimed seven days after install, so the seventh day's reward is the one
        // due.
        string data = Calendar(7, 30, 1, 2, 3, 4, 5, 6);
        Play.Run(data, "wait 10; call PanelManager.addDaycheck; wait 1; call DailyRewardClaim.OnClickButton; wait 2");
        CloudData saved = Play.Saved(data);
        // The balance stays at 100, because this day pays hints, not coins: freeHint is set and
        // countOfFreeHint is 2.
        Assert.Equal(100, saved.chips);
        Assert.True(saved.freeHint);
        Assert.Equal(2, saved.countOfFreeHint);
    }

    [Fact]
    public void GapOfMoreThanTwoDaysStartsTheCalendarOver()
    {
        // Seventy-two hours since the last play is more than two days, so the claimed days 1 and 2
        // must not carry over.
        string data = Calendar(5, 72, 1, 2);
        string output = Play.Run(data, "wait 10; call PanelManager.addDaycheck; wait 1; show");
        // No calendar panel appears on this run.
        Assert.DoesNotContain("DailyRewards", output);
        CloudData saved = Play.Saved(data);
        // No day is left marked "true" after the reset.
        Assert.DoesNotContain("true", saved.Days);
        // The install date is rewritten to now, so zero whole days have passed since it.
        Assert.Equal(0, (DateTime.Now - Convert.ToDateTime(saved.gameInstalleddate)).Days);
    }

    [Fact]
    public void VideoAdPaysFiveCoinsAndCountsDownToAlreadyRewarded()
    {
        // One watch opens the video-ad reward on the game board's PanelManager, shows it, claims
        // it and waits for the payout.
        string watch = "; call GameBoard(Clone):PanelManager.OnVideoAdBtnClick; wait 1; show; call AddRewardClaim.onClaimButtonClicked; wait 3";
        string data = Play.NoTutorials(Play.At(1, 4));
        // Five watches at 5 coins each take 100 to 125. The show lists are: shows[0] after the
        // first watch, where the count falls from 5 to 4; shows[5] after all five; and shows[6]
        // after a sixth click, which is refused.
        string output = Play.Run(data, Play.ToLevel(1, 4) + watch + watch + watch + watch + watch + "; show; call GameBoard(Clone):PanelManager.OnVideoAdBtnClick; wait 1; show", "--online");
        var shows = Play.Shows(output);
        Assert.Contains("GameBoard(Clone)/AdRewards/headingText: Watch more videos to earn more Rewards", shows[0]);
        Assert.Contains("GameBoard(Clone)/VideoAdButton/VideoCount: 4", shows[0]);
        Assert.Contains("GameBoard(Clone)/coinsText: 125", shows[5]);
        Assert.Contains("PopupPanel(Clone)/Paneltext: You are already rewarded for the current level", shows[6]);
        Assert.Equal(125, Play.Saved(data).chips);

        // Without --online, the same button gives the connection popup in place of a video.
        string offline = Play.Run(Play.NoTutorials(Play.At(1, 4)), Play.ToLevel(1, 4) + "; call GameBoard(Clone):PanelManager.OnVideoAdBtnClick; wait 1; show");
        Assert.Contains("PopupPanel(Clone)/Paneltext: Please Check your Internet Connection", offline);

        // A video closed before its end pays nothing and leaves the count as it was.
        string early = Play.Run(Play.NoTutorials(Play.At(1, 4)), Play.ToLevel(1, 4) + "; call GameBoard(Clone):PanelManager.OnVideoAdBtnClick; wait 3; show", "--online", "--close-videos-early");
        Assert.DoesNotContain("AdRewards/headingText", early);
        Assert.Contains("GameBoard(Clone)/VideoAdButton/VideoCount: 5", Play.Shows(early)[0]);
    }

    [Fact]
    public void ShopListsTheProductsAndAnUnpaidPurchaseChangesNothing()
    {
        string data = Play.NewData();
        // The first StoreItem is clicked, restore is pressed, and the shop is closed and destroyed
        // before the second show.
        string output = Play.Run(data, "wait 10; call PanelManager.showShop; wait 1; show; call StoreItem#0.OnStoreItemClicked; wait 1; call ShopManager.OnClickRestore; "
            + "call ShopManager.OnCloseButtonClicked; call ShopManager.destroyShopWithDelay; wait 1; show", "--online");
        var shows = Play.Shows(output);
        // Splitting on the price label gives one more piece than there are labels, so six products
        // are listed.
        Assert.Equal(6, shows[0].Split("/PriceValueText: ").Length - 1);
        Assert.Contains("InappPanel(Clone)/PriceValueText: $19.99", shows[0]);
        Assert.Contains("InappPanel(Clone)/coins: 8000", shows[0]);
        Assert.Contains("WatchVideoPopUpPanel(Clone)/Paneltext: Get rewards for watching a video", shows[1]);
        // After the unpaid click the watch-video popup is up and the coins are still 100, both on
        // screen and in the save.
        Assert.Contains("MainBoard(Clone)/CoinsText: 100", shows[1]);
        Assert.Equal(100, Play.Saved(data).chips);

        // Without --online, the shop refuses to open and shows the connection popup.
        string offline = Play.Run(Play.NewData(), "wait 10; call PanelManager.showShop; wait 1; show");
        Assert.Contains("PopupPanel(Clone)/Paneltext: Please check your internet connection and try again", offline);
    }

    [Fact]
    public void TheWatchVideoPopupShowsTheVideoAndPaysItsClaim()
    {
        string data = Play.NewData();
        // Closing the shop leaves its watch-video popup behind. Watching from that popup shows a
        // 5-coin reward and removes the popup; claiming it takes the balance to 105.
        string output = Play.Run(data, "wait 10; call PanelManager.enableCallTodestroy; call PanelManager.removeToDestroy; call Map(Clone):PanelManager.showShop; wait 1; "
            + "call ShopManager.OnCloseButtonClicked; call ShopManager.destroyShopWithDelay; wait 1; call GameManager.OnWatchVideoClicked; wait 3; show; "
            + "call AddRewardClaim.onClaimButtonClicked; wait 3; show", "--online");
        var shows = Play.Shows(output);
        Assert.Contains("AdRewards(Clone)/score: 5", shows[0]);
        Assert.DoesNotContain("WatchVideoPopUpPanel", shows[0]);
        Assert.Contains("Map(Clone)/CoinsText: 105", shows[1]);
        Assert.Equal(105, Play.Saved(data).chips);

        // Here the watch-video popup is built directly with addPopUptextPanel, so the offline and
        // early-close cases need no shop.
        string offline = Play.Run(Play.NewData(), "wait 10; call GameManager.addPopUptextPanel \"Get rewards for watching a video\" \"\" False True; wait 1; "
            + "call GameManager.OnWatchVideoClicked; wait 3; show");
        Assert.Contains("PopupPanel(Clone)/Paneltext: Please Check your Internet Connection", offline);
        Assert.DoesNotContain("AdRewards", offline);

        // A video closed early never reaches the reward panel.
        string early = Play.Run(Play.NewData(), "wait 10; call GameManager.addPopUptextPanel \"Get rewards for watching a video\" \"\" False True; wait 1; "
            + "call GameManager.OnWatchVideoClicked; wait 3; show", "--online", "--close-videos-early");
        Assert.DoesNotContain("AdRewards", early);
    }

    [Fact]
    public void ContactUsOpensAndClosesBackToTheMainBoard()
    {
        string output = Play.Run(Play.NewData(), "wait 10; call PanelManager.showContactShop; wait 1; show; call contactManager.OnContatUSCloseButtonClicked; wait 1; "
            + "call contactManager.destroyShopWithDelay; wait 1; show", "--online");
        var shows = Play.Shows(output);
        Assert.Contains("contactUs(Clone)/Title: Contact Us", shows[0]);
        // The newline after MainBoard(Clone) makes sure it is the only screen left once contact us
        // is destroyed.
        Assert.StartsWith("screens: MainBoard(Clone)\n", shows[1]);

        // Without --online, contact us does not open.
        string offline = Play.Run(Play.NewData(), "wait 10; call PanelManager.showContactShop; wait 1; show");
        Assert.Contains("PopupPanel(Clone)/Paneltext: Please check your internet connection and try again", offline);
    }

    [Fact]
    public void ContactUsSendsEachMessageByMailAndAlertsOnAWrongEmail()
    {
        // Two messages are sent with a valid email, and each opens one mailto link. The third send
        // has an empty email field, so it opens the WrongEmail alert and no link.
        string output = Play.Run(Play.NewData(), "wait 10; call PanelManager.showContactShop; wait 1; "
            + "call emailField:InputField.SetTextWithoutNotify ann@mail.test; call messageField:InputField.SetTextWithoutNotify \"Hints & shuffle?\"; call SendMail.OnSendMailClicked; "
            + "call messageField:InputField.SetTextWithoutNotify \"Level 4 is hard\"; call SendMail.OnSendMailClicked; "
            + "call emailField:InputField.SetTextWithoutNotify \"\"; call SendMail.OnSendMailClicked; wait 1; show; "
            + "call contactManager.OnEmailAlertButtonClicked; wait 1; call contactManager.destroyShopWithDelay; wait 1; show", "--online");
        // Subject and body are percent-encoded: spaces become %20, @ becomes %40, & becomes %26
        // and ? becomes %3F.
        Assert.Contains("opened mailto:support@example.com?subject=Message%20from%20ann%40mail.test&body=Hints%20%26%20shuffle%3F\n", output);
        Assert.Contains("opened mailto:support@example.com?subject=Message%20from%20ann%40mail.test&body=Level%204%20is%20hard\n", output);
        var shows = Play.Shows(output);
        // The alert stacks on top of contact us. Dismissing it with OnEmailAlertButtonClicked
        // leaves contact us open.
        Assert.StartsWith("screens: MainBoard(Clone), contactUs(Clone), WrongEmail(Clone)\n", shows[0]);
        Assert.StartsWith("screens: MainBoard(Clone), contactUs(Clone)\n", shows[1]);
        // Only two links in total are opened; the wrong email adds none.
        Assert.Equal(2, output.Split("opened mailto:").Length - 1);
    }

    [Theory]
    [InlineData("ann@mail.test", true)]
    [InlineData("a.b-c@mail.co.uk", true)]
    [InlineData("", false)]
    [InlineData("ann", false)]
    [InlineData("ann@mail", false)]
    [InlineData("@mail.test", false)]
    [InlineData("ann@@mail.test", false)]
    [InlineData("ann smith@mail.test", false)]
    [InlineData("ann@mail.", false)]
    public void AnEmailNeedsANameAnAtAndADottedDomain(string email, bool valid)
    {
        // IsValidEmail is static and is called inside the test process, with no game run. A valid
        // address needs a name before a single @, no spaces, and a domain with a dot followed by
        // more text.
        Assert.Equal(valid, SendMail.IsValidEmail(email));
    }

    [Fact]
    public void SettingsSwitchTheSoundsAndSurviveARestart()
    {
        string data = Play.NewData();
        // Music, sounds and notifications are all switched off before the show. After it, a button
        // sound is asked for while sounds are off, and then the privacy link is opened.
        string output = Play.Run(data, "wait 10; call Settings.OnMusicButtonClicked; call Settings.OnSoundsButtonClicked; call Settings.OnNotificationButtonClicked; "
            + "show; call PanelManager.addButtonSound; call Settings.OnPrivacyButtonClicked");
        Assert.Contains("music: music_menu loop stopped", output);
        // Only output from the show onward is searched, because a tap may have been logged before
        // sounds were switched off.
        Assert.DoesNotContain("sound: generic_button tap", output.Substring(output.IndexOf("screens: MainBoard(Clone)\nmusic:")));
        Assert.Contains("opened https://publisher.example/privacy-policy", output);

        // A second run on the same folder reads back the switch states that the first run left in
        // PlayerPrefs.json.
        string restarted = Play.Run(data, "wait 10; show");
        Assert.Contains("Settings/musicOff: Music Off", restarted);
        Assert.Contains("Settings/soundsOff: Sounds Off", restarted);
        Assert.Contains("Settings/notificationOff: Notifications Off", restarted);
        Assert.Contains("\"1\":0", Play.Prefs(data));
    }

    [Fact]
    public void QuitPopupCanBeDismissedOrQuitsTheGame()
    {
        string data = Play.NewData();
        // The quit alert is opened and dismissed, then opened again and confirmed with yes.
        string output = Play.Run(data, "wait 10; call PanelManager.makeAlertsEnable; show; call PanelManager.OnNoPress; wait 1; show; "
            + "call PanelManager.makeAlertsEnable; call PanelManager.OnYespressed; show");
        var shows = Play.Shows(output);
        Assert.Contains("MainBoard(Clone)/alerts/Title: Do you want to quit?", shows[0]);
        Assert.DoesNotContain("alerts", shows[1]);
        // Confirming quit ends the process, so the final show never prints and only two shows are
        // counted.
        Assert.Contains("application quit", output);
        Assert.Equal(2, shows.Count);

        string cleared = Play.NewData();
        // QuitButtonAction in Settings leaves PlayerPrefs.json as an empty JSON object.
        Play.Run(cleared, "wait 10; call Settings.QuitButtonAction; show");
        Assert.Equal("{}", Play.Prefs(cleared));
    }

    [Fact]
    public void MessagePopupShowsItsTextAndClosesBackToTheScreenBefore()
    {
        // The popup carries the given text. AddMainBg removes it and leaves the main board as the
        // only screen.
        string output = Play.Run(Play.NewData(), "wait 10; call GameManager.addPopUptextPanel \"Hello there\" \"\" False False; show; call PopupPanel.AddMainBg; wait 1; show");
        var shows = Play.Shows(output);
        Assert.Contains("PopupPanel(Clone)/Paneltext: Hello there", shows[0]);
        Assert.StartsWith("screens: MainBoard(Clone)\n", shows[1]);
    }
}
