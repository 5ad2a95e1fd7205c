/*
 * Drives the menu-side features through the GameTest harness. Each test sends text commands to
 * Run, then checks fragments of the printed screen or of the captured output in m_Output.
 * GameHost.Start relaunches the game, which shows what survives a restart, such as the sound
 * choice and the promotion list. Games plays whole single-player rounds to advance the counters
 * behind the rate-us prompt and interstitials. Promote writes a promotion list and a screenshot
 * into m_Folder, points PROMOTION_URL at the list and relaunches.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Plays count whole rounds. Each round starts, taps at 1.3 so the first block misses and the
    /// round ends, then waits 1.5 seconds for the game-over screen before the next start.
    /// </summary>
    void Games(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Run("press SingleModeUI.StartGame");
            Tap(1.3f);
            Run("wait 1.5");
        }
    }

    [Fact]
    public void SoundButtonTurnsAllSoundOffAndOnAndTheChoiceLasts()
    {
        // Clicking mutes the game, so the screen dump shows listener volume 0 and the icon's Off
        // sprite.
        string screen = Run("click SoundButton", "show");
        Assert.Contains("volume 0", screen);
        Assert.Contains("SoundButton/Icon [Off]", screen);
        // Relaunching shows the mute is stored. AudioListener.volume must come back as 0 at
        // startup, not only the icon.
        GameHost.Start();
        Assert.Contains("SoundButton/Icon [Off]", Run("show"));
        Assert.Equal(0f, AudioListener.volume);
        screen = Run("click SoundButton", "show");
        Assert.Contains("volume 1", screen);
        Assert.Contains("SoundButton/Icon [On]", screen);
        // With sound back on, a one-shot at pitch 2 must leave the effect source at that pitch and
        // at volume 1.
        SoundManager.Instance.PlayOneShot(SoundType.Click, 2f);
        Assert.Equal((2f, 1f), (SoundManager.Instance.SfxEffect.pitch, SoundManager.Instance.SfxEffect.volume));
    }

    [Fact]
    public void ShareLikeAndMoreGamesReachTheStore()
    {
        const string Link = "https://play.google.com/store/apps/details?id=com.DefaultCompany.Game";
        // ShareLink shares the store text alone, so the files part reads none.
        Assert.Contains("text: " + Link + ", files: none", Run("click ShareLink"));
        string image = Path.Combine(m_Folder, "image.png");
        // ShareImage saves image.png into m_Folder before sharing. The 0.1 second wait lets that
        // finish, and the shared output must not flag the file as "(missing)".
        string shared = Run("click ShareImage", "wait 0.1");
        Assert.Contains("text: " + Link + ", files: " + image, shared);
        Assert.DoesNotContain("(missing)", shared);
        // Like opens the market details page for this app. MoreGame opens a publisher search,
        // which is checked only up to its prefix.
        Assert.Contains("[Application] OpenURL market://details?id=com.DefaultCompany.Game", Run("click LikeButton"));
        Assert.Contains("[Application] OpenURL market://search?q=pub:", Run("click MoreGame"));
    }

    [Fact]
    public void RateUsShowsAtTheThirdGameAndYesOpensTheStoreForGood()
    {
        // Two finished rounds do not raise the prompt; the third round's game over does.
        Run("load 1P", "wait 0.1");
        Games(2);
        Assert.DoesNotContain("RateUs/Root", Run("show"));
        Games(1);
        Assert.Contains("UICommon/RateUs/Root/YesButton", Run("show"));
        // Yes opens the store and turns the prompt off for good, so three more rounds after a
        // restart must not raise it again.
        Assert.Contains("[Application] OpenURL market://details?id=com.DefaultCompany.Game", Run("click YesButton"));
        Run("press SingleModeUI.TapToRestart", "wait 0.1");
        Games(3);
        Assert.DoesNotContain("RateUs/Root", Run("show"));
    }

    [Fact]
    public void RateUsLaterStartsTheCountAgainAndNoStopsIt()
    {
        // Calls the check directly instead of playing rounds; three calls open the prompt.
        for (int i = 0; i < 3; i++)
            Run("press PopupRateUs.CheckIfPromptRateDialogue");
        // Later starts the count again. Here 11 more calls stay quiet and the 12th opens the
        // prompt.
        Run("click LatterButton", "wait 1");
        for (int i = 0; i < 11; i++)
            Run("press PopupRateUs.CheckIfPromptRateDialogue");
        Assert.DoesNotContain("RateUs/Root", Run("show"));
        Run("press PopupRateUs.CheckIfPromptRateDialogue");
        Assert.Contains("UICommon/RateUs/Root/NoButton", Run("show"));
        // No stops the prompt entirely, so five further checks show nothing.
        Run("click NoButton", "wait 1");
        for (int i = 0; i < 5; i++)
            Run("press PopupRateUs.CheckIfPromptRateDialogue");
        Assert.DoesNotContain("RateUs/Root", Run("show"));
    }

    /// <summary>
    /// Replaces each IMAGE token with a file URL to a fresh screenshot, serves the list through a
    /// file URL in PROMOTION_URL and relaunches. It returns the screen one second later.
    /// </summary>
    string Promote(string list)
    {
        string url = "file://" + Path.Combine(m_Folder, "promo.json");
        // CaptureScreenshot writes the file at the end of a frame, so one engine frame is stepped
        // before the list refers to it.
        ScreenCapture.CaptureScreenshot("game.png");
        Engine.Frame();
        File.WriteAllText(Path.Combine(m_Folder, "promo.json"), list.Replace("IMAGE", "file://" + Path.Combine(m_Folder, "game.png")));
        System.Environment.SetEnvironmentVariable("PROMOTION_URL", url);
        GameHost.Start();
        return Run("wait 1", "show");
    }

    [Fact]
    public void PromotionShowsAnotherGameWithItsStoreIds()
    {
        // Three entries: one carries this app's own id, one has an empty iOS id and one has both
        // ids. The test expects only Other, so neither of the first two may be picked.
        string list = "{\"enable\": true, \"m_Data\": ["
            + "{\"name\": \"Self\", \"android_id\": \"com.DefaultCompany.Game\", \"ios_id\": \"1\", \"image_portrait\": \"IMAGE\", \"image_landscape\": \"IMAGE\"},"
            + "{\"name\": \"NoIos\", \"android_id\": \"com.other.noios\", \"ios_id\": \"\", \"image_portrait\": \"IMAGE\", \"image_landscape\": \"IMAGE\"},"
            + "{\"name\": \"Other\", \"android_id\": \"com.other.game\", \"ios_id\": \"2\", \"image_portrait\": \"IMAGE\", \"image_landscape\": \"IMAGE\"}]}";
        Assert.Contains("UICommon/Promotion/Root/ImagePromo [file://", Promote(list));
        Assert.Contains("[Application] OpenURL https://play.google.com/store/apps/details?id=com.other.game", Run("click YesButton"));
        // Yes closes the popup after opening the store.
        Assert.DoesNotContain("Promotion/Root", Run("wait 1", "show"));
        // No closes it too. A disabled list or text that is not JSON shows nothing, and the failed
        // parse is logged as a JsonReaderException, which is then cleared from m_Output.
        Promote(list);
        Assert.DoesNotContain("Promotion/Root", Run("click NoButton", "wait 1", "show"));
        Assert.DoesNotContain("Promotion/Root", Promote(list.Replace("\"enable\": true", "\"enable\": false")));
        Assert.DoesNotContain("Promotion/Root", Promote("not a list"));
        Assert.Contains("Exception: Newtonsoft.Json.JsonReaderException", m_Output.ToString());
        m_Output.GetStringBuilder().Clear();
    }

    [Fact]
    public void CounterCountsDownOrUpThenShowsStartAndHides()
    {
        // CountDown 3 starts at 3 and drops by one each second. Trace: 2 shows at 1.1 s, START at
        // 3.1 s, and by 4.7 s the popup is gone.
        Assert.Contains("UICommon/Counter/Root/TextCount \"3\"", Run("press PopupCount.CountDown 3", "show"));
        Assert.Contains("UICommon/Counter/Root/TextCount \"2\"", Run("wait 1.1", "show"));
        Assert.Contains("UICommon/Counter/Root/TextCount \"START\"", Run("wait 2", "show"));
        Assert.DoesNotContain("Counter/Root", Run("wait 1.6", "show"));
        // CountUp 2 climbs from 0. Trace: 1 shows at 1.1 s and START at 2.1 s.
        Assert.Contains("UICommon/Counter/Root/TextCount \"0\"", Run("press PopupCount.CountUp 2", "show"));
        Assert.Contains("UICommon/Counter/Root/TextCount \"1\"", Run("wait 1.1", "show"));
        Assert.Contains("UICommon/Counter/Root/TextCount \"START\"", Run("wait 1", "show"));
        // With its canvas group set to null, the popup must still disappear after a short count.
        Scenes.Set(Find<PopupCount>(), "m_CanvasGroup", null);
        Assert.DoesNotContain("Counter/Root", Run("wait 1", "press PopupCount.CountDown 1", "wait 2.1", "show"));
    }

    [Fact]
    public void BannerShowsOutOfPlayAndInterstitialsFollowTheCount()
    {
        // The banner is hidden during two-player play.
        Assert.Contains("[Ads] Banner hidden", Run("load 2P", "wait 0.1"));
        Run("load 1P", "wait 0.1");
        // The first game over already shows an interstitial. Occurrences are counted by splitting
        // the whole output on the message.
        Run("press SingleModeUI.StartGame");
        Tap(1.3f);
        Assert.Contains("[Ads] Interstitial shown", m_Output.ToString());
        int shown = m_Output.ToString().Split("[Ads] Interstitial shown").Length;
        // Nine more rounds add none and the tenth adds one, so after the first an interstitial
        // comes every ten rounds.
        Games(9);
        Assert.Equal(shown, m_Output.ToString().Split("[Ads] Interstitial shown").Length);
        Games(1);
        Assert.Equal(shown + 1, m_Output.ToString().Split("[Ads] Interstitial shown").Length);
        // ForceShowAd shows one whatever the count.
        Assert.Contains("[Ads] Interstitial shown", Run("press Admob.ForceShowAd"));
    }

    [Fact]
    public void FailedLoadIsTriedAgainAndThePaidFlagStopsAds()
    {
        Admob admob = Find<Admob>();
        // An id set with a banner but no interstitial unit makes loading fail with "No ad unit
        // id". ShowAds on that failed load tries again and fails again.
        Scenes.Set(admob, "m_Id", new AdsFlatform { android = new AdsPack { bannerId = "android-banner" } });
        Assert.Contains("HandleInterstitialFailedToLoad event received with message: No ad unit id", Run("press Admob.Init"));
        Assert.Contains("HandleInterstitialFailedToLoad", Run("press Admob.ShowAds"));
        // With the interstitial id filled in, Init loads successfully.
        Scenes.Set(admob, "m_Id", new AdsFlatform { android = new AdsPack { bannerId = "android-banner", interstitialId = "android-interstitial" } });
        Assert.Contains("HandleInterstitialLoaded", Run("press Admob.Init"));
        // ActiveRemoveAd hides the banner. After it, the banner, interstitial and forced calls
        // print nothing from the ads layer.
        Assert.Contains("[Ads] Banner hidden", Run("press Admob.ActiveRemoveAd"));
        Assert.DoesNotContain("[Ads]", Run("press Admob.ShowBanner", "press Admob.ShowAds", "press Admob.ForceShowAd"));
    }

    [Fact]
    public void DownloaderFetchesEachUrlAndJsonIsSaved()
    {
        // ToArray reads the m_Data array back both from a saved file and from a prefs key.
        string file = Path.Combine(m_Folder, "list.json");
        JsonHelper.SaveToFile("{\"m_Data\": [1, 2]}", file);
        JsonHelper.SaveToPrefs("{\"m_Data\": [3]}", "List");
        Assert.Equal(new[] { 1, 2 }, JsonHelper.ToArray<int>(File.ReadAllText(file)));
        Assert.Equal(new[] { 3 }, JsonHelper.ToArray<int>(PlayerPrefs.GetString("List")));
        PopupDownloader downloader = null;
        Engine.Build(() => downloader = (PopupDownloader)Scenes.Popup(typeof(PopupDownloader), "Downloader", null));
        bool? result = null;
        var steps = new System.Collections.Generic.List<bool>();
        // Two URLs are given, the second missing. The step callback gets true then false, the
        // final result is false because one failed, Percent still reaches 1 and the popup closes.
        downloader.Downloader(new[] { "file://" + file, "file://" + file + ".missing" }, steps.Add, r => result = r);
        Assert.Contains("Downloader/Root", Run("show"));
        Run("wait 1");
        Assert.Equal(new[] { true, false }, steps);
        Assert.False(result);
        Assert.Equal(1f, downloader.Percent);
        Assert.DoesNotContain("Downloader/Root", Run("show"));
        // The single-URL overload reports true for an existing file.
        downloader.Downloader("file://" + file, r => result = r);
        Run("wait 1");
        Assert.True(result);
    }
}
