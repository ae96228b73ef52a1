// Issue 4, jobs 17-28 (win, lose, pause, rate, shops, free coins, ads, analytics, cross-promotion, keeping,
// log viewer), then the rules they rest on: GameRule, GameSession, LocalProfile, PopupRate's rule.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CrossPromoServer;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives whole play-throughs through PlayedGame, mostly by the same commands a player would give,
/// and reads results back from the printed scene dump, the captured output and the saved
/// PlayerPrefs file. Console.Out, PlayerPrefs.FilePath and GameSystem are process-wide, so these
/// tests depend on the assembly-level setting that stops them running in parallel.
/// </summary>
public class FlowTests
{
    // A PlayerPrefs file holding a saved profile: levels before `open` (1-based) passed with one star, `open`
    // unlocked, the rest locked; plus `extra` int keys.
    static string SavedProfile(int open, int coins = 0, params string[] extra)
    {
        // Six levels; `open` is 1-based, so open = 3 gives levels 0 and 1 a score of 3000 and one
        // star and unlocks index 2, while open = 1 skips the loop and only unlocks index 0. An
        // `open` of 0 or above 6 indexes outside the array and throws.
        var p = new LocalUserProfile(6) { coins = coins };
        for (int i = 0; i < open - 1; i++)
        {
            p.data.Levels[i].score = 3000;
            p.data.Levels[i].SetStar(1);
        }
        p.data.Levels[open - 1].Unlock();
        // FilePath is pointed at a fresh temp file before anything is stored, so these keys never
        // reach another test's file. PlayedGame later sets the same path again from the returned
        // value.
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
        PlayerPrefs.SetString("__LOCAL__", JsonUtility.ToJson(p));
        // Each extra key is stored as the int 1.
        foreach (string key in extra)
            PlayerPrefs.SetInt(key, 1);
        // Save writes the keys to disk, where the game reads them when it boots.
        PlayerPrefs.Save();
        return PlayerPrefs.FilePath;
    }

    /// <summary>
    /// Reads the file itself rather than PlayerPrefs, so it sees only what the game has saved. The
    /// file is a JSON object whose "__LOCAL__" value is the profile JSON held as a string, which is
    /// why it is parsed twice.
    /// </summary>
    static LocalUserProfile Saved(PlayedGame g) =>
        JsonUtility.FromJson<LocalUserProfile>((string)Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(g.PrefsFile))["__LOCAL__"]);

    /// <summary>
    /// Looked up on every use, so after Restart it returns the new run's session.
    /// </summary>
    static GameSession Session => GameSystem.Gameplay.gameSession;


    // From home, plays the highest open level (tutorial closed if it shows).
    static void Play(PlayedGame g) => g.Do("click Play", "wait 2", "click TutorialClose", "wait 1");

    // Runs frames until done, at most 10 s of real time (the cross-promotion server answers in real time).
    static void Until(PlayedGame g, Func<bool> done)
    {
        // done is checked before every frame, and 10 ms of real sleep between frames gives the
        // server's thread time to answer. At the deadline the loop ends quietly and the assertion
        // that follows is what fails.
        for (DateTime end = DateTime.Now.AddSeconds(10); !done() && DateTime.Now < end; System.Threading.Thread.Sleep(10))
            g.Do("wait 0.1");
    }

    static void Win(PlayedGame g)
    {
        // Every shot goes first; the 10 s that follow let the remaining-shot count-up and the
        // popups play out.
        g.ShootAll();
        g.Do("wait 10");
    }

    // ------------------------------------------------------------------ jobs

    [Fact]
    public void Job17_WinFiresTheRestCountsPaysSavesAndNextOpensLevel2()
    {
        // Disposing at the end puts Console.Out back.
        using var g = new PlayedGame();
        Play(g);
        // The count is read once every shot has landed and before the leftover shots are fired
        // off.
        g.ShootAll();
        // The remaining shots go one by one, and each scores ScorePerRemainingBubble.
        int left = Session.ShotCount;
        var shots = new List<string>();
        // Samples the Shots label every 0.05 s until the win score text appears, at most 100
        // samples.
        for (int i = 0; i < 100 && g.Text("WinScore") == null; i++)
        {
            shots.Add(g.Text("Shots"));
            g.Do("wait 0.05");
        }
        // Distinct collapses repeated samples, leaving only the order. For left = 3 the expected
        // sequence is "2", "1", "0".
        Assert.Equal(Enumerable.Range(0, left).Reverse().Select(n => n.ToString()), shots.Distinct());
        int score = Session.Score;
        Assert.Equal(2970 + left * 350, score); // the three greedy shots pop 2970 (Random is seeded)
        // The popup counts up to the score, a star lighting as each threshold is passed.
        int[] marks = { Session.Rule.starMeter_one, Session.Rule.starMeter_two, Session.Rule.starMeter_three };
        var counted = new List<int>();
        // Samples the count-up every 0.05 s until it reaches the final score, at most 200 samples.
        for (int i = 0; i < 200 && g.Text("WinScore") != $"Score : {score}"; i++)
        {
            string shown = g.Show(), text = g.Text("WinScore");
            if (text != null && text.StartsWith("Score : "))
            {
                // Substring(8) removes the "Score : " prefix.
                int value = int.Parse(text.Substring(8));
                counted.Add(value);
                int stars = Enumerable.Range(1, 3).Count(s => shown.Contains($"WinStar{s}: star_on"));
                // The lit stars must be at least the thresholds strictly below the shown value and
                // at most those at or below value + 1. This allows the stars to trail the text by
                // one step, so a value sitting exactly on a threshold passes with either count.
                Assert.InRange(stars, marks.Count(t => t < value), marks.Count(t => t <= value + 1));
            }
            g.Do("wait 0.05");
        }
        // At least one sample must fall between the first and second thresholds, which proves the
        // popup counted up rather than jumping straight to the total.
        Assert.Contains(counted, v => v > marks[0] && v < marks[1]);
        Assert.Contains("WinStar3: star_on", g.Show());
        Assert.Equal("Levels 1", g.Text("WinTitle"));
        // Saved: the score, three stars, level 2 open.
        LocalUserProfile saved = Saved(g);
        // Comparing tuples makes a failure report both the score and the state together.
        Assert.Equal((score, GameLevelState.STATE_UNLOCK_3), (saved.data.Levels[0].score, saved.data.Levels[0].state));
        Assert.Equal(GameLevelState.STATE_UNLOCK, saved.data.Levels[1].state);
        // The profile started with 0 coins, so this win is expected to pay exactly 15.
        Assert.Equal(15, saved.coins);
        // Next: the map, the bird flies from level 1 to level 2, then level 2's prestart with 15 coins.
        g.Do("click WinNext", "wait 0.5");
        string map = g.Show();
        Assert.StartsWith("panel WorldPanel", map);
        Assert.Contains("Point1/LevelInstance(Clone)/Icon: icon_passed", map);
        Assert.Contains("Point1/LevelInstance(Clone)/Stars: star_3", map);
        Assert.Contains("Point2/LevelInstance(Clone)/Icon: icon_normal", map);
        Assert.Equal("15", g.Text("WorldCoins"));
        Vector3 level2 = GameSystem.WorldManager.GetLevelPosition(1), bird = GameObject.Find("Bird").transform.position;
        // Only 0.5 s has passed since Next, so the bird should still be more than 0.1 units from
        // level 2 and the prestart popup should not be up yet.
        Assert.True(Vector3.Distance(bird, level2) > 0.1f && !g.Shows("PrestartPopup"), "the bird is still on its way");
        g.Do("wait 2");
        // After two more seconds the bird must sit exactly on level 2's position.
        Assert.Equal(level2, GameObject.Find("Bird").transform.position);
        Assert.True(g.Shows("PrestartPopup"));
        Assert.Equal("Level 2", g.Text("PrestartLevel"));
        Assert.Equal("15", g.Text("PrestartCoins"));
    }

    [Fact]
    public void Job17_WinTheLastLevelNextAndReplay()
    {
        // No using here, because Restart disposes this game. SavedProfile(6) opens the last level.
        var g = new PlayedGame(SavedProfile(6));
        Play(g);
        Win(g);
        Assert.True(g.Shows("WinPopup"));
        Assert.Equal("Levels 6", g.Text("WinTitle"));
        // Saved reads the file on each call, so both reads see the same save.
        Assert.Equal((Session.Score, GameLevelState.STATE_UNLOCK_3), (Saved(g).data.Levels[5].score, Saved(g).data.Levels[5].state));
        // Next: no level after it, so its own prestart shows on the map.
        g.Do("click WinNext", "wait 3");
        Assert.StartsWith("panel WorldPanel", g.Show());
        Assert.Equal("Level 6", g.Text("PrestartLevel"));
        // The map still takes taps: the bird moves to the tapped level.
        g.Do("click ReturnWorld", "wait 1");
        // TapLevel takes a 1-based number while GetLevelPosition takes a 0-based index, so tapping
        // level 1 moves the bird to index 0.
        g.TapLevel(1);
        Assert.Equal(GameSystem.WorldManager.GetLevelPosition(0), GameObject.Find("Bird").transform.position);
        // Replay (the same win again on a new start): level 6 from its beginning.
        using var again = g.Restart();
        Play(again);
        Win(again);
        again.Do("click WinReplay", "wait 2");
        Assert.False(again.Shows("WinPopup"));
        // Level is the 0-based index, so 5 means level 6; 20 is the shot count a level starts
        // with.
        Assert.Equal(("20", "Score: 0", 5), (again.Text("Shots"), again.Text("Score"), Session.Level));
    }

    [Fact]
    public void Job18_LoseShowsThePopupAndAnAdThenRestartOrMap()
    {
        using var g = new PlayedGame();
        Play(g);
        // Clears the output buffer, so the next read holds only what losing prints.
        g.Printed();
        // With lose set, every shot aims at a different colour, so the shots run out without
        // clearing the level.
        g.ShootAll(lose: true);
        g.Do("wait 1");
        string printed = g.Printed();
        Assert.True(g.Shows("LosePopup"));
        Assert.Equal(("0", "Levels 1"), (g.Text("Shots"), g.Text("LoseTitle")));
        Assert.Contains("Ads: interstitial Show\n", printed);
        // Restart: the level again.
        g.Do("click LoseRestart", "wait 2", "click TutorialClose", "wait 1");
        Assert.False(g.Shows("LosePopup"));
        Assert.Equal(("20", "Score: 0"), (g.Text("Shots"), g.Text("Score")));
        // Map: lose again, then the map.
        g.ShootAll(lose: true);
        g.Do("wait 1", "click LoseMap", "wait 1");
        string map = g.Show();
        Assert.StartsWith("panel WorldPanel", map);
        Assert.DoesNotContain("popup ", map);
        // A loss does not pass level 1, so its icon stays normal.
        Assert.Contains("Point1/LevelInstance(Clone)/Icon: icon_normal", map);
    }

    [Fact]
    public void Job19_PauseStopsTimeThenResumeReplayOrMap()
    {
        using var g = new PlayedGame(SavedProfile(3));
        // Level 1's prestart seen on the map first; Play from home then starts level 3.
        g.Do("click World", "wait 1");
        g.TapLevel(1);
        // Level 1's prestart is opened and closed first. The Replay check below then expects level
        // 3's, which shows the prestart follows the level played and not the last one opened on
        // the map.
        g.Do("click ReturnWorld", "wait 1", "key Escape", "wait 1");
        Play(g);
        // (0, 3, 0) is a world point above the witch. Pressing and releasing there fires a shot,
        // and Pause follows at once so the bubble is still in flight.
        Vector3 s = PlayedGame.Screen(new Vector3(0, 3, 0));
        g.Do($"down {s.x:0} {s.y:0}", $"up {s.x:0} {s.y:0}", "click Pause");
        // Single throws if there is no bubble line or more than one, so a shot that lands early
        // fails here.
        string Flying() => g.Show().Split('\n').Single(l => l.StartsWith("sprite Gameplay/Grid/Bubble(Clone)"));
        string flying = Flying();
        g.Do("wait 2");
        Assert.True(g.Shows("PausePopup"));
        // After 2 s of frames the flying bubble has not moved, so pausing stopped time.
        Assert.Equal(flying, Flying());
        g.Do("click PauseResume", "wait 0.1");
        Assert.False(g.Shows("PausePopup"));
        Assert.NotEqual(flying, Flying());
        // A press and release under the pause popup fires nothing.
        g.Do("wait 2", "click Pause", $"down {s.x:0} {s.y:0}", $"up {s.x:0} {s.y:0}", "click PauseResume", "wait 2");
        // Only the first shot was spent (20 to 19); the press and release made while the pause
        // popup was up fired nothing.
        Assert.Equal("19", g.Text("Shots"));
        // Replay: the map with the played level's prestart over it, time running again.
        g.Do("click Pause", "click PauseReplay", "wait 1");
        Assert.StartsWith("panel WorldPanel\npopup PrestartPopup\n", g.Show());
        // Leaving the pause through Replay puts timeScale back to 1.
        Assert.Equal(("Level 3", 1f), (g.Text("PrestartLevel"), Time.timeScale));
        // Map: the map alone.
        g.Do("click StartGame", "wait 2", "click TutorialClose", "wait 1", "click Pause", "click PauseMap", "wait 1");
        string map = g.Show();
        Assert.StartsWith("panel WorldPanel", map);
        Assert.DoesNotContain("popup ", map);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Job20_RateAtLevel3OpensTheStoreKeepsTheFlagAndWinsWithoutAnAd()
    {
        // No using, because Restart disposes this game.
        var g = new PlayedGame(SavedProfile(3));
        Play(g);
        Win(g);
        Assert.True(g.Shows("RatePopup"));
        Assert.False(g.Shows("WinPopup"));
        g.Printed();
        // The 8 s wait lets the win sequence continue after the rating choice.
        g.Do("click RateNow", "wait 8");
        string printed = g.Printed();
        Assert.Contains("Application.OpenURL: https://example.com/store/witch-bubble-shooter/android\n", printed);
        Assert.True(g.Shows("WinPopup"));
        Assert.DoesNotContain("Ads: interstitial Show", printed);
        // Rated is kept: on the next start level 3 won again goes straight to the win popup, with an ad.
        using var again = g.Restart();
        // On this second start the player counts as returning, so the cross-promotion panel opens
        // by itself and has to be closed first.
        again.Do("click CrossClose", "click World", "wait 1");
        again.TapLevel(3);
        again.Do("click StartGame", "wait 2");
        again.Printed();
        Win(again);
        Assert.Contains("Ads: interstitial Show\n", again.Printed());
        Assert.False(again.Shows("RatePopup"));
        Assert.True(again.Shows("WinPopup"));
    }

    [Fact]
    public void Job20_RateCancelShowsTheWinWithAnAd()
    {
        using var g = new PlayedGame(SavedProfile(3));
        Play(g);
        Win(g);
        g.Printed();
        g.Do("click RateCancel", "wait 8");
        Assert.Contains("Ads: interstitial Show\n", g.Printed());
        Assert.True(g.Shows("WinPopup"));
        Assert.False(g.Shows("RatePopup"));
        // Cancelling leaves USER_RATE at 0.
        Assert.Equal(0, PlayerPrefs.GetInt("USER_RATE"));
    }

    [Fact]
    public void Job21_BombPacksCostCoinsAndShortOfCoinsSaySo()
    {
        // The prices seen here are 250, 400 and 590 coins for 3, 6 and 9 bombs. 1240 goes to 990,
        // then 590, then exactly 0, while bombs go 3, 9, 18.
        using var g = new PlayedGame(SavedProfile(1, coins: 1240));
        g.Do("click Shop", "wait 1");
        Assert.Equal("1240", g.Text("ShopCoins"));
        g.Do("click Buy3Bombs");
        Assert.Equal(("990", 3), (g.Text("ShopCoins"), Saved(g).bombCount));
        g.Do("click Buy6Bombs");
        Assert.Equal(("590", 9), (g.Text("ShopCoins"), Saved(g).bombCount));
        g.Do("click Buy9Bombs");
        Assert.Equal(("0", 18), (g.Text("ShopCoins"), Saved(g).bombCount));
        // A fourth purchase with 0 coins must change neither the coins nor the bombs.
        g.Do("click Buy3Bombs", "wait 1");
        Assert.True(g.Shows("NotEnoughCoinsPopup"));
        Assert.Equal(("0", 18), (g.Text("ShopCoins"), Saved(g).bombCount));
        g.Do("click NotEnoughOk", "wait 1", "click ShopClose", "wait 1");
        Play(g);
        Assert.Equal("18", g.Text("BombCount"));
    }

    [Fact]
    public void Job22_CoinPacksPayOnlyWhenTheStoreSaysPaid()
    {
        using var g = new PlayedGame();
        g.Do("click Coins", "wait 1");
        g.Printed();
        // PlayedGame sets the store to answer unpaid, so this first purchase adds nothing.
        g.Do("click Buy40Coins");
        Assert.Contains("Store: Buy coins_40: unpaid", g.Printed());
        Assert.Equal("0", g.Text("IAPCoins"));
        // The paid flag is static. finally turns it off again even when an assertion fails, and
        // PlayedGame's constructor also resets it.
        Billing.Store.SetAnswerPaidForTests(true);
        try
        {
            int coins = 0;
            // Running totals: 40, 190, 540, 1440, 3440, 7040.
            foreach (int pack in new[] { 40, 150, 350, 900, 2000, 3600 })
            {
                g.Do($"click Buy{pack}Coins");
                Assert.Contains($"Store: Buy coins_{pack}: paid", g.Printed());
                Assert.Equal((coins += pack).ToString(), g.Text("IAPCoins"));
            }
            // IAPTest adds 40 coins without going through the store, giving 7080, which must also
            // be saved.
            g.Do("click IAPTest");
            Assert.Equal((coins + 40).ToString(), g.Text("IAPCoins"));
            Assert.Equal(coins + 40, Saved(g).coins);
        }
        finally
        {
            Billing.Store.SetAnswerPaidForTests(false);
        }
    }

    [Fact]
    public void Job23_FreeCoinsHidesTakenOffersStacksTheRestAndKeepsATakenOne()
    {
        using var g0 = new PlayedGame(SavedProfile(1, 0, "RateApp"));
        string[] Offers(PlayedGame game)
        {
            var shown = GameObject.Find("Offers").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToList();
            // Visible offers stack 120 units apart from 0 down and the container is 120 per row
            // tall. Three rows give a height of 360 and y values of 0, -120 and -240.
            Assert.Equal(shown.Count * 120f, ((RectTransform)GameObject.Find("Offers").transform).sizeDelta.y);
            Assert.Equal(shown.Select((t, i) => -120f * i), shown.Select(t => t.localPosition.y));
            return shown.Select(t => t.name).ToArray();
        }
        g0.Do("click FreeCoins", "wait 1");
        Assert.Equal(new[] { "LoginFB", "InstallApp", "VungleAds", "AdColonyAds", "UnityAds" }, Offers(g0));
        g0.Do("click InstallApp", "click VungleAds");
        Assert.Equal(new[] { "LoginFB", "AdColonyAds", "UnityAds" }, Offers(g0));
        // Next start: the install offer stays taken; the ad offers come back.
        using var g = g0.Restart();
        g.Do("click FreeCoins", "wait 1");
        Assert.Equal(new[] { "LoginFB", "VungleAds", "AdColonyAds", "UnityAds" }, Offers(g));
    }

    [Fact]
    public void Job24_BannerDuringPlayOnlyAndAnInterstitialOnLosing()
    {
        using var g = new PlayedGame();
        g.Printed();
        Play(g);
        // Only the last banner line counts, so a Show followed by a Hide would fail.
        Assert.EndsWith("Ads: banner Show", Banner(g.Printed()));
        g.ShootAll(lose: true);
        g.Do("wait 1");
        string printed = g.Printed();
        Assert.EndsWith("Ads: banner Hide", Banner(printed));
        Assert.Contains("Ads: interstitial Show\n", printed);
        g.Do("click LoseRestart", "wait 2", "click TutorialClose", "wait 1");
        Assert.EndsWith("Ads: banner Show", Banner(g.Printed()));
        g.Do("click Pause", "click PauseMap", "wait 1");
        Assert.EndsWith("Ads: banner Hide", Banner(g.Printed()));
    }

    /// <summary>
    /// Last throws when no banner line was printed.
    /// </summary>
    static string Banner(string printed) => printed.Split('\n').Last(l => l.StartsWith("Ads: banner"));

    [Fact]
    public void Job25_EachScreenIsLogged()
    {
        using var g = new PlayedGame();
        g.Do("click World", "wait 1", "tap 260 300", "click StartGame", "wait 2", "click TutorialClose", "wait 1");
        Win(g);
        g.Do("click WinReplay", "wait 2", "click TutorialClose", "wait 1");
        g.ShootAll(lose: true);
        g.Do("wait 1", "click LoseMap", "wait 1", "key Escape", "wait 1");
        // Substring(21) strips the 21-character prefix "Analytics: LogScreen ". The order expected
        // here, with repeats, is the order of the screens visited.
        Assert.Equal(new[] { "Home Screen", "World Screen", "Gameplay - Level : 1", "Win Screen Level 1", "Gameplay - Level : 1",
            "Lose Screen Level 1", "World Screen", "Home Screen" },
            g.Printed().Split('\n').Where(l => l.StartsWith("Analytics: LogScreen ")).Select(l => l.Substring(21)));
    }

    [Fact]
    public void Job26_CrossPromotionLoadsShowsForAReturningPlayerAndOpensItems()
    {
        // No using, because Restart disposes this game.
        var g = new PlayedGame();
        // The server answers in real time, so Until waits instead of a fixed number of frames.
        Until(g, () => GameObject.Find("MoreGames") != null);
        string printed = g.Printed();
        Assert.Contains("CrossPromoServer: POST /ads", printed);
        Assert.NotNull(GameObject.Find("MoreGames"));
        Assert.Null(GameObject.Find("CrossPromoPanel"));
        // The rate threshold comes from the server's config.
        Assert.Equal(3, SUGame.Get<SUCrossPromotion>().Config.minLevelShowRate);
        // A returning player: the panel opens by itself with every item's image.
        using var again = g.Restart();
        // Waits until the third small slot has its image.
        Until(again, () => GameObject.Find("SmallAd3")?.GetComponent<UnityEngine.UI.Image>().sprite != null);
        foreach (string item in new[] { "BigAd", "SmallAd1", "SmallAd2", "SmallAd3" })
            Assert.Equal(64f, GameObject.Find(item).GetComponent<UnityEngine.UI.Image>().sprite.rect.width); // the server's image
        again.Do("click SmallAd2");
        Assert.Contains("Application.OpenURL: https://example.com/games/small2\n", again.Printed());
        again.Do("click CrossClose");
        Assert.Null(GameObject.Find("CrossPromoPanel"));
        again.Do("click MoreGames");
        Assert.NotNull(GameObject.Find("CrossPromoPanel"));
        // The shown panel takes a press on the map beneath it.
        again.Do("click World", "wait 1");
        again.TapLevel(1);
        // While the panel is shown, the tap on level 1 opens no prestart. After CrossClose the
        // same tap does.
        Assert.Null(GameObject.Find("PrestartPopup"));
        again.Do("click CrossClose");
        again.TapLevel(1);
        Assert.NotNull(GameObject.Find("PrestartPopup"));
        // A big ad and two small ones are enough: the third slot stays empty.
        string file = Path.GetTempFileName();
        // A config with one big ad and only two small ones, and a rate condition of 3.
        File.WriteAllText(file, "{\"smart_more_app\":{\"big_ad\":{\"url\":\"b\",\"image\":\"b.png\"},\"small_ad\":["
            + "{\"url\":\"s1\",\"image\":\"1.png\"},{\"url\":\"s2\",\"image\":\"2.png\"}]},\"number_level_passed_to_rate\":{\"rate_condition\":3}}");
        using var twoSmall = new AdServer(file);
        twoSmall.Start();
        using var fewer = new PlayedGame(adUrl: twoSmall.AdUrl);
        Until(fewer, () => GameObject.Find("MoreGames") != null);
        // MoreGames still appears, so two small ads are enough for the config to load.
        Assert.NotNull(GameObject.Find("MoreGames"));
    }

    [Fact]
    public void Job27_ProgressCoinsBombsAndSettingsLastToTheNextStart()
    {
        // No using, because Restart disposes this game.
        var g = new PlayedGame();
        // Three test purchases of 40 each give 120. The win adds 15 and the 35 expected on the
        // next start leaves 100 spent on the bomb.
        g.Do("click Coins", "wait 1", "click IAPTest", "click IAPTest", "click IAPTest", "click IAPClose", "wait 1");
        Play(g);
        Win(g);
        g.Do("click WinNext", "wait 3", "click BuyBomb", "click ReturnWorld", "wait 1", "key Escape", "wait 1",
            "click Sound", "click Music");
        using var again = g.Restart();
        string home = again.Show();
        Assert.Contains("button Canvas/HomePanel/Sound: sound_off", home);
        Assert.Contains("button Canvas/HomePanel/Music: music_off", home);
        // Sound and music turned off before quitting stay off, and the home music loops muted.
        Assert.Contains("sound bg_home (looping) (muted)", home);
        again.Do("click CrossClose", "click World", "wait 1");
        string map = again.Show();
        Assert.Equal("35", again.Text("WorldCoins"));
        Assert.Contains("Point1/LevelInstance(Clone)/Stars: star_3", map);
        Assert.Contains("Point2/LevelInstance(Clone)/Icon: icon_normal", map);
        Assert.Contains("Point3/LevelInstance(Clone)/Icon: icon_lock", map);
        again.TapLevel(2);
        again.Do("click StartGame", "wait 2");
        // The single bomb bought on level 2's prestart is still there on the next start.
        Assert.Equal("1", again.Text("BombCount"));
    }

    [Fact]
    public void Job28_DoubleTapOnThePickerShowsTheLogAndCloseHidesIt()
    {
        using var g = new PlayedGame();
        // Returns null while LogText cannot be found, which means the log is hidden.
        string Log() => GameObject.Find("LogText")?.GetComponent<UnityEngine.UI.Text>().text;
        // A one-second wait separates the first two clicks, so they are not a double tap and no
        // log appears. The third click right after the second is one.
        g.Do("click LogPicker", "wait 1", "click LogPicker");
        Assert.Null(Log());
        g.Do("click LogPicker");
        Assert.Contains("]Google Admob Init!---</color>\n", Log());
        Assert.Contains("]Return user? False</color>\n", Log());
        g.Do("click LogClose");
        Assert.Null(Log());
    }

    [Fact]
    public void Job29_FacebookSignInHidesTheFreeCoinsRowForGoodAndShowsSuccessOrFail()
    {
        var g = new PlayedGame();
        g.Do("click FreeCoins", "wait 1", "click LoginFB");
        // Signing in removes the LoginFB offer at once.
        Assert.Contains("Facebook: Login: completed\n", g.Printed());
        Assert.Null(GameObject.Find("LoginFB"));
        using var again = g.Restart();
        again.Do("click FreeCoins", "wait 1");
        // The removal is kept: the offer is gone after a restart as well.
        Assert.Null(GameObject.Find("LoginFB"));
        again.Do("click FreeCoinsClose", "wait 1", "click Facebook", "click FacebookLogin", "wait 1");
        Assert.True(again.Shows("LoginSuccessPopup"));
        again.Do("click LoginSuccessClose", "wait 1");
        // The fail flag is static, so it is turned off straight after the attempt and later logins
        // succeed.
        Facebook.Account.SetLoginFailsForTests(true);
        again.Do("click Facebook", "click FacebookLogin", "wait 1");
        Facebook.Account.SetLoginFailsForTests(false);
        Assert.Contains("Facebook: Login: failed\n", again.Printed());
        Assert.True(again.Shows("LoginFailPopup"));
        Assert.False(again.Shows("LoginSuccessPopup"));
    }

    [Fact]
    public void Job30_InviteAndTheThreeVideoButtonsCallTheirServices()
    {
        using var g = new PlayedGame();
        g.Do("click World", "wait 1", "click InviteFriends", "key Escape", "wait 1");
        g.Do("click Ads", "wait 1", "click AdsVungle", "click AdsAdColony", "click AdsUnity");
        string printed = g.Printed();
        // Each expected text must be followed by a newline, so it has to end a printed line.
        Assert.All(new[] { "Facebook: InviteFriends", "Vungle: ShowVideo", "AdColony: ShowVideo", "UnityAds: ShowVideo" }, l => Assert.Contains(l + "\n", printed));
    }

    // ------------------------------------------------------------------ rules

    [Fact]
    public void Session_ShotsStopAtZeroScoresAddUpAndOnlyAWinIsSaved()
    {
        // The game is booted only for its fresh PlayerPrefs file; the session under test is driven
        // by hand.
        using var g = new PlayedGame();
        var session = new GameSession();
        var level = new LevelJSON { shots = 1, scores = new[] { 100, 500, 1000 } };
        // The second argument is the level index: 5 is the last of six, where the win is saved
        // below.
        session.StartSession(level, 5);
        session.ReduceShot();
        // A second ReduceShot with no shots left keeps the count at 0.
        session.ReduceShot();
        Assert.Equal(0, session.ShotCount);
        session.UpdateScore(3);
        session.UpdateScore(2);
        session.UpdateEndBallScore(1);
        // 540 is at or above the 500 mark and below 1000, so two stars.
        Assert.Equal((540, 2), (session.Score, session.GetStarCount()));
        session.EndSession(false);
        // A loss saves nothing, so the fresh file still has no profile.
        Assert.Equal("", PlayerPrefs.GetString("__LOCAL__"));
        session.EndSession(true); // the last level: nothing after it to open
        Assert.Equal((540, GameLevelState.STATE_UNLOCK_2), (Saved(g).data.Levels[5].score, Saved(g).data.Levels[5].state));
        session.StartSession(level, 0);
        // Starting again resets the score to 0 and the shots to the level's 1.
        Assert.Equal((0, 1), (session.Score, session.ShotCount));
        session.UpdateScore(7);
        session.EndSession(true);
        GameLevelState[] saved = Saved(g).data.Levels;
        // Winning level index 0 saves 650 with two stars and unlocks level index 1.
        Assert.Equal((650, GameLevelState.STATE_UNLOCK_2, GameLevelState.STATE_UNLOCK), (saved[0].score, saved[0].state, saved[1].state));
    }

    [Fact]
    public void Profile_PadsUnlocksTheFirstKeepsTheHigherScoreAndReloads()
    {
        using var g = new PlayedGame();
        var save = new LocalUserProfile(0) { coins = 7, bombCount = 2 };
        // Two saved levels: a default first one and a second with 900 and two stars.
        save.data.SetLevel(new[] { new GameLevelState(), new GameLevelState { score = 900, state = GameLevelState.STATE_UNLOCK_2 } });
        PlayerPrefs.SetString("__LOCAL__", JsonUtility.ToJson(save));
        var profile = new LocalProfile();
        // InitProfile pads the save to six levels and unlocks the first.
        profile.InitProfile();
        // Two saved levels, the first locked: six levels, the first open.
        Assert.Equal(GameLevelState.STATE_UNLOCK, profile.GetLevelInfo(0).state);
        Assert.NotNull(profile.GetLevelInfo(5));
        Assert.Null(profile.GetLevelInfo(6));
        // Indices outside 0..5 give null instead of throwing.
        Assert.Null(profile.GetLevelInfo(-1));
        Assert.Equal((7, 2), (profile.coins, profile.bombCount));
        // Only a higher score replaces the old one, and its stars with it; a star count past 3 changes nothing.
        profile.SetScore(1, 800, 3);
        Assert.Equal((900, GameLevelState.STATE_UNLOCK_2), (profile.GetLevelInfo(1).score, profile.GetLevelInfo(1).state));
        profile.SetScore(1, 1000, 0);
        Assert.Equal((1000, GameLevelState.STATE_UNLOCK_0), (profile.GetLevelInfo(1).score, profile.GetLevelInfo(1).state));
        // A star count of 4 is ignored and the state stays STATE_UNLOCK_0.
        profile.GetLevelInfo(1).SetStar(4);
        Assert.Equal(GameLevelState.STATE_UNLOCK_0, profile.GetLevelInfo(1).state);
        // Opening a passed level keeps its stars; the last level has no next one.
        profile.UnlockNextLevel(0);
        profile.UnlockNextLevel(1);
        profile.UnlockNextLevel(5);
        profile.SaveProfile();
        var reloaded = new LocalProfile();
        reloaded.InitProfile();
        // Index 0 was opened at start, index 1 keeps its stars after unlocking, index 2 opens, and
        // unlocking 5 adds nothing. Saving then reloading keeps all of it, with highestLevel at 2.
        Assert.Equal(new[] { 1, 2, 1, 0, 0, 0 }, Enumerable.Range(0, 6).Select(i => reloaded.GetLevelInfo(i).state));
        Assert.Equal(1000, reloaded.GetLevelInfo(1).score);
        Assert.Equal((2, 7), (reloaded.Profile.data.highestLevel, reloaded.coins));
    }

    [Fact]
    public void Profile_ASaveWithMoreLevelsThanTheGameIsTrimmed()
    {
        var save = new LocalUserProfile(8);
        foreach (GameLevelState level in save.data.Levels)
            level.Unlock();
        // The game boots first so that PlayerPrefs.FilePath points to its file before the
        // eight-level save is written over the saved profile.
        using var g = new PlayedGame(SavedProfile(1));
        PlayerPrefs.SetString("__LOCAL__", JsonUtility.ToJson(save));
        var profile = new LocalProfile();
        profile.InitProfile();
        Assert.Null(profile.GetLevelInfo(6));
        // Trimming to six leaves highestLevel at 5, the last index.
        Assert.Equal(5, profile.Profile.data.highestLevel);
    }

    [Fact]
    public void RateRule_BelowTheMinimumTheWinWithoutAnAd_PastItOffTheTenLevelStepWithOne()
    {
        // Disposed by hand before the second game boots, so Console.Out is restored in between.
        var low = new PlayedGame(SavedProfile(2));
        Play(low);
        low.Printed();
        Win(low);
        // Level 2 is below the minimum of 3, so the win comes without an ad.
        Assert.DoesNotContain("Ads: interstitial Show", low.Printed());
        Assert.True(low.Shows("WinPopup"));
        low.Dispose();
        using var g = new PlayedGame(SavedProfile(4));
        Play(g);
        g.Printed();
        Win(g);
        // Level 4 is past the minimum, so the win comes with an interstitial and no rate popup.
        Assert.Contains("Ads: interstitial Show\n", g.Printed());
        Assert.False(g.Shows("RatePopup"));
        Assert.True(g.Shows("WinPopup"));
    }
}
