// Start-up, home, sound, help, world map, prestart and level loading, played as the player does (issue 4, jobs 1-8).
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds a PlayedGame, feeds it input commands such as "click Name", "tap X Y",
/// "down/move/up X Y", "key Escape" and "wait seconds", then checks the text from Show (panels,
/// popups, sprites with positions, sounds), the log from Printed, or scene objects found directly.
/// </summary>
public class HomeAndMapTests
{
    // Taps level 1's icon while the map shows its bottom (fresh profile or highest level 1 or 2).
    const string Level1 = "tap 260 300";
    /// <summary>
    /// These are appended to "PointN" to match a level's icon or stars line in the Show text; for
    /// example "Point5" + Icon matches the start of "Point5/LevelInstance(Clone)/Icon:
    /// icon_normal".
    /// </summary>
    const string Icon = "/LevelInstance(Clone)/Icon: ", Stars = "/LevelInstance(Clone)/Stars: ";

    // A start whose saved profile has levels 1..n passed with these stars (score 100000 each), the next one open.
    static PlayedGame Progress(params int[] stars)
    {
        // The game is made first, then its local profile is changed and saved, and Restart starts
        // over from that save, so the returned start sees the progress as a returning player
        // would.
        var g = new PlayedGame();
        var profile = ProfileSystem.localProfile;
        for (int i = 0; i < stars.Length; i++)
        {
            // Index i is the level counted from zero, so Progress(0, 1, 2, 3) passes levels 1 to 4
            // with 0, 1, 2 and 3 stars, and UnlockNextLevel on the last one opens level 5.
            profile.SetScore(i, 100000, stars[i]);
            profile.UnlockNextLevel(i);
        }
        profile.SaveProfile();
        PlayedGame again = g.Restart();
        again.Do("click CrossClose"); // a returning player's cross-promotion panel
        return again;
    }

    // Screen position "X Y" of the sprite line matching pattern (a regex on the line after "sprite ").
    static string At(string show, string pattern)
    {
        // Multiline lets ^ match at the start of every line, and the greedy .* takes the last " at
        // X Y" on the line, so "sprite World/Bird: bird at 260 300" gives "260 300".
        Match m = Regex.Match(show, "^sprite .*" + pattern + ".* at (-?\\d+ -?\\d+)", RegexOptions.Multiline);
        // A missing sprite fails the test with the pattern in the message instead of returning an
        // empty position.
        Assert.True(m.Success, pattern + " not on screen");
        return m.Groups[1].Value;
    }


    /// <summary>
    /// The second number of the position, so "260 300" gives 300.
    /// </summary>
    static int Y(string show, string pattern) => int.Parse(At(show, pattern).Split(' ')[1]);

    /// <summary>
    /// Each aim dot is its own sprite line under Gameplay/AimLine, so the number of such lines is
    /// the number of dots drawn.
    /// </summary>
    static int AimDots(string show) => Regex.Matches(show, "^sprite Gameplay/AimLine/Aim", RegexOptions.Multiline).Count;


    // Every cell of the level file is on screen as its bubble, in the order of the file.
    static void AssertGrid(string show, int level)
    {
        // The level is read from its JSON file under Resources.folder, so the check follows
        // whatever that file holds.
        var file = JsonUtility.FromJson<LevelJSON>(File.ReadAllText(Path.Combine(Resources.folder, "Levels", level + ".json")));
        // Each grid sprite line such as "Bubble - 12: bubble_3 at ..." becomes "12=bubble_3".
        var bubbles = Regex.Matches(show, @"^sprite Gameplay/Grid/Bubble - (\d+): (\w+) at", RegexOptions.Multiline)
            .Select(m => m.Groups[1].Value + "=" + m.Groups[2].Value);
        // Cells holding 0 are skipped and every other cell keeps its index in the file, so a value
        // 3 at index 12 becomes "12=bubble_3"; Assert.Equal compares both sequences in order, so
        // the screen must list the bubbles in file order.
        var cells = file.cells.Select((c, i) => (c, i)).Where(x => x.c != 0).Select(x => x.i + "=bubble_" + x.c);
        Assert.Equal(cells, bubbles);
    }

    [Fact]
    public void StartUpLoadsEverySystemAndShowsHomeWithItsMusic()
    {
        using var g = new PlayedGame();
        string printed = g.Printed(), show = g.Show();
        // The loading screen object is gone once start-up is done.
        Assert.Null(GameObject.Find("Loading"));
        var systems = Object.FindObjectsOfType<MonoBehaviour>().OfType<ISystem>().ToList();
        // Seven systems are expected, and each must report progress 1 once loaded.
        Assert.Equal(7, systems.Count);
        Assert.All(systems, s => Assert.Equal(1f, s.progress));
        Assert.Contains("Store: Init", printed);
        Assert.Contains("Analytics: LogScreen Home Screen", printed);
        Assert.StartsWith("panel HomePanel\n", show);
        Assert.Contains("sprite Home/HomeWitch: witch", show);
        Assert.Contains("sound bg_home (looping)\n", show);
    }

    [Fact]
    public void SoundAndMusicTogglesFromHomeAndPauseAreKept()
    {
        using var g = new PlayedGame();
        // Both toggles are clicked on the home panel of a fresh start.
        g.Do("click Sound", "click Music");
        string show = g.Show();
        Assert.Contains("button Canvas/HomePanel/Sound: sound_off", show);
        Assert.Contains("button Canvas/HomePanel/Music: music_off", show);
        // The home music keeps its loop but is listed as muted.
        Assert.Contains("sound bg_home (looping) (muted)", show);
        g.Do("click Help");
        // With sound off the Help click makes no button sound; after the second restart, with
        // sound on again, the same click does.
        Assert.DoesNotContain("sound button", g.Show());

        // The restart reads the saved settings, so the off states set on home must show in the
        // pause popup of a new game.
        using var h = g.Restart();
        h.Do("click Play", "click TutorialClose", "wait 1", "click Pause");
        show = h.Show();
        Assert.Contains("button Canvas/Popups/PausePopup/PauseSound: sound_off", show);
        Assert.Contains("button Canvas/Popups/PausePopup/PauseMusic: music_off", show);
        Assert.Contains("sound bg_game (looping) (muted)", show);
        // Turning both on from pause must unmute the gameplay loop at once and also be what the
        // home panel shows after going back through the map.
        h.Do("click PauseSound", "click PauseMusic");
        show = h.Show();
        Assert.Contains("PauseSound: sound_on", show);
        Assert.Contains("sound bg_game (looping)\n", show);
        h.Do("click PauseMap", "wait 1", "key Escape", "wait 1");
        show = h.Show();
        Assert.Contains("button Canvas/HomePanel/Sound: sound_on", show);
        Assert.Contains("button Canvas/HomePanel/Music: music_on", show);

        // A further restart checks that the settings turned on from pause were saved as well.
        using var k = h.Restart();
        show = k.Show();
        Assert.Contains("button Canvas/HomePanel/Sound: sound_on", show);
        Assert.Contains("button Canvas/HomePanel/Music: music_on", show);
        Assert.Contains("sound bg_home (looping)\n", show);
        k.Do("click Help");
        Assert.Contains("sound button\n", k.Show());
    }

    [Fact]
    public void HelpOpensFromHomeAndGoesBackByButtonAndEscape()
    {
        using var g = new PlayedGame();
        // The Help panel replaces home and hides the witch; both its back button and Escape return
        // to home.
        g.Do("click Help");
        string show = g.Show();
        Assert.StartsWith("panel HelpPanel\n", show);
        Assert.Contains("text Canvas/HelpPanel/HelpText: ", show);
        Assert.DoesNotContain("HomeWitch", show);
        g.Do("click HelpBack");
        Assert.StartsWith("panel HomePanel\n", show = g.Show());
        Assert.Contains("HomeWitch", show);
        g.Do("click Help", "key Escape");
        Assert.StartsWith("panel HomePanel\n", g.Show());
    }

    [Fact]
    public void WorldMapShowsLevelStatesBirdScrollsAndEscapesHome()
    {
        // Four passed levels with 0 to 3 stars leave level 5 open and level 6 locked, which gives
        // the expected icons below.
        using var g = Progress(0, 1, 2, 3);
        g.Do("click World", "wait 1");
        string show = g.Show();
        Assert.StartsWith("panel WorldPanel\n", show);
        string[] icons = { "icon_passed", "icon_passed", "icon_passed", "icon_passed", "icon_normal", "icon_lock" };
        for (int i = 0; i < 6; i++)
        {
            Assert.Contains($"Point{i + 1}{Icon}{icons[i]}", show);
            Assert.Contains($"Point{i + 1}/LevelInstance(Clone)/Digit1: numb_{i + 1}", show);
            // Level i + 1 shows star_i for the i stars it was passed with, and the open and locked
            // levels show no stars sprite.
            Assert.Equal(i < 4, show.Contains($"Point{i + 1}{Stars}star_{i}"));
        }
        // No level number on screen needs a second digit.
        Assert.DoesNotContain("Digit2", show);
        // The bird sits on the highest open level, level 5.
        Assert.Equal(At(show, "Point5" + Regex.Escape(Icon)), At(show, "World/Bird: bird"));

        // The map starts at its top (level 5); dragging up scrolls down to its bottom and no further.
        int top = Y(show, "Point1/.*Icon");
        // A 50-pixel drag moves level 1's icon by 48 to 54 pixels, so the map follows the finger
        // closely.
        g.Do("down 650 600", "move 650 650", "wait 1", "up 650 650");
        int step = Y(g.Show(), "Point1/.*Icon");
        Assert.InRange(step - top, 48, 54);
        // A 1100-pixel drag moves the map past the first step but by no more than the drag;
        // repeating it leaves the icon where it was, so the map stops at that edge.
        g.Do("down 650 100", "move 650 1200", "wait 1", "up 650 1200");
        int bottom = Y(g.Show(), "Point1/.*Icon");
        Assert.InRange(bottom, step + 1, top + 1100);
        g.Do("down 650 100", "move 650 1200", "wait 1", "up 650 1200");
        Assert.Equal(bottom, Y(g.Show(), "Point1/.*Icon"));
        // Dragging 3200 pixels the other way brings the icon back exactly to its start, so the map
        // stops at that end too.
        g.Do("down 650 1200", "move 650 -2000", "wait 1", "up 650 -2000");
        Assert.Equal(top, Y(g.Show(), "Point1/.*Icon"));

        g.Do("key Escape");
        Assert.StartsWith("panel HomePanel\n", g.Show());
    }

    [Fact]
    public void TappingAnOpenLevelShowsItsPrestartButALockedOneDoesNot()
    {
        // Level 1 passed with 2 stars leaves level 2 open and level 3 locked.
        using var g = Progress(2);
        g.Do("click World");
        g.TapLevel(3);
        // The locked level 3 opens no popup.
        Assert.False(g.Shows("PrestartPopup"));
        g.TapLevel(1);
        string show = g.Show();
        Assert.Contains("popup PrestartPopup", show);
        Assert.Contains("PrestartLevel: Level 1", show);
        // Tapping an open level also moves the bird onto that level's icon.
        Assert.Equal(At(show, "Point1" + Regex.Escape(Icon)), At(show, "World/Bird: bird"));
        // The popup's background takes a tap on another open level.
        g.TapLevel(2);
        Assert.Equal("Level 1", g.Text("PrestartLevel"));
    }

    [Fact]
    public void PrestartStartsReturnsAndBuysAimLineAndBomb()
    {
        using var g = new PlayedGame();
        // A fresh profile has too few coins for the aim line, so its buy button opens the
        // not-enough-coins popup.
        g.Do("click World", Level1, "wait 1", "click BuyAimLine");
        Assert.True(g.Shows("NotEnoughCoinsPopup"));
        g.Do("click NotEnoughOk", "click ReturnWorld", "wait 1");
        // Closing that popup and returning to the world leaves no popup open.
        Assert.DoesNotContain("popup ", g.Show());

        // Four test purchases in the shop raise the coins to 160.
        g.Do("click BuyCoins", "click IAPTest", "click IAPTest", "click IAPTest", "click IAPTest", "click IAPClose");
        g.Do(Level1, "wait 1");
        Assert.Equal("160", g.Text("PrestartCoins"));
        g.Do("click BuyAimLine", "click BuyBomb");
        string show = g.Show();
        // Buying both boosters takes 150 of the 160 coins, leaving 10, and each buy button then
        // stops taking clicks.
        Assert.Contains("PrestartCoins: 10", show);
        Assert.Contains("BuyAimLine: button (not interactable)", show);
        Assert.Contains("BuyBomb: button (not interactable)", show);
        g.Do("click StartGame", "wait 1", "click TutorialClose", "wait 2");
        Assert.StartsWith("panel GameplayPanel\n", show = g.Show());
        // The bought bomb is already in stock when the level starts.
        Assert.Contains("BombCount: 1", show);
        g.Do("down 360 900");
        Assert.InRange(AimDots(g.Show()), 7, 24); // the plain line stops after 6 dots

        // Back on the map with 10 coins left, the bomb can't be bought again and the coins are
        // unchanged.
        g.Do("up 360 900", "wait 3", "click Pause", "click PauseMap", "wait 1", Level1, "wait 1", "click BuyBomb");
        Assert.True(g.Shows("NotEnoughCoinsPopup"));
        Assert.Equal("10", g.Text("PrestartCoins"));
    }

    [Fact]
    public void PlayFromHomeStartsTheHighestOpenLevel()
    {
        // With level 1 passed, level 2 is the highest open level; Play starts it, and no tutorial
        // popup appears on it.
        using var g = Progress(3);
        g.Do("click Play", "wait 1");
        Assert.Contains("Analytics: LogScreen Gameplay - Level : 2", g.Printed());
        string show = g.Show();
        Assert.StartsWith("panel GameplayPanel\n", show);
        AssertGrid(show, 2);
        Assert.DoesNotContain("TutorialPopup", show);
    }

    [Fact]
    public void ALevelLoadsItsGridShotsScoreDucksStarMeterAndTutorial()
    {
        using var g = new PlayedGame();
        // A fresh profile opens level 1 from the map, and its start shows the grid, counters and
        // tutorial.
        g.Do("click World", Level1, "wait 1", "click StartGame", "wait 1");
        string show = g.Show();
        AssertGrid(show, 1);
        Assert.Equal("20", g.Text("Shots"));
        Assert.Equal("Score: 0", g.Text("Score"));
        Assert.Equal("0/3", g.Text("Ducks"));
        Assert.Equal(3, Regex.Matches(show, @"image Canvas/GameplayPanel/Star\d: star_off").Count);
        var meter = GameObject.Find("StarMeter").GetComponent<UnityEngine.UI.Slider>();
        // The star meter begins empty with a maximum of 7000.
        Assert.Equal((0f, 7000f), (meter.value, meter.maxValue));
        Assert.Contains("popup TutorialPopup", show);
        Assert.Contains("TutorialText: Hold to aim", show);
    }

    // ---- the rules these rest on: popup handshake and back button, map presses, booster reset, profile on a win

    [Fact]
    public void BackButtonWaitsForThePopupAndAQueuedPopupShowsAfterTheCloseAnimation()
    {
        using var g = new PlayedGame();
        // Escape while the prestart popup is open keeps both the world panel and the popup, so the
        // back button does not act over an open popup.
        g.Do("click World", Level1, "wait 1", "key Escape");
        string show = g.Show();
        Assert.StartsWith("panel WorldPanel\n", show);
        Assert.Contains("popup PrestartPopup", show);
        // Starting the game switches to gameplay while the prestart popup is still closing; the
        // tutorial popup waits until that close has finished.
        g.Do("click StartGame");
        show = g.Show();
        Assert.StartsWith("panel GameplayPanel\n", show);
        Assert.Contains("popup PrestartPopup", show);
        Assert.DoesNotContain("popup TutorialPopup", show);
        g.Do("wait 1");
        show = g.Show();
        Assert.DoesNotContain("popup PrestartPopup", show);
        Assert.Contains("popup TutorialPopup", show);

        // Going back to the map by pause, reopening the prestart, returning to the world and
        // pressing Escape ends on home.
        g.Do("click TutorialClose", "wait 1", "click Pause", "click PauseMap", "wait 1", Level1, "wait 1", "click ReturnWorld", "key Escape");
        Assert.StartsWith("panel HomePanel\n", g.Show());
    }

    [Fact]
    public void MapPressesClickOnlyTheOpenIconTheyStartAndEndOnAndLockedIconsDrag()
    {
        using var g = new PlayedGame();
        // A press that starts on level 1's icon but ends 200 pixels away opens no popup, and the
        // icon is still at 260 300 after it.
        g.Do("click World", "down 260 300", "move 460 500", "up 460 500", "wait 1");
        string show = g.Show();
        Assert.DoesNotContain("popup ", show);
        Assert.Equal("260 300", At(show, "Point1" + Regex.Escape(Icon)));
        // A press starting at 460 500 and dragged up 100 pixels scrolls the map, moving level 1's
        // icon from 300 to about 200, and opens no popup.
        g.Do("down 460 500", "move 460 400", "wait 1", "up 460 400");
        show = g.Show();
        Assert.DoesNotContain("popup ", show);
        Assert.InRange(Y(show, "Point1/.*Icon"), 190, 210);
    }

    [Fact]
    public void AnAimLineLastsOnePrestartButABoughtBombStaysInStock()
    {
        using var g = new PlayedGame();
        // Four test purchases give the 160 coins needed for both boosters.
        g.Do("click Coins", "click IAPTest", "click IAPTest", "click IAPTest", "click IAPTest", "click IAPClose");
        // Both boosters are bought on one prestart, then the popup is closed and reopened before
        // starting.
        g.Do("click World", Level1, "wait 1", "click BuyAimLine", "click BuyBomb", "click ReturnWorld", "wait 1", Level1, "wait 1");
        string show = g.Show();
        Assert.Contains("PrestartCoins: 10", show);
        // The reopened prestart lets the aim line be bought again while only 10 coins remain, so
        // the earlier buy was spent.
        Assert.Contains("BuyAimLine: button\n", show);
        g.Do("click StartGame", "wait 1", "click TutorialClose", "wait 2", "down 360 900");
        // Only the six dots of the plain line show, while the bomb bought earlier is still in
        // stock.
        Assert.Equal(6, AimDots(show = g.Show()));
        Assert.Contains("BombCount: 1", show);
    }

    [Fact]
    public void AWinKeepsAHigherSavedScoreAndDoesNotResetAPassedNextLevel()
    {
        // Level 1 is saved with score 100000 and 1 star, level 2 with 2 stars and level 3 open;
        // level 1 is then replayed and won.
        using var g = Progress(1, 2);
        g.Do("click World");
        g.TapLevel(1);
        g.Do("click StartGame", "wait 1", "click TutorialClose", "wait 2");
        g.ShootAll();
        g.Do("wait 10");
        Assert.True(g.Shows("WinPopup"));
        g.Do("click WinNext", "wait 3");
        string show = g.Show();
        // After the win the map still shows level 1's single star and level 2 passed with 2 stars,
        // with level 3 open.
        Assert.Contains("Point1" + Stars + "star_1", show);
        Assert.Contains("Point2" + Icon + "icon_passed", show);
        Assert.Contains("Point2" + Stars + "star_2", show);
        Assert.Contains("Point3" + Icon + "icon_normal", show);
    }
}
