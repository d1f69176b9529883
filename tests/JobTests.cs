/*
 * Drives the game end to end through Host.Run, typing the same commands as the host's input, and
 * reads results from live objects: Text and TextMesh strings, positions, tags and component
 * fields. Each test starts from a deleted playerprefs.txt and a freshly loaded MenuScene. Play
 * clicks through the menu and tutorial into MainScene, and Spawn puts a cell of a chosen behaviour
 * next to the player without going through Source. Frames advance only on frames N, and physics
 * moves each body by its velocity times 0.02 a frame, so most expected positions are frame counts
 * times that step.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Each job of the game, played through the host's scenes with typed input.</summary>
public class JobTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test begins from no saved prefs and the
    /// menu.
    /// </summary>
    public JobTests()
    {
        File.Delete("playerprefs.txt");
        Restart();
    }

    /// <summary>
    /// Clears the static state one run leaves behind (scores, time scale, axes, the quit flag)
    /// before Host.Start loads MenuScene and runs its two frames; the tests also call it midway to
    /// reload the menu.
    /// </summary>
    static void Restart()
    {
        ScoringTests.ForgetScores();
        Time.timeScale = 1;
        Input.axes.Clear();
        Application.quit = false;
        Host.Start();
    }

    static void Do(params string[] lines)
    {
        foreach (string line in lines)
            Host.Run(line);
    }

    /// <summary>
    /// Only active objects are searched, so null means the object is gone or it or an ancestor is
    /// inactive; the tests use this as "is shown".
    /// </summary>
    static GameObject Find(string name) => Object.FindObjectsOfType<Transform>().FirstOrDefault(t => t.name == name)?.gameObject;
    static string Text(string name) => Find(name).GetComponent<Text>().text;
    static string Ammo() => Find("AmmoCounter").GetComponent<TextMesh>().text;
    static Vector3 At(string name) => Find(name).transform.position;
    static GameObject[] Enemies() => GameObject.FindGameObjectsWithTag("Enemy");

    /// <summary>The mouse on the point this far from the player, whom the camera follows.</summary>
    static string Aim(float x, float y) => $"mouse {480 + x * 10} {270 + y * 10}";

    /// <summary>From the menu into MainScene; quiet: no cells or pickups come by themselves.</summary>
    static Source Play(bool quiet = true)
    {
        Do("click Start", "click Next", "click Play", "frames 1");
        Source source = Object.FindObjectOfType<Source>();
        if (quiet)
        {
            source.ennemiesAtStart = source.nbCollectibles = 0;
            source.maxEnemies = 0;
        }
        Do("frames 1");
        return source;
    }

    static Enemy Spawn(Func<Enemy, EnemyBehaviour> kind, float x, float y)
    {
        Source source = Object.FindObjectOfType<Source>();
        // The clone appears at the prefab's origin and is moved before any frame runs, so no
        // collision is reported at the origin.
        Enemy enemy = Object.Instantiate(source.enemiesPrefabs[0]).GetComponent<Enemy>();
        enemy.target = source.target;
        enemy.SetBehaviour(kind(enemy));
        enemy.transform.position = new Vector3(x, y);
        return enemy;
    }

    [Fact]
    public void MenuButtonsShowExactlyOnePanelAndQuitEnds()
    {
        string[] panels = { "StartPanel", "ScoresPanel", "CreditsPanel", "BeforeStartPanel", "BeforeStartPanel2" };
        string Shown() => string.Join(",", panels.Where(p => Find(p) != null));

        Assert.Equal("StartPanel", Shown());
        Do("click Scores");
        Assert.Equal("ScoresPanel", Shown());
        Do("click Back", "click Credits");
        Assert.Equal("CreditsPanel", Shown());
        Do("click Back");
        Assert.Equal("StartPanel", Shown());
        Do("click Start");
        Assert.Equal("BeforeStartPanel", Shown());
        Do("click Next");
        Assert.Equal("BeforeStartPanel2", Shown());

        // Restart is needed because the first half leaves the menu on the tutorial panel, where
        // Quit is not active.
        Restart();
        Do("click Quit");
        Assert.True(Application.quit);
    }

    [Fact]
    public void ScoreListSaysNoneThenOneLinePerRunLongestFirst()
    {
        Do("click Scores", "frames 1");
        Assert.Equal("No scores, yet.", Text("ScoresList"));

        // 65 and 125 seconds read as 1:05 and 2:05; the longer run is added second yet must be
        // listed first.
        ScoringData.Instance.AddScore(65, 3, 2);
        ScoringData.Instance.AddScore(125, 7, 4);
        Restart();
        Do("click Scores", "frames 1");
        string[] lines = Text("ScoresList").Split('\n', StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal(2, lines.Length);
        Assert.StartsWith("<b>2:05</b>  minutes -  purged: <b>   7</b>/4   (", lines[0]);
        Assert.StartsWith("<b>1:05</b>  minutes -  purged: <b>   3</b>/2   (", lines[1]);
    }

    [Fact]
    public void ScoreTableHasThreeCellsPerScoreOrOnlyThePlaceholder()
    {
        Do("click Scores", "frames 1");
        Assert.NotNull(Find("NoScore"));
        Assert.Null(Find("ScoresGrid"));
        Assert.Null(Find("Headers"));

        ScoringData.Instance.AddScore(65, 3, 2);
        ScoringData.Instance.AddScore(125, 7, 4);
        Restart();
        Do("click Scores", "frames 1");
        string[] cells = Object.FindObjectsOfType<Text>().Where(t => t.name == "Cell").Select(t => t.text).ToArray();
        Assert.Equal(6, cells.Length);
        // Each score gives three cells in order; the third is checked only for the second score,
        // against the part of its Stats entry before '#'.
        Assert.Equal(new[] { "2:05", "7/4", "1:05", "3/2" }, new[] { cells[0], cells[1], cells[3], cells[4] });
        Assert.Equal(ScoringData.Instance.Stats[1].Split('#')[0], cells[5]);
        Assert.Null(Find("NoScore"));
        Assert.NotNull(Find("Headers"));
    }

    [Fact]
    public void ArrowsMoveThePlayerTheCameraFollowsAndTheBackgroundJumps()
    {
        Play();
        Do("axis Horizontal 1", "axis Vertical 1", "frames 150");
        Vector3 player = At("Player"), cam = At("Main Camera"), tile = At("Background");
        Assert.Equal(60, player.x, 1);
        Assert.Equal(60, player.y, 1);
        Assert.Equal(player.x, cam.x, 3);
        Assert.Equal(player.y, cam.y, 3);
        // The test expects the background at (96, 54) once the player is at (60, 60).
        Assert.Equal(96, tile.x);
        Assert.Equal(54, tile.y);
    }

    [Fact]
    public void AClickFiresTowardTheMouseUntilTheAmmoRunsOut()
    {
        Play();
        Do(Aim(10, 0), "press Fire1", "frames 2");
        Vector2 velocity = Object.FindObjectOfType<Bullet>().GetComponent<Rigidbody2D>().velocity;
        // Aiming 10 units right gives a bullet at the full bulletSpeed of 50 along x; ammo drops
        // from 5 to 4.
        Assert.Equal(50, velocity.x, 3);
        Assert.Equal(0, velocity.y, 3);
        Assert.Equal("4", Ammo());
        // At 50 units a second a bullet covers 60 units in these 60 frames.
        Do("frames 60");
        Assert.Null(Object.FindObjectOfType<Bullet>());

        for (int i = 0; i < 4; i++)
            Do("press Fire1", "frames 1");
        // Four more shots use up the ammo, and the counter then shows an empty string rather than
        // 0.
        Assert.Equal("", Ammo());
        Do("frames 60", "press Fire1", "frames 1");
        Assert.Null(Object.FindObjectOfType<Bullet>());
    }

    [Fact]
    public void NoShotFromTheBottomRightCornerAndTheRightStickAims()
    {
        Play();
        // Screen y counts up from the bottom, so 950 10 is the bottom-right corner; a click there
        // spends no ammo and fires nothing.
        Do("mouse 950 10", "press Fire1", "frames 1");
        Assert.Equal("5", Ammo());
        Assert.Null(Object.FindObjectOfType<Bullet>());

        Do("mouse 470 10", "press Fire1", "frames 1");
        Assert.Equal("4", Ammo());

        // The stick's (0.3, 0.4) has length 0.5; scaled to 50 it gives (30, -40), with the
        // vertical axis inverted.
        Do("frames 60", "axis HorizontalR 0.3", "axis VerticalR 0.4", "press Fire1", "frames 1");
        Vector2 velocity = Object.FindObjectOfType<Bullet>().GetComponent<Rigidbody2D>().velocity;
        Assert.Equal(30, velocity.x, 3);
        Assert.Equal(-40, velocity.y, 3);
    }

    [Fact]
    public void PickupsAreKeptAtTheirNumberAddAmmoAndVanishUnseen()
    {
        Source source = Play();
        source.nbCollectibles = 3;
        Do("frames 1");
        Collectible[] pickups = Object.FindObjectsOfType<Collectible>();
        Assert.Equal(3, pickups.Length);

        // Moved onto the player, the pickup adds 3 to the 5 rounds, and Source puts a third pickup
        // back.
        pickups[0].transform.position = At("Player");
        Do("frames 2");
        Assert.Equal("8", Ammo());
        Assert.False(pickups[0]);
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Collectible").Length);

        // The other pickups, never touched, are gone after the Collectible's 300 frames.
        Do("frames 300");
        Assert.False(pickups[1]);
    }

    [Fact]
    public void CellsSpawnAtStartThenInBatchesUpToTheCap()
    {
        Play(quiet: false);
        Assert.Equal(60, Enemies().Length);

        Restart();
        Source source = Play();
        source.maxEnemies = 5;
        Do("frames 40");
        // With the cap at 5, cells come in batches: 3 to 5 after 40 frames, exactly 5 after 80.
        Assert.InRange(Enemies().Length, 3, 5);
        Do("frames 40");
        Assert.Equal(5, Enemies().Length);
    }

    [Fact]
    public void SpawnsFollowTheMixTheRampAndComeAheadOfAMovingPlayer()
    {
        Source source = Play();
        source.maxEnemies = 5;
        source.probaExplodingEnemy = 0;
        source.probaFriendlyEnemy = source.probaBubblingEnemy = 0.5f;
        source.maxEnemiesChangeRate = source.spawnIntervalChangeRate = 1;
        Do("axis Horizontal 1", "frames 40");
        float player = At("Player").x;
        Assert.All(Enemies(), e => Assert.Contains(e.name, new[] { "en-FriendlyEnemyBehaviour", "en-BubblingEnemyBehaviour" }));
        // With the player moving right, every spawn lies more than 35 units ahead and within 5 of
        // the horizontal line.
        Assert.All(Enemies(), e => Assert.True(e.transform.position.x > player + 35 && Mathf.Abs(e.transform.position.y) <= 5));

        Do("frames 20");
        // With both change rates at 1, the test expects the cap at 8 and the spawn interval at 9
        // after 60 frames.
        Assert.Equal(8, source.maxEnemies);
        Assert.Equal(9, source.spawnInterval);
    }

    [Fact]
    public void EachHeartbeatPushesCellsTowardThePlayerAndFades()
    {
        Play();
        Enemy enemy = Spawn(e => new EnemyBehaviour(e), 20, 0);
        AudioSource heartbeat = Object.FindObjectOfType<Pulser>().GetComponent<AudioSource>();
        Rigidbody2D body = enemy.GetComponent<Rigidbody2D>();
        // Cleared so the test can see the next pulse start the sound again.
        heartbeat.isPlaying = false;
        Do("frames 51");
        Assert.Equal(20, enemy.transform.position.x);
        Assert.True(heartbeat.isPlaying);

        Do("frames 1");
        float burst = body.velocity.x;
        // The push is a burst toward the player at x = 0, so the velocity is negative; 10 frames
        // later it has risen by 2 toward zero.
        Assert.InRange(burst, -10, -3.8f);
        Do("frames 10");
        Assert.Equal(burst + 2, body.velocity.x, 3);
        Assert.True(enemy.transform.position.x < 19.5f);
    }

    [Fact]
    public void AHitPurgesACell()
    {
        Play();
        Enemy enemy = Spawn(e => new EnemyBehaviour(e), 10, 0);
        // The bullet moves 1 unit a frame and hits when the centres are under 2 + 0.5 apart, about
        // 8 frames for a cell 10 units away, so 10 frames are enough.
        Do(Aim(10, 0), "press Fire1", "frames 10");
        Assert.Equal("Purges: 1\nMax: 1", Text("StatsCounter"));
        Assert.False(enemy);
    }

    [Fact]
    public void ExplodersChainAndMaxKeepsTheBiggestHitWhileBubblesAreNotCounted()
    {
        Play();
        Spawn(e => new ExplodingEnemyBehaviour(e), 10, 0);
        Spawn(e => new ExplodingEnemyBehaviour(e), 13, 0);
        Spawn(e => new BubblingEnemyBehaviour(e), 16, 0);
        // The exploders 3 apart chain after one shot; the run shows 2 purges but a maximum of 3 in
        // one hit, and the bubble at 16 is not counted as a purge.
        Do(Aim(10, 0), "press Fire1", "frames 10");
        Assert.Equal("Purges: 2\nMax: 3", Text("StatsCounter"));

        Spawn(e => new EnemyBehaviour(e), -10, 0);
        Do(Aim(-10, 0), "press Fire1", "frames 10");
        Assert.Equal("Purges: 3\nMax: 3", Text("StatsCounter"));
    }

    [Fact]
    public void AHitBubbleGrowsAndLetsThePlayerThrough()
    {
        Play();
        Enemy bubble = Spawn(e => new BubblingEnemyBehaviour(e), 10, 0);
        Do(Aim(10, 0), "press Fire1", "frames 10");
        // After the hit the bubble's circle radius is 10, and touching the player no longer ends
        // the run.
        Assert.Equal(10, bubble.GetComponent<CircleCollider2D>().radius);
        bubble.transform.position = At("Player");
        Do("frames 2");
        Assert.True(Object.FindObjectOfType<GameLogic>().IsRunning);
    }

    [Fact]
    public void AFriendlyCellTouchedCountsDownThenExplodes()
    {
        Play();
        // At 2.5 units the friendly cell's radius 2 and the player's radius 1 overlap from the
        // first frame.
        Enemy friendly = Spawn(e => new FriendlyEnemyBehaviour(e), 2.5f, 0);
        Do("frames 70");
        Assert.True(friendly);
        Assert.True(Object.FindObjectOfType<GameLogic>().IsRunning);
        Do("frames 12");
        Assert.False(friendly);
        // The friendly cell's explosion counts as one purge with a maximum of 0.
        Assert.Equal("Purges: 1\nMax: 0", Text("StatsCounter"));
    }

    [Fact]
    public void AHostileTouchEndsTheRunAndTheScoreIsSaved()
    {
        Play();
        Do("frames 110");
        Spawn(e => new EnemyBehaviour(e), 2.5f, 0);
        Do("frames 2");
        Assert.Null(Find("Player"));
        // The 110 frames before the touch are expected to read as 0:02; the ended run is saved and
        // shows on the next menu's list.
        Assert.Equal("0:02 minutes,\n0 purges,\nmaximum of 0 infected cells purged at once.", Text("EndBlaBla"));

        Restart();
        Do("click Scores", "frames 1");
        Assert.StartsWith("<b>0:02</b>", Text("ScoresList"));
    }

    [Fact]
    public void PauseFreezesPlayFiringAndTheHeartbeatButNotOnTheEndScreen()
    {
        Play();
        Enemy enemy = Spawn(e => new EnemyBehaviour(e), 20, 0);
        AudioSource heartbeat = Object.FindObjectOfType<Pulser>().GetComponent<AudioSource>();
        // Cancel pauses; for 120 frames the shot, the heartbeat and the cell's movement must all
        // stay frozen.
        Do("press Cancel", "frames 1");
        heartbeat.isPlaying = false;
        Do(Aim(10, 0), "press Fire1", "frames 120");
        Assert.NotNull(Find("PausePanel"));
        Assert.Equal("5", Ammo());
        Assert.False(heartbeat.isPlaying);
        Assert.Equal(20, enemy.transform.position.x);

        // Cancel unpauses and the Pause button pauses again, so the panel is shown once more.
        Do("press Cancel", "frames 1", "click Pause", "frames 1");
        Assert.NotNull(Find("PausePanel"));
        Do("click Resume", "frames 60");
        Assert.True(enemy.transform.position.x < 20);

        enemy.transform.position = At("Player");
        // After the player dies, Cancel must not open the pause panel over the end screen.
        Do("frames 2", "press Cancel", "frames 1");
        Assert.Null(Find("PausePanel"));
        Assert.NotNull(Find("ReplayPanel"));
    }

    [Fact]
    public void ReplayStartsANewRunAndBackReturnsToTheMenu()
    {
        Play();
        Spawn(e => new EnemyBehaviour(e), 2.5f, 0);
        Do("frames 2", "click Replay", "frames 2");
        Assert.NotNull(Find("Player"));
        Assert.Equal("Purges: 0\nMax: 0", Text("StatsCounter"));

        Spawn(e => new EnemyBehaviour(e), 2.5f, 0);
        Do("frames 2", "click Back", "frames 2");
        Assert.NotNull(Find("StartPanel"));
        Do("click Start", "click Next", "axis Horizontal 1", "frames 10");
        // The tutorial player moves again at full speed after returning to the menu: 20 × 0.02 ×
        // 10 frames = 4 units.
        Assert.Equal(4, At("Player").x, 1);
    }

    [Fact]
    public void TheTutorialGoesFromTheDotToAShotThenPlays()
    {
        Do("click Start", "click Next", "frames 1");
        Assert.Equal("Move to the dot using the arrow keys, ASDW or your joystick", Text("TutorialText"));

        // At 0.4 units a frame, 40 frames bring the player to x = 16, past the 13 where it meets
        // the dot.
        Do("axis Horizontal 1", "frames 40", "axis Horizontal 0");
        Assert.Equal("Use your mouse to fire a medication", Text("TutorialText"));
        Assert.Null(Find("Dot"));
        Enemy enemy = Assert.Single(Object.FindObjectsOfType<Enemy>());

        // By Aim's mapping, 780 420 is (30, 15) from the player, where the tutorial's enemy is
        // placed.
        Do("mouse 780 420", "press Fire1", "frames 40");
        Assert.Equal("Nice!", Text("TutorialText"));
        Assert.False(enemy);

        Do("click Play", "frames 1");
        Assert.NotNull(Object.FindObjectOfType<GameLogic>());
    }
}
