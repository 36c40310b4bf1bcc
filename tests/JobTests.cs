/*
 * Plays the game through Program.Run with typed commands (click, move, press, release, frames,
 * show) and checks the printed Console lines and the scene objects found by name or tag. Play
 * seeds Random, points Console at this test's writer and starts from scene 0. Type keeps playing
 * the running game, and both return all the output since Play, so EndsWith checks the newest
 * lines. Frames, Tap, EnemyInReach and PunchUntil call Engine.Frame directly between commands.
 * Console, Random, Time and the engine are static, so parallel runs are turned off.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test a job, played through the example's scenes, then the rules the jobs rest on.</summary>
public class JobTests
{
    /// <summary>Through the pre-intro and the menu into Lvl01, and its first frame.</summary>
    const string ToLevel = "click 512 384\nclick 512 384\nclick 512 534\nframes 2\n";
    /// <summary>
    /// xUnit builds a new JobTests for each test, so each test starts with an empty writer, but a
    /// second Play in the same test adds to it.
    /// </summary>
    StringWriter output = new StringWriter();

    /// <summary>Starts the game from scene 0 and plays typed commands; the scene stays for inspection.</summary>
    string Play(string commands)
    {
        // Reseeding before each run makes the random draws the same from run to run, which the
        // exact positions and counts asserted below need.
        UnityEngine.Random.InitState(7);
        Console.SetOut(output);
        Program.Run(new StringReader(commands));
        return output.ToString();
    }

    /// <summary>Plays more commands in the running game.</summary>
    string Type(string commands)
    {
        Program.Play(new StringReader(commands));
        return output.ToString();
    }

    static void Frames(int n)
    {
        // Each frame is 0.02 s while timeScale is 1, so 50 frames make one second of game time.
        for (int i = 0; i < n; i++) Engine.Frame();
    }

    static void Tap(KeyCode key)
    {
        // The key is down for exactly one frame and is up again before the next one runs.
        Input.SetKey(key, true);
        Engine.Frame();
        Input.SetKey(key, false);
    }

    static string Scene => SceneManager.GetActiveScene().name;
    static Transform Player => GameObject.Find("Player").transform;
    static float Attention => GameObject.Find("Image").GetComponent<Image>().fillAmount;
    static GameObject[] Enemies => GameObject.FindGameObjectsWithTag("Enemy");
    static GameObject[] Effects => GameObject.FindGameObjectsWithTag("EnemyHit");
    static Spectator_Basic[] Spectators => GameObject.FindGameObjectsWithTag("Spectator").Select(s => s.GetComponent<Spectator_Basic>()).ToArray();
    /// <summary>
    /// This is a substring match on anything drawn, so "\"Menu\"" with quotes matches only a quoted
    /// label, not every text that contains Menu.
    /// </summary>
    static bool Shown(string drawn) => GUI.drawn.Any(d => d.Contains(drawn));
    static bool Visible(string name) => GameObject.Find(name).GetComponent<Renderer>().enabled;

    static void EnemyInReach(int watchers = 0)
    {
        // The loop stops once an enemy is less than 2 units right of the player, or anywhere to
        // its left, and at least the given number of spectators watch. It gives up after 1000
        // frames (20 s). With watchers at 0 the count test always passes.
        for (int i = 0; i < 1000 && !(Enemies.Any(e => e.transform.position.x - Player.position.x < 2) && Spectators.Count(s => s.GetIsWatching()) >= watchers); i++)
            Engine.Frame();
    }

    /// <summary>Punches with Z every half second until the condition holds.</summary>
    static void PunchUntil(Func<bool> done)
    {
        // A Tap on every 25th pass, with Tap being one frame itself, makes one punch every 25
        // frames, or 0.5 s. The loop stops after 10000 frames.
        for (int i = 0; i < 10000 && !done(); i++)
            if (i % 25 == 0) Tap(KeyCode.Z); else Engine.Frame();
    }

    [Fact]
    public void PreintroNeedsTwoClicks()
    {
        Play("click 512 384");
        Assert.Null(GameObject.Find("HajerSmall"));
        Assert.NotNull(GameObject.Find("HajerBig"));
        Type("click 512 384");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void MenuButtonsHoverAndLoadTheirSceneAFrameAfterTheClick()
    {
        Play("click 512 384\nclick 512 384\nmove 512 334");
        Assert.True(Visible("CreditsHover") && !Visible("CreditsNormal"));
        Type("move 512 700");
        Assert.True(!Visible("CreditsHover") && Visible("CreditsNormal"));
        Assert.EndsWith("sound Tutorial #1\n", Type("click 512 434"));
        Assert.Equal("MainMenu", Scene);
        // Each click waits one frame because a load happens at the end of the frame. The output
        // still holds the start, so the list begins with the Preintro and MainMenu loads from
        // Play.
        string loads = string.Join(" ", Type("frames 1\nclick 512 134\nframes 1\nclick 512 334\nframes 1\nclick 512 134\nframes 1\nclick 512 534\nframes 1")
            .Split('\n').Where(l => l.EndsWith("loaded")).Select(l => l.Split(' ')[1]));
        Assert.Equal("Preintro MainMenu Tutorial MainMenu Credits MainMenu Lvl01", loads);
    }

    [Fact]
    public void MenuIgnoresAReleaseAfterAPressElsewhere()
    {
        // The press starts away from the button and the release lands on Credits. Only the hover
        // changes: no sound plays and no scene loads.
        Play("click 512 384\nclick 512 384\nmove 100 100\npress Mouse0\nframes 1\nmove 512 334\nrelease Mouse0\nframes 3");
        Assert.True(Visible("CreditsHover"));
        Type("move 512 334\npress Mouse0\nframes 1\nmove 100 100\nrelease Mouse0\nframes 3");
        Assert.Equal("MainMenu", Scene);
        Assert.DoesNotContain("sound", output.ToString());
    }

    [Fact]
    public void QuitEndsTheApplication()
    {
        Assert.EndsWith("sound Quit #1\napplication quit\n", Play("click 512 384\nclick 512 384\nclick 512 234\nframes 1\nshow"));
    }

    [Fact]
    public void EscapePausesAndTheMenuResumesOrLeaves()
    {
        Play(ToLevel + "frames 5\npress Escape\nframes 1\nrelease Escape");
        Assert.True(Time.timeScale == 0 && Shown("\"Nazod\"") && Shown("\"Menu\""));
        // With timeScale at 0, the five frames below must not move the enemy, so its position
        // stays exactly equal.
        Vector3 before = Enemies[0].transform.position;
        Type("frames 5");
        Assert.Equal(before, Enemies[0].transform.position);
        Type("click 500 413\nframes 1");
        Assert.True(Time.timeScale == 1 && !Shown("Nazod"));
        Type("press Escape\nframes 1\nclick 500 393");
        Assert.Equal(("MainMenu", 1f), (Scene, Time.timeScale));
    }

    [Fact]
    public void PlayerWalksJumpsAndIsSlowedByATouchingEnemy()
    {
        Play(ToLevel + "press LeftArrow\nframes 10\nrelease LeftArrow\nframes 2");
        Assert.Equal(-5, Player.position.x, 1);
        Assert.True(Player.localScale.x < 0, "turned left");
        Type("press Space\nframes 10");
        Assert.True(Player.position.y > -1.5f);
        Type("release Space");
        EnemyInReach();
        float start = Player.position.x;
        Type("press RightArrow\nframes 15");
        // Fifteen frames are 0.3 s of holding RightArrow while an enemy is within reach.
        Assert.InRange(Player.position.x - start, 2.4f, 2.6f);
    }

    [Fact]
    public void PunchKillsAnEnemyInReachAndOnlyWatchersGainFame()
    {
        Play(ToLevel);
        EnemyInReach(watchers: 1);
        GameObject enemy = Enemies.OrderBy(e => e.transform.position.x).First();
        Spectator_Basic[] watching = Spectators.Where(s => s.GetIsWatching()).ToArray();
        Assert.NotEqual(3, watching.Length);
        Tap(KeyCode.Z);
        Frames(2);
        Assert.True(enemy.GetComponent<Animator>().GetBool("Dead"));
        foreach (Spectator_Basic s in Spectators)
            Assert.Equal(watching.Contains(s) ? 5 / 40f : 0, s.myGUI.Fan.fillAmount);
        // The tap frame, then 2 and 145 more frames, make 148 frames, or 2.96 s: the body remains.
        // Ten frames later (3.16 s) it is gone.
        Frames(145);
        Assert.True(enemy);
        Frames(10);
        Assert.False(enemy, "the body is gone after 3 s");
    }

    [Theory]
    [InlineData(KeyCode.X, 1.75f, 2)]
    [InlineData(KeyCode.C, 3f, 5)]
    public void StrongerAttacksMultiplyTheFame(KeyCode key, float multiplier, float fistHeight)
    {
        Play(ToLevel);
        EnemyInReach(watchers: 1);
        Spectator_Basic watcher = Spectators.First(s => s.GetIsWatching());
        Tap(key);
        Frames(1);
        Assert.Equal(fistHeight, GameObject.Find("Fist").transform.localScale.y);
        Frames(40);
        // For X this is 5 × 1.75 / 40 = 0.21875, and for C it is 5 × 3 / 40 = 0.375, checked to 4
        // decimals after 41 frames.
        Assert.Equal(5 * multiplier / 40, watcher.myGUI.Fan.fillAmount, 4);
    }

    [Fact]
    public void MidCooldownAndBigWindupHoldThePlayer()
    {
        Play(ToLevel + "frames 5\npress X\nframes 1\nrelease X\npress RightArrow\nframes 45");
        // During 45 frames (0.9 s) of holding right after X, the player should stay at about -3.
        // Ten frames later it is past -2.5.
        Assert.Equal(-3, Player.position.x, 2);
        Frames(10);
        Assert.True(Player.position.x > -2.5f);
        // A second Play restarts from scene 0 in the same test. C pressed while walking should
        // then keep x still for 80 frames (1.6 s).
        Play(ToLevel + "frames 5\npress RightArrow\nframes 1\npress C\nframes 1");
        float x = Player.position.x;
        Frames(80);
        Assert.Equal(x, Player.position.x, 2);
    }

    [Fact]
    public void EnemiesComeUpToMaxStopInReachPunchAndAKillFreesASlot()
    {
        Play(ToLevel + "frames 500");
        // After 500 frames (10 s) the game should hold 4 enemies, and the nearest should stand 1.8
        // to 2 units away, inside the reach used by EnemyInReach.
        Assert.Equal(4, Enemies.Length);
        float[] gaps = Enemies.Select(e => e.transform.position.x - Player.position.x).OrderBy(g => g).ToArray();
        Assert.InRange(gaps[0], 1.8f, 2f);
        Assert.True(gaps[1] > 2.5f, "the others back off from the enemy on the player's side");
        Assert.Contains("sound Enemy(Clone) #1", output.ToString());
        Type("press Z\nframes 3");
        Assert.Equal(5, Enemies.Length);
        // The killed body stays while another enemy comes in, so 5 exist but only 4 have their
        // collider on.
        Assert.Equal(4, Enemies.Count(e => e.GetComponent<CircleCollider2D>().enabled));
    }

    [Fact]
    public void PunchEffectThatMissesVanishesAfterAFifthOfASecond()
    {
        Play(ToLevel);
        EnemyInReach();
        Type("frames 10\npress LeftArrow");
        // This waits up to 30 frames for a punch effect to appear. It should still be there 8
        // frames (0.16 s) later and gone after 12 (0.24 s).
        for (int i = 0; i < 30 && Effects.Length == 0; i++) Engine.Frame();
        Frames(8);
        Assert.NotEmpty(Effects);
        Frames(4);
        Assert.Empty(Effects);
    }

    [Fact]
    public void AHitCostsAttentionOnceAndOnceMorePerWatcher()
    {
        Play(ToLevel);
        float before = 0, watching = 0;
        // The split gives one more piece than there are marker lines, so the count grows by one
        // with each hit.
        Func<int> hurts = () => output.ToString().Split("sound Player #6\nparticles Wound").Length;
        // before and watching are read on the frame just ahead of each step, so when a new hit
        // shows up they describe the frame where it landed. The loop stops at the first hit seen
        // with at least one watcher.
        for (int i = 0, h = 0; i < 3000 && !(hurts() > h && watching > 0); i++)
        {
            h = hurts();
            before = Attention;
            watching = Spectators.Count(s => s.GetIsWatching());
            Engine.Frame();
        }
        // The expected drop is 0.02 drain plus 0.5 for the hit plus 0.5 per watcher, all divided
        // by 50. With two watchers this is (0.02 + 1.5) / 50 = 0.0304.
        Assert.Equal(before - (0.02f + 0.5f * (1 + watching)) / 50, Attention, 4);
    }

    [Fact]
    public void SpectatorsSwitchOnTheirTimerAndTurnFan()
    {
        Play(ToLevel);
        Spectator_Basic[] all = Spectators;
        bool watching = all[0].GetIsWatching();
        for (int i = 0; i < 400 && all[0].GetIsWatching() == watching; i++) Engine.Frame();
        Assert.Equal(watching ? new Color(1, 0.3f, 0.3f) : new Color(0, 1, 0), all[0].myGUI.Timer.color);
        Assert.True(all[0].transform.Find(watching ? "spectatorOFF" : "spectatorON").gameObject.activeSelf);
        float before = 0;
        // The new fan is found by its tag turning to Untagged. before keeps the Attention from the
        // last frame before that.
        PunchUntil(() => { bool done = all.Any(s => s.gameObject.tag == "Untagged"); if (!done) before = Attention; return done; });
        Spectator_Basic fan = all.First(s => s.gameObject.tag == "Untagged");
        Assert.True(fan.transform.Find("Fanboy").gameObject.activeSelf && !fan.GetIsWatching());
        Assert.False(fan.myGUI, "its bars are removed");
        // With before at 0.9 this gives min(0.9 + 0.2, 1) - 0.0004 = 0.9996: the gain stops at 1,
        // and then one frame's drain is taken off.
        Assert.Equal(Math.Min(before + 10 / 50f, 1) - 0.02f / 50, Attention, 3);
    }

    [Fact]
    public void AttentionDrainsNeverClimbsAboveItsStartAndLosingReloads()
    {
        Play(ToLevel);
        // Gaining attention at the very start and then running one frame should still leave it
        // below 1.
        Player.GetComponent<PlayerBehaviour>().IncreaseAttention(10);
        Engine.Frame();
        Assert.True(Attention < 1);
        // The loop waits up to 3000 frames (60 s) for the losing texture.
        for (int i = 0; i < 3000 && !Shown("LooseTexture"); i++) Engine.Frame();
        Assert.True(Attention == 0 && Time.timeScale == 0);
        Assert.Contains("sound Player #4", Type("click 512 384"));
        Assert.EndsWith("scene Lvl01 (2) loaded\n", output.ToString());
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void WinningShowsTheWinScreenAndLoadsTheNextScene(bool autoNextLevel)
    {
        Play(ToLevel);
        Player.GetComponent<PlayerBehaviour>().autoNextLevel = autoNextLevel;
        // The flag is set before any punch, so it is in place when the win comes.
        PunchUntil(() => output.ToString().Contains("sound Player #5"));
        Assert.Equal(autoNextLevel ? "Credits" : "Lvl01", Scene);
        if (autoNextLevel) return;
        Assert.True(Shown("WinTexture") && Time.timeScale == 0);
        Assert.Empty(Spectators);
        Type("click 512 384");
        Assert.Equal("Credits", Scene);
    }

    [Fact]
    public void KillZoneDestroysWhatFallsIntoIt()
    {
        // Holding right for 150 frames (3 s) should carry the player into the kill zone. Then 1350
        // more frames (27 s) should still leave enemies in the scene.
        Play(ToLevel + "press RightArrow\nframes 150");
        Assert.Null(GameObject.Find("Player"));
        Type("frames 1350");
        Assert.NotEmpty(Enemies);
    }
}
