// Play: aiming, shots, pops, misses, swapping, the special bubbles, the bomb button and the grid's move,
// then the grid rules they rest on (neighbours, free cells, overlap casts, the floating sweep, type ids).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts a level from a prepared save and plays it through PlayedGame commands, or calls
/// the grid's matrix, caster and executor directly, then checks the Show text and the bubble list;
/// cell index i stands at column i % W and row i / W.
/// </summary>
public class PlayTests
{
    /// <summary>
    /// Cells per row of the index; even rows use all 10, odd rows only 9, as Valid below checks.
    /// </summary>
    const int W = 10;
    static BubbleGridManager Grid => GameSystem.Gameplay.GridManager;
    static BubbleGridMatrix M => Grid.matrix;

    // The game started from a save with levels 1..level open and some bombs, playing that level.
    static PlayedGame Level(int level, int bombs = 0)
    {
        // A fresh temporary file per start, so no run reads another's saved profile.
        string file = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
        // Levels before the played one get state 3 and the played one state 1; Level(3) writes
        // three entries with states 3, 3 and 1, all with score 0.
        string states = string.Join(",", Enumerable.Range(1, level).Select(l => $"{{\"score\":0,\"state\":{(l < level ? 3 : l == level ? 1 : 0)}}}"));
        string profile = $"{{\"coins\":0,\"bombCount\":{bombs},\"data\":{{\"levelStates\":[{states}]}}}}";
        // The profile JSON is stored as a string under the key "__LOCAL__" of a serialized
        // dictionary, and that file is what PlayedGame is given.
        File.WriteAllText(file, Newtonsoft.Json.JsonConvert.SerializeObject(new Dictionary<string, string> { ["__LOCAL__"] = profile }));
        var g = new PlayedGame(file);
        // Play starts the highest open level, which is the one given; the tutorial is closed only
        // on levels that show it.
        g.Do("click Play", "wait 2");
        if (GameObject.Find("TutorialClose") != null)
            g.Do("click TutorialClose", "wait 1");
        return g;
    }

    /// <summary>
    /// Show's text is split into lines with any carriage return dropped, keeping those that contain
    /// part.
    /// </summary>
    static string[] Lines(PlayedGame g, string part) => g.Show().Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Contains(part)).ToArray();

    static Vector2 At(string line)
    {
        // The two numbers after the last " at " are the screen position, so "... at 120 -40" gives
        // (120, -40).
        string[] w = line.Substring(line.LastIndexOf(" at ") + 4).Split(' ');
        return new Vector2(float.Parse(w[0]), float.Parse(w[1]));
    }

    /// <summary>
    /// The text between the first ": " and the last " at ", so "sprite Gameplay/Bullet: bubble_3 at
    /// 360 100" gives "bubble_3".
    /// </summary>
    static string Name(string line) => line.Substring(line.IndexOf(": ") + 2, line.LastIndexOf(" at ") - line.IndexOf(": ") - 2);

    // The aim dots on screen, in order.
    static List<Vector2> Dots(PlayedGame g) => Lines(g, "sprite Gameplay/AimLine/").Select(At).ToList();

    // The loaded bubble's id and the next one's, read from the sprites (the loaded one is drawn higher).
    static (int main, int next) Bullets(PlayedGame g)
    {
        // Substring(7) drops "bubble_" to leave the id, and sorting by y from high to low puts the
        // loaded bubble first.
        var b = Lines(g, "Bullet: bubble_").OrderByDescending(l => At(l).y).Select(l => int.Parse(Name(l).Substring(7))).ToList();
        // With a single bullet sprite on screen the next id is -1.
        return (b[0], b.Count > 1 ? b[1] : -1);
    }

    // Loads a bubble of one of the wanted colours, swapping if the next one has it.
    static int Load(PlayedGame g, params int[] wanted)
    {
        var (main, next) = Bullets(g);
        if (wanted.Contains(main))
            return main;
        // When neither bubble has a wanted colour the assertion fails the test instead of shooting
        // the wrong colour.
        Assert.Contains(next, wanted);
        // The wait lets the swap finish before the bullets are read again.
        g.Do("click Swap", "wait 0.5");
        return next;
    }

    /// <summary>
    /// True when i is inside the list and its cell holds a bubble; indices past the end count as
    /// empty.
    /// </summary>
    static bool Has(int i) => i >= 0 && i < M.bubbleList.Count && M.bubbleList[i] != null;
    static string Drawn(int i) => Has(i) ? M.bubbleList[i].spriteRenderer.sprite.name : null;
    static int[] Occupied() => Enumerable.Range(0, M.bubbleList.Count).Where(Has).ToArray();

    /// <summary>
    /// Even rows have columns 0 to 9 and odd rows 0 to 8, so (9, 1) is not a cell.
    /// </summary>
    static bool Valid(int x, int y) => x >= 0 && y >= 0 && x < (y % 2 == 0 ? W : W - 1);

    // Hex neighbours: odd rows sit half a bubble right, so even rows reach x-1 and x above and below, odd rows x and x+1.
    static IEnumerable<int> Around(int i)
    {
        // For cell 20 (x 0, row 2, s -1) only 21, 10 and 30 are kept, the other three falling off
        // the left edge.
        int x = i % W, y = i / W, s = y % 2 == 0 ? -1 : 0;
        var cells = new[] { (x - 1, y), (x + 1, y), (x + s, y - 1), (x + s + 1, y - 1), (x + s, y + 1), (x + s + 1, y + 1) };
        return cells.Where(c => Valid(c.Item1, c.Item2)).Select(c => c.Item2 * W + c.Item1);
    }

    /// <summary>
    /// A cell a shot may stop in: a real, empty cell that is either in the top row or beside an
    /// occupied one.
    /// </summary>
    static bool Attached(int i) => Valid(i % W, i / W) && !Has(i) && (i < W || Around(i).Any(Has));

    // Occupied cells linked to the top row.
    static HashSet<int> Hanging()
    {
        // A breadth-first walk from the occupied top-row cells through occupied neighbours; each
        // cell is queued once, since Add returns false for a cell already seen.
        var seen = new HashSet<int>(Enumerable.Range(0, W).Where(Has));
        var queue = new Queue<int>(seen);
        while (queue.Count > 0)
            foreach (int n in Around(queue.Dequeue()).Where(Has))
                if (seen.Add(n))
                    queue.Enqueue(n);
        return seen;
    }

    /// <summary>
    /// Aims at the centre of the cell, moved sideways by dx, and passes settle on to ShootAt.
    /// </summary>
    static void Shoot(PlayedGame g, int cell, float dx = 0, float settle = 3f) => g.ShootAt(M.GetBubblePosition(cell) + new Vector3(dx, 0, 0), settle);

    /// <summary>
    /// Substring(7) drops "Score: " to leave the number.
    /// </summary>
    static int Score(PlayedGame g) => int.Parse(g.Text("Score").Substring(7));

    // GameRule's sweep score, as the design gives it: 3 or 4 bubbles 70 + 40 each, 5 or 6 150 + 50 each, 7 or more 230 + 60 each.
    static int SweepScore(int n) => n >= 7 ? 230 + 60 * n : n >= 5 ? 150 + 50 * n : n >= 3 ? 70 + 40 * n : 0;

    // ---------------------------------------------------------------- jobs

    [Fact]
    public void AimDotsShowWhileHeldAboveTheLineAndBounceOffTheWall()
    {
        using var g = Level(1);
        Assert.Empty(Dots(g));
        // A point low on the left, turned from world units into screen pixels, so the aim line
        // meets the left wall.
        Vector3 p = PlayedGame.Screen(new Vector3(-2.7f, -2.2f, 0));
        g.Do($"down {p.x:0} {p.y:0}");
        var dots = Dots(g);
        Assert.True(dots.Count >= 4);
        // The x a bubble's centre has when it touches the left wall, in screen pixels.
        float wall = PlayedGame.Screen(new Vector3(Grid.WallBoundary.boundaryLeft + M.BubbleRadius, 0, 0)).x;
        // The leftmost dot is where the line turns; it may pass the wall by at most a pixel, must
        // have dots on both sides, and the last dot must lie over 20 pixels back to the right.
        int turn = dots.FindIndex(d => d.x == dots.Min(e => e.x));
        Assert.True(dots[turn].x >= wall - 1, $"dot at {dots[turn].x} beyond the wall at {wall}");
        Assert.InRange(turn, 1, dots.Count - 2);
        Assert.True(dots.Last().x > dots[turn].x + 20, "the line comes back off the wall");
        // Dragging up to y 250 hides the line, and coming back down shows it again.
        g.Do("move 360 250");
        Assert.Empty(Dots(g));
        g.Do($"move {p.x:0} {p.y:0}");
        Assert.NotEmpty(Dots(g));
        // Releasing up there fires nothing, so the shot count stays at 20.
        g.Do("up 360 250", "wait 1");
        Assert.Empty(Dots(g));
        Assert.Equal("20", g.Text("Shots"));
    }

    [Fact]
    public void ShotBouncesOffTheWallAndLandsInTheNearestFreeCell()
    {
        using var g = Level(1);
        // The cells the shot could take, found before it is fired.
        var free = Enumerable.Range(0, 6 * W).Where(Attached).ToList();
        Vector3 p = PlayedGame.Screen(new Vector3(-2.7f, -2.2f, 0));
        g.Do($"down {p.x:0} {p.y:0}", $"up {p.x:0} {p.y:0}");
        Assert.Equal("19", g.Text("Shots"));
        var path = new List<Vector3>();
        Bubble shot = null;
        int cell = -1;
        // Steps about a sixtieth of a second at a time, for at most 300 steps, until the shot's
        // Bubble appears in the grid list.
        for (int f = 0; f < 300 && cell < 0; f++)
        {
            // The flying shot is the one Bubble not in the list; once found it is kept, so IndexOf
            // tells when it lands.
            shot ??= UnityEngine.Object.FindObjectsOfType<Bubble>().FirstOrDefault(b => !M.bubbleList.Contains(b));
            cell = M.bubbleList.IndexOf(shot);
            if (shot != null && cell < 0)
                path.Add(shot.transform.position);
            g.Do("wait 0.0167");
        }
        Assert.True(cell >= 0, "the shot never landed");
        float left = path.Min(q => q.x);
        Assert.True(left >= Grid.WallBoundary.boundaryLeft + M.BubbleRadius - 0.01f, "flew through the wall at " + left);
        int turn = path.FindIndex(q => q.x == left);
        Assert.True(turn > 0 && path.Skip(turn).Any(q => q.x > left + 0.5f), "no bounce");
        Assert.Contains(cell, free);
        Vector3 last = path.Last();
        // The landing cell must be the free cell nearest the last position recorded in flight.
        Assert.Equal(free.OrderBy(i => (M.GetBubblePosition(i) - last).sqrMagnitude).First(), cell);
        g.Do("wait 2");
        // Two seconds later the bubble has settled within 0.01 of its cell's centre.
        Assert.True((M.GetBubblePosition(cell) - shot.transform.position).magnitude < 0.01f, "not at its cell");
    }

    static void Until(PlayedGame g, Func<bool> done, float seconds = 3f)
    {
        // Polls in 0.05-second steps until done is true or the given seconds have passed.
        for (float t = 0; t < seconds && !done(); t += 0.05f)
            g.Do("wait 0.05");
    }

    [Fact]
    public void GroupPopsAndScoresByGameRuleCutOffBubblesFallAndTheDuckFliesToTheCounter()
    {
        using var g = Level(1);
        int colour = Bullets(g).main;
        var before = Occupied().ToDictionary(i => i, i => M.bubbleList[i]);
        // The lowest cell of the loaded colour, since ordering by y ascending puts the one nearest
        // the bottom first.
        int target = before.Keys.Where(i => before[i].swipeId == colour).OrderBy(i => M.GetBubblePosition(i).y).First();
        // A short settle of 0.6 seconds, so the cut-off bubbles can be seen mid-fall.
        Shoot(g, target, 0, 0.6f);
        var gone = before.Where(c => !M.bubbleList.Contains(c.Value)).ToList();
        // Bubbles of other colours that left the grid were cut off rather than popped.
        var fell = gone.Where(c => c.Value.swipeId != colour).ToList();
        Assert.True(gone.Count(c => c.Value.swipeId == colour) >= 2, "the group did not pop");
        Assert.NotEmpty(fell);
        Assert.All(fell, c => Assert.True(c.Value.transform.position.y < M.GetBubblePosition(c.Key).y - 0.05f, "not falling: " + c.Key));
        Assert.Contains(gone, c => c.Value.behaviour.IsSpecial());
        // The duck counter does not change while the bird is still in flight.
        Assert.Equal("0/3", g.Text("Ducks"));
        Assert.Contains(Lines(g, "image Canvas/UIEffects/"), l => l.EndsWith(": bird"));
        var counter = GameObject.Find("DuckCounter").transform.position;
        Transform birdObj = UnityEngine.Object.FindObjectsOfType<BirdVisualEffect>().First().transform;
        float far = (birdObj.position - counter).magnitude;
        g.Do("wait 0.3");
        // Over 0.3 seconds the bird comes closer to the counter.
        Assert.True((birdObj.position - counter).magnitude < far, "the duck does not fly to the counter");
        g.Do("wait 4");
        Assert.Equal("1/3", g.Text("Ducks"));
        Assert.DoesNotContain(Lines(g, "image Canvas/UIEffects/"), l => l.EndsWith(": bird"));
        Assert.All(fell, c => Assert.False(c.Value.gameObject.activeInHierarchy));
        // Popped and fallen bubbles plus the shot itself are scored as one sweep; with 4 gone that
        // is SweepScore(5) = 400.
        Assert.Equal(SweepScore(gone.Count + 1), Score(g));
    }

    [Fact]
    public void MissShowsTheRotateMarkerAndPlaysTheMissSound()
    {
        using var g = Level(1);
        // A shot of colour 1 or 3 at cell 34 pops nothing here, which must show the rotate marker
        // and play the miss sound while the score stays 0.
        Load(g, 1, 3);
        Assert.Empty(Lines(g, "RotateMarker"));
        Shoot(g, 34, 0, 0.1f);
        Until(g, () => Lines(g, "RotateMarker").Length > 0);
        Assert.NotEmpty(Lines(g, "sprite Gameplay/Bottom/RotateMarker"));
        Assert.Contains("sound bbmiss", Lines(g, "sound "));
        Assert.Equal("Score: 0", g.Text("Score"));
        // The next shot clears the marker again.
        g.ShootAt(new Vector3(0, 3, 0), 0.1f);
        Assert.Empty(Lines(g, "RotateMarker"));
    }

    [Fact]
    public void SwapExchangesTheLoadedAndTheNextBubble()
    {
        using var g = Level(1);
        var (main, next) = Bullets(g);
        // The two must differ, so that the swap can be seen.
        Assert.NotEqual(main, next);
        g.Do("click Swap", "wait 0.05");
        Assert.Contains("sound swap", Lines(g, "sound "));
        g.Do("wait 0.5");
        Assert.Equal((next, main), Bullets(g));
        g.Do("down 360 900", "up 360 900");
        Bubble shot = UnityEngine.Object.FindObjectsOfType<Bubble>().First(b => !M.bubbleList.Contains(b));
        // The fired bubble is the one that was next before the swap.
        Assert.Equal(next, shot.behaviourId);
    }

    [Fact]
    public void BombButtonLoadsAndSpendsABombOnlyWithStockAndItsAddButtonOpensTheShop()
    {
        // The save holds two bombs.
        using (var g = Level(1, bombs: 2))
        {
            Assert.Equal("2", g.Text("BombCount"));
            g.Do("click UseBomb", "wait 0.5");
            // One click loads a mine and spends one bomb.
            Assert.Equal(BehaviourDictionary.TYPE_MINE, Bullets(g).main);
            Assert.Equal("1", g.Text("BombCount"));
            // A second click while a mine is already loaded spends nothing.
            g.Do("click UseBomb", "wait 0.5");
            Assert.Equal("1", g.Text("BombCount"));
            // The spent bomb is saved, so a restart still shows 1.
            using var again = g.Restart();
            again.Do("click Play", "wait 2", "click TutorialClose", "wait 1");
            Assert.Equal("1", again.Text("BombCount"));
        }
        using var none = Level(1);
        int main = Bullets(none).main;
        // Without stock the click changes neither the loaded bubble nor the count and opens no
        // shop; the add button does open it.
        none.Do("click UseBomb", "wait 0.5");
        Assert.Equal(main, Bullets(none).main);
        Assert.Equal("0", none.Text("BombCount"));
        Assert.Empty(Lines(none, "popup ShopPopup"));
        none.Do("click AddBomb", "wait 0.5");
        Assert.NotEmpty(Lines(none, "popup ShopPopup"));
    }

    [Fact]
    public void GridMovesUpSoItsLowestRowStaysInThePlayArea()
    {
        using var g = Level(1);
        GameBoundary area = M.GameplayArea;
        // The top row starts level with the top of the play area, to 2 decimals.
        Assert.Equal(area.topLeft.y, M.GetBubblePosition(0).y, 2);
        for (int shot = 0; shot < 5; shot++)
        {
            // The deepest occupied cell closest to the middle, since 4.5 is halfway across ten
            // columns.
            int low = Occupied().OrderByDescending(i => i / W).ThenBy(i => Math.Abs(i % W - 4.5f)).First();
            // Any plain colour but that cell's, so the shot sticks to it rather than matching it.
            Load(g, Enumerable.Range(1, 6).Where(c => c != M.bubbleList[low].swipeId).ToArray());
            Shoot(g, low);
            float lowest = Occupied().Min(i => M.bubbleList[i].transform.position.y);
            // After each shot the lowest bubble stays inside the area's bottom, with 0.05 of
            // leeway.
            Assert.True(lowest >= area.botRight.y - 0.05f, $"lowest row at {lowest} after shot {shot}");
        }
        Assert.True(Occupied().Max(i => i / W) >= 8, "the column did not grow");
        // Row 0 has moved above the top edge by more than a radius, to keep the grown column in
        // the area.
        Assert.True(M.bubbleList[0].transform.position.y > area.topLeft.y + M.BubbleRadius, "the grid did not move up");
    }

    static Dictionary<int, Bubble> Cells() => Occupied().ToDictionary(i => i, i => M.bubbleList[i]);
    /// <summary>
    /// The one occupied cell whose bubble was not there before, that is where the shot stuck;
    /// Single fails if there are none or several.
    /// </summary>
    static int Landed(Dictionary<int, Bubble> before) => Occupied().Single(i => !before.ContainsValue(M.bubbleList[i]));

    [Fact]
    public void MineExplodesWithItsNeighbours()
    {
        // In level 4 cell 34 holds sprite bubble_22, which the dictionary maps to
        // BombBubbleBehaviour.
        using var g = Level(4);
        Assert.Equal("bubble_22", Drawn(34));
        var ring = Around(34).Where(Has).ToList();
        Shoot(g, 34, settle: 0);
        // Waits in 0.02-second steps, at most 100 of them, until cell 34 is cleared.
        for (int i = 0; i < 100 && Has(34); i++)
            g.Do("wait 0.02");
        g.Do("wait 0.1");
        Assert.False(Grid.isReadyForNextShot); // the blast holds the next shot back
        g.Do("wait 3");
        Assert.False(Has(34));
        Assert.All(ring, i => Assert.False(Has(i), "left standing: " + i));
        Assert.Equal("1/3", g.Text("Ducks"));
        // The ring, the mine and the shot count as one sweep, hence ring.Count + 2.
        Assert.Equal(SweepScore(ring.Count + 2), Score(g));
    }

    [Fact]
    public void BombBesideAMineSetsItOffInAChain()
    {
        using var g = Level(6, bombs: 1);
        g.Do("click UseBomb", "wait 0.5");
        // Cells beside 34 that are not beside 44, so only a blast centred on 34 takes them.
        var mineOnly = Around(34).Where(i => Has(i) && !Around(44).Contains(i)).ToList();
        Shoot(g, 33);
        Assert.False(Has(34));
        Assert.All(mineOnly, i => Assert.False(Has(i), "left standing: " + i));
    }

    [Fact]
    public void BoltClearsItsRow()
    {
        using var g = Level(5);
        // Rows 0 to 2 hold cells 0 to 29.
        var above = Occupied().Where(i => i < 30).ToList();
        Shoot(g, 34);
        // No cell of row 3, 30 to 39, remains, while the rows above stay and the score rises.
        Assert.DoesNotContain(Occupied(), i => i / W == 3);
        Assert.All(above, i => Assert.True(Has(i)));
        Assert.True(Score(g) > 0);
    }

    [Fact]
    public void MagicClearsTheShotsColour()
    {
        using var g = Level(5);
        int colour = Load(g, 6);
        // Everything except the loaded colour and cell 31 must remain, so the shot, cell 31 and
        // every bubble of that colour have to go.
        var rest = Cells().Where(c => c.Value.swipeId != colour && c.Key != 31).Select(c => c.Key).ToList();
        Shoot(g, 31);
        Assert.Equal(rest, Occupied());
        Assert.Equal("1/3", g.Text("Ducks"));
    }

    [Fact]
    public void RainbowTakesTheColourItTouches()
    {
        using var g = Level(3);
        // Cell 37 holds bubble_21, which the dictionary maps to RainbowBubbleBehaviour.
        Assert.Equal("bubble_21", Drawn(37));
        int colour = Load(g, 2);
        // Aimed 0.15 left of the cell's centre; cell 37 then takes the shot's colour, and with the
        // score still 0 nothing popped.
        Shoot(g, 37, -0.15f);
        Assert.Equal("bubble_" + colour, Drawn(37));
        Assert.Equal("Score: 0", g.Text("Score"));
    }

    [Fact]
    public void SoapTurnsTheBubblesAroundItsHitterToFoam()
    {
        using var g = Level(4);
        var before = Cells();
        Shoot(g, 31);
        // The shot sticks beside cell 31.
        int shot = Landed(before);
        Assert.Contains(31, Around(shot));
        // The shot turns to foam, bubble_17, as do its neighbours that are not special; special
        // ones keep their sprite.
        Assert.Equal("bubble_17", Drawn(shot));
        Assert.All(Around(shot).Where(Has), i => Assert.Equal(M.bubbleList[i].behaviour.IsSpecial() ? Drawn(i) : "bubble_17", Drawn(i)));
        Assert.Equal("bubble_17", Drawn(31));
    }

    [Fact]
    public void FoamTakesTheColourOfAGroupPoppingBesideIt()
    {
        using var g = Level(4);
        // A colour 4 shot at cell 33 must leave cell 22 drawn in colour 4.
        int colour = Load(g, 4);
        Shoot(g, 33);
        Assert.Equal("bubble_" + colour, Drawn(22));
    }

    [Fact]
    public void MoldSpreadsToTheShotThatHitsIt()
    {
        using var g = Level(6);
        var before = Cells();
        Shoot(g, 31);
        // The shot sticks beside cell 31, turns to bubble_19, and cell 31 keeps that sprite.
        int shot = Landed(before);
        Assert.Contains(31, Around(shot));
        Assert.Equal("bubble_19", Drawn(shot));
        Assert.Equal("bubble_19", Drawn(31));
    }

    [Fact]
    public void VentSweepsTheShotAway()
    {
        using var g = Level(3);
        var before = Cells();
        // The shot at the vent is removed: the same cells stay occupied, one shot is spent, and no
        // extra Bubble is left active.
        Shoot(g, 49);
        Assert.Equal(before.Keys, Occupied());
        Assert.Equal("19", g.Text("Shots"));
        Assert.Equal(before.Count, UnityEngine.Object.FindObjectsOfType<Bubble>().Length);
        // The last shot, bounced off the right wall onto the vent, is swept as well and ends the level.
        for (int i = 0; i < 18; i++)
            GameSystem.Gameplay.gameSession.ReduceShot();
        // The 18 ReduceShot calls above take the count from 19 to 1, so this shot, aimed at the
        // right wall at cell 49's height, is the last.
        g.ShootAt(new Vector3(Grid.WallBoundary.boundaryRight, M.GetBubblePosition(49).y, 0));
        Assert.Equal(before.Keys, Occupied());
        Assert.True(g.Shows("LosePopup"));
    }

    [Fact]
    public void AirIsSweptByTheShotTouchingIt()
    {
        using var g = Level(2);
        Bubble air = M.bubbleList[41];
        // After the shot this air's object has left the list and is inactive, while cell 42 still
        // shows bubble_13.
        Assert.Equal("bubble_13", Drawn(41));
        Shoot(g, 41);
        Assert.DoesNotContain(air, M.bubbleList);
        Assert.False(air.gameObject.activeInHierarchy);
        Assert.Equal("bubble_13", Drawn(42));
    }

    [Fact]
    public void CobwebHoldsUpBubblesCutOffFromTheTop()
    {
        using var g = Level(5);
        // Loads colour 2 or 6, then 8 - first picks the other of the two: 6 after 2, 2 after 6.
        int first = Load(g, 2, 6);
        Shoot(g, 37);
        Load(g, 8 - first);
        Shoot(g, 31);
        // Occupied cells not linked to the top row; one of them must be a cobweb, bubble_24, and
        // all must still stand two seconds later.
        var held = Occupied().Except(Hanging()).ToList();
        Assert.Contains(held, i => Drawn(i) == "bubble_24");
        Assert.True(held.Count > 1, "nothing held");
        g.Do("wait 2");
        Assert.All(held, i => Assert.True(Has(i) && M.bubbleList[i].gameObject.activeInHierarchy));
    }

    [Fact]
    public void SpongeDoesNothing()
    {
        using var g = Level(3);
        var before = Cells();
        // The shot sticks beside cell 34, which keeps the same Bubble and its sprite, and the
        // score stays 0.
        Shoot(g, 34);
        Assert.Contains(34, Around(Landed(before)));
        Assert.Equal("bubble_14", Drawn(34));
        Assert.Same(before[34], M.bubbleList[34]);
        Assert.Equal("Score: 0", g.Text("Score"));
    }

    // ---------------------------------------------------------------- rules

    // Refills the first rows of the level's grid at random (a fixed seed) with its own bubbles.
    static void RandomFill(int rows, int seed)
    {
        // The level's own bubbles make the pool, and the list is then rebuilt with rows * W
        // entries.
        var pool = Occupied().Select(i => M.bubbleList[i]).ToList();
        var random = new System.Random(seed);
        M.bubbleList.Clear();
        // Each real cell gets a bubble with chance one half from the seeded Random, reusing pool[i
        // % pool.Count], so one Bubble may sit in several cells; other cells stay null.
        for (int i = 0; i < rows * W; i++)
            M.bubbleList.Add(Valid(i % W, i / W) && random.Next(2) == 0 ? pool[i % pool.Count] : null);
    }

    /// <summary>
    /// Indices of the valid results only, in ascending order.
    /// </summary>
    static IEnumerable<int> Valids(GridCastResult[] results) => results.Where(r => r.isValid).Select(r => r.index).OrderBy(i => i);

    [Fact]
    public void MatrixFindsTheSixHexNeighbours()
    {
        using var g = Level(1);
        for (int seed = 0; seed < 4; seed++)
        {
            RandomFill(6, seed);
            // For seeds 0 to 3 the x offset is -0.225, -0.075, 0.075 and 0.225 with y up 0.1, and
            // the position lookup must still resolve to cell i.
            var jitter = new Vector3(0.15f * (seed - 1.5f), 0.1f, 0);
            foreach (int i in Enumerable.Range(0, 6 * W).Where(i => Valid(i % W, i / W)))
            {
                // The expected set includes the cell itself when occupied, and both the index and
                // the position overloads must return it.
                var near = Around(i).Append(i).Where(Has).OrderBy(n => n).ToList();
                Assert.Equal(near, Valids(M.GetAllBubblesAdjacient(i, true)));
                Assert.Equal(near, Valids(M.GetAllBubblesAdjacient(M.GetBubblePosition(i) + jitter, true)));
            }
        }
    }

    [Fact]
    public void MatrixOffersTheFreeCellsTouchingTheGridAndPicksTheNearest()
    {
        using var g = Level(1);
        for (int seed = 0; seed < 4; seed++)
        {
            RandomFill(6, seed);
            var jitter = new Vector3(0.15f * (seed - 1.5f), 0.1f, 0);
            // From the bottom up, so the last rows are asked about before anything grows the list.
            foreach (int i in Enumerable.Range(0, 6 * W).Reverse().Where(i => Valid(i % W, i / W)))
            {
                // The cell itself counts when it is a free, attached cell.
                var free = Around(i).Append(i).Where(Attached).OrderBy(n => n).ToList();
                Assert.Equal(free, Valids(M.GetAllEmptyAvaiablePosition(i % W, i / W)));
                if (free.Count == 0)
                    continue;
                Vector3 point = M.GetBubblePosition(i) + jitter;
                // The free cell nearest the jittered point, by squared distance.
                M.GetNearestAvaiablePosition(point, out int index);
                Assert.Equal(free.OrderBy(n => (M.GetBubblePosition(n) - point).sqrMagnitude).First(), index);
            }
        }
    }

    [Fact]
    public void CasterFindsTheBubblesOverlappingAPoint()
    {
        using var g = Level(1);
        var random = new System.Random(3);
        for (int k = 0; k < 300; k++)
        {
            // Points with x in [-2.8, 2.8) and y in (1.4, 3.6], seeded so every run checks the
            // same 300.
            var point = new Vector3((float)random.NextDouble() * 5.6f - 2.8f, 3.6f - (float)random.NextDouble() * 2.2f, 0);
            // A bubble overlaps when its centre lies nearer than BubblePhysicSize.
            var expected = Occupied().Where(i => (M.bubbleList[i].transform.position - point).magnitude < M.BubblePhysicSize).OrderBy(i => i).ToList();
            foreach (var cast in new[] { Grid.caster.OverlapCircle(point), Grid.caster.OverlapCircleOptimized(point) })
            {
                var hits = cast.Where(c => c.isValid).ToList();
                Assert.Equal(expected, hits.Select(c => c.id).OrderBy(i => i));
                // Both casts must find the same bubbles, and each hit's distRatio is its distance
                // over BubblePhysicSize, to 3 decimals.
                Assert.All(hits, c => Assert.Equal((M.bubbleList[c.id].transform.position - point).magnitude / M.BubblePhysicSize, c.distRatio, 3));
            }
        }
    }

    [Fact]
    public void SweepDropsBubblesCutOffFromTheTopUnlessACobwebHoldsThem()
    {
        using var g = Level(5);
        // Ids 1 to 6 are the plain colours.
        var plain = Occupied().Select(i => M.bubbleList[i]).Where(b => b.behaviourId <= 6).ToList();
        var webs = Occupied().Select(i => M.bubbleList[i]).Where(b => b.behaviourId == BehaviourDictionary.TYPE_COBWEB).ToList();
        // Cell 20 of level 5 supplies the duck.
        Bubble duck = M.bubbleList[20];
        M.bubbleList.Clear();
        M.bubbleList.AddRange(Enumerable.Repeat<Bubble>(null, 6 * W));
        int n = 0;
        // Row 0 ends up full (plain 0 to 8, duck at 9); 15 and 25 hang from it; 31 and 32 touch
        // nothing linked to it; the web at 36 holds 37 and 46; the web at 53 touches no bubble, so
        // the sweep drops 31, 32 and 53.
        foreach (int i in new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 15, 25, 31, 32, 37, 46 })
            M.bubbleList[i] = plain[n++];
        M.bubbleList[9] = duck;
        M.bubbleList[36] = webs[0];
        M.bubbleList[53] = webs[1];
        // Each dropped bubble's y before the sweep, to check that it then falls.
        var dropped = new[] { 31, 32, 53 }.ToDictionary(i => M.bubbleList[i], i => M.bubbleList[i].transform.position.y);
        Assert.Equal(3, Grid.executor.SweepFloatBubbles());
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 15, 25, 36, 37, 46 }, Occupied());
        g.Do("wait 0.3");
        Assert.All(dropped, b => Assert.True(b.Key.transform.position.y < b.Value - 0.1f, "not falling"));
    }

    [Fact]
    public void ThreeOfAColourPopButTwoDoNot()
    {
        using var g = Level(1);
        var reds = Occupied().Select(i => M.bubbleList[i]).Where(b => b.behaviourId == 1).ToList();
        var blues = Occupied().Select(i => M.bubbleList[i]).Where(b => b.behaviourId == 3).ToList();
        // Cell 21 of level 1 supplies the duck.
        Bubble duck = M.bubbleList[21];
        M.bubbleList.Clear();
        M.bubbleList.AddRange(Enumerable.Repeat<Bubble>(null, 4 * W));
        // Row 0 gets blues 0 to 7 and the duck at 9, with cell 8 left empty.
        for (int i = 0; i < 8; i++)
            M.bubbleList[i] = blues[i];
        M.bubbleList[9] = duck;
        M.bubbleList[10] = reds[0];
        M.bubbleList[11] = reds[1];
        // Two linked reds at 10 and 11 pop nothing.
        Grid.executor.ClearGridFrom(reds[1]);
        Assert.True(Has(10) && Has(11), "two popped");
        // Cell 20 (even row, x 0) touches 10, 21 and 30, so this makes three linked reds.
        M.bubbleList[20] = reds[2];
        Grid.executor.ClearGridFrom(reds[2]);
        Assert.False(Has(10) || Has(11) || Has(20), "three did not pop");
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6, 7, 9 }, Occupied());
        g.Do("wait 4");
        // The three reds score SweepScore(3) = 190.
        Assert.Equal(SweepScore(3), Score(g));
    }

    [Fact]
    public void DictionaryGivesEachTypeItsColourAndBehaviour()
    {
        using var g = Level(1);
        IBehaviourDictionary d = GameSystem.Gameplay.BehaviourDictionary;
        var kinds = new Dictionary<int, Type>
        {
            [13] = typeof(AirBubbleBehaviour), [14] = typeof(SpongeBubbleBehaviour), [15] = typeof(VentBubbleBehaviour),
            [16] = typeof(SoapBubbleBehaviour), [17] = typeof(FoamBubbleBehaviour), [18] = typeof(MagicBubbleBehaviour),
            [19] = typeof(MoldBubbleBehaviour), [20] = typeof(RainbowBubbleBehaviour), [21] = typeof(RainbowBubbleBehaviour),
            [22] = typeof(BombBubbleBehaviour), [23] = typeof(BoltBubbleBehaviour), [24] = typeof(CobwebBubbleBehaviour),
        };
        for (int id = -1; id <= 32; id++)
        {
            // Ids 1 to 6 keep their id as swipe id, 7 to 12 drop by 6 (9 gives 3), 25 to 30 drop
            // by 24 (29 gives 5), and every other id gives -1.
            bool colour = id >= 1 && id <= 6, duck = id >= 7 && id <= 12, alt = id >= 25 && id <= 30;
            Assert.Equal(colour ? id : duck ? id - 6 : alt ? id - 24 : -1, d.GetSwipeId(id));
            // Ids 7 to 12 get ColorDuckBehaviour, and ids with no listed kind, including -1, 0, 31
            // and 32, get ColorBubbleBehaviour.
            Type kind = kinds.TryGetValue(id, out var k) ? k : duck ? typeof(ColorDuckBehaviour) : typeof(ColorBubbleBehaviour);
            Assert.IsType(kind, d.GetBehaviour(id));
            Assert.Equal(colour, d.IsBaseBehaviour(id));
            // Only ids 1 to 30 have a graphic.
            Assert.Equal(id >= 1 && id <= 30, d.GetGraphic(id) != null);
        }
        // Id 29 shares the very same behaviour object as id 1.
        Assert.Same(d.GetBehaviour(1), d.GetBehaviour(29));
        Assert.True(d.GetBehaviour(9).IsSpecial() && !d.GetBehaviour(3).IsSpecial());
    }

    [Fact]
    public void GameRuleScoresSweepsAndCountsStarsFromTheThresholds()
    {
        var rule = new GameRule();
        // The star counts checked below change at 2000, 4500 and 7000.
        rule.SetData(2000, 4500, 7000, 20);
        // These follow SweepScore: 3 gives 70 + 120 = 190, 15 gives 230 + 900 = 1130, and 0 or 2
        // give 0.
        Assert.Equal(new[] { 0, 0, 190, 230, 400, 450, 650, 1130 }, new[] { 0, 2, 3, 4, 5, 6, 7, 15 }.Select(rule.GetSweepScore));
        // A score just under a threshold keeps the lower count, so 1999 gives 0 and 4499 gives 1.
        Assert.Equal(new[] { 0, 1, 1, 2, 3 }, new[] { 1999, 2000, 4499, 4500, 7000 }.Select(rule.GetStarCount));
        Assert.Equal(350, rule.ScorePerRemainingBubble);
    }
}
