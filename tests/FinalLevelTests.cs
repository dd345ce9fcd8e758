/*
 * Covers level 5, with its bridge, logs, traps, the caveman's patrol, boulder throwing and close
 * combat, the cave woman and the end of the game, and also water on level 1. Tests walk the player
 * along fixed world waypoints with WalkTo, then check the caveman's AI state, the player's health,
 * the screen text from run.Screen and the state saved through PersistenceManager. GoToTheBridge is
 * shared with WaterAndBridgeTests, and Climb builds on it, so changing its waypoints moves the
 * start of every bridge and caveman test. CaveMan and State look the caveman up again on each
 * access.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class FinalLevelTests
{
    /// <summary>
    /// Looked up on every access rather than stored, so it always reflects the scene as it is now.
    /// </summary>
    static EvilCaveManController CaveMan { get { return (EvilCaveManController)Object.FindObjectOfType(typeof(EvilCaveManController)); } }
    static EvilCaveManAIState State { get { return CaveMan.GetComponent<EvilCaveManAIController>().State; } }

    /// <summary>
    /// From the start, wide of the raptor and the traps, up the flank and across the caveman's line so
    /// that his boulders miss, to the foot of the bridge.
    /// </summary>
    internal static void GoToTheBridge(HostRun run)
    {
        // Three waypoints in order, each reached to within 0.5; in C# 5 and later a foreach
        // variable is new for each iteration, so each lambda returns its own p.
        foreach (Vector3 p in new[] { new Vector3(-30, 0, 40), new Vector3(-30, 0, 86), new Vector3(0, 0, 86) }) WalkTo(run, () => p, 0.5f);
    }

    /// <summary>Over the bridge and up the steps at its far end onto the caveman's ground.</summary>
    static void Climb(HostRun run)
    {
        GoToTheBridge(run);
        // z = 104 lies past the bridge's far end; a height above 2.5 there shows the player
        // climbed the steps and did not stop below them.
        WalkTo(run, () => new Vector3(0, 0, 104), 0.5f);
        Assert.True(Hero.position.y > 2.5f, "up on his ground: " + Hero.position);
    }

    /// <summary>Swings the club at a foe, facing it, until it has no health left (30 blows at most).</summary>
    static void Club(HostRun run, Transform foe, System.Func<bool> dead)
    {
        // Stops after 30 blows or as soon as dead returns true; turning before each blow keeps a
        // moving foe in front.
        for (int i = 0; i < 30 && !dead(); i++)
        {
            TurnTo(run, foe.position);
            run.Do("press AttackButton", "wait 0.5");
        }
    }

    [Fact]
    public void FinalLevelHasBridgeCaveManPatrollingAndCaveWomanWithoutGoal()
    {
        using HostRun run = StartLevel(5);
        // A missing object converts to false, so this asserts a Bridge exists.
        Assert.True(GameObject.Find("Bridge"));
        Assert.NotNull(Object.FindObjectOfType(typeof(CaveWomanController)));
        Assert.DoesNotContain("GoalText", run.Screen);
        Vector3 start = CaveMan.transform.position;
        run.Do("wait 2");
        Assert.Equal(EvilCaveManAIState.Patrol, State);
        // While patrolling, the caveman must move more than one unit in two seconds.
        Assert.True(Vector3.Distance(start, CaveMan.transform.position) > 1);
    }

    [Fact]
    public void CaveManThrowsBouldersAtThePlayerStandingBelow()
    {
        using HostRun run = StartLevel(5);
        // (-12, 0, 45) lies below the caveman's ground, where he attacks from range.
        WalkTo(run, () => new Vector3(-12, 0, 45), 0.5f);
        run.Do("wait 5");
        Assert.Equal(EvilCaveManAIState.LongRangeAttack, State);
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Boulder"));
        Assert.True(Game.GameState.Health <= 65, "a boulder hit: " + Game.GameState.Health);
        // Each boulder hit takes 35, so the loss from 100 must be a multiple of 35: one hit leaves
        // 65, two leave 30.
        Assert.Equal(0f, (100 - Game.GameState.Health) % 35);
    }

    [Fact]
    public void OnHisGroundTheCaveManChasesAndClubsThePlayerToDeath()
    {
        using HostRun run = StartLevel(5);
        Climb(run);
        // Reaching his ground puts the caveman in Chase at once; the loop then waits up to 5
        // seconds for close attack.
        Assert.Equal(EvilCaveManAIState.Chase, State);
        for (int i = 0; i < 10 && State != EvilCaveManAIState.ShortRangeAttack; i++) run.Do("wait 0.5");
        float health = Game.GameState.Health;
        run.Do("wait 3");
        // Within 3 seconds at least two blows land, and each costs 5, so the loss is a multiple of
        // 5, such as 10 for two blows.
        Assert.True(health - Game.GameState.Health >= 10, "clubbed again and again, 5 a blow: " + Game.GameState.Health);
        Assert.Equal(0f, (health - Game.GameState.Health) % 5);
        // Up to 30 seconds for health to reach 0, then 4 more for the failure screen.
        for (int i = 0; i < 30 && Game.GameState.Health > 0; i++) run.Do("wait 1");
        run.Do("wait 4");
        Assert.Contains("button FailureRestartButton", run.Screen);
    }

    [Fact]
    public void KillingTheCaveManWinsAndSavesTheGameAsComplete()
    {
        using HostRun run = StartLevel(5, 1, 0, 0, 0, 0, 1, 0, 0, 2);
        Game.GameState.CumulativeLevelStats.NumberOfKills = 30;  // as four levels leave them
        Game.GameState.CumulativeLevelStats.KillPercentage = 60;
        Use(run, InventoryItemType.RageBroadHeadTipArrow);
        Climb(run);
        EvilCaveManController caveman = CaveMan;
        // Waits up to 5 seconds for close attack, so the caveman is near when aimed at, slightly
        // below his position.
        for (int i = 0; i < 10 && State != EvilCaveManAIState.ShortRangeAttack; i++) run.Do("wait 0.5");
        Aim(run, caveman.transform.position - new Vector3(0, 0.2f, 0));
        AudioSource voice = caveman.GetComponent<EvilCavemanAudioController>().EvilCavemanAudioSource;
        run.Do("press AttackButton", "wait 1");
        // One arrow leaves his health bar at 0.4 and plays his Hurt clip; the second arrow kills
        // him and plays Death.
        Assert.Contains("bar EvilCaveManHealthBar = 0.4", run.Screen);
        Assert.Equal("Hurt", voice.clip.name);
        run.Do("press AttackButton", "wait 5");
        Assert.Equal("Death", voice.clip.name);
        // Winning shows the winner menu with the game-complete music and saves level 5 as
        // completed.
        Assert.Contains("button WinnerMenuButton", run.Screen);
        Assert.Contains("music GameComplete", run.Screen);
        GameState saved = PersistenceManager.LoadGameState();
        Assert.Equal(5, saved.LevelCompleted);
        Assert.Equal(30f, saved.CumulativeLevelStats.KillPercentage);  // no dinosaur killed on this level
        // Back at the main menu with every level done, Play shows the reset message instead of
        // starting a level.
        run.Do("press WinnerMenuButton", "wait 4", "press PlayButton", "wait 1");
        Assert.Contains("Reset the game in settings to Play Again", run.Screen);
    }

    [Fact]
    public void KillingTheCaveWomanFails()
    {
        using HostRun run = StartLevel(5);
        Climb(run);
        CaveWomanController woman = (CaveWomanController)Object.FindObjectOfType(typeof(CaveWomanController));
        WalkTo(run, () => woman.transform.position, 1.8f);
        // Clubbing stops when the failure screen appears or the player dies; the checks after it
        // show the player is still alive.
        Club(run, woman.transform, () => run.Screen.Contains("FailureRestartButton") || Game.GameState.Health <= 0);
        run.Do("wait 5");
        Assert.Contains("button FailureRestartButton", run.Screen);
        Assert.True(Game.GameState.Health > 0, "she was killed, not he");
        // The saved record still says 4 levels done, so killing her did not count as winning the
        // level.
        Assert.Equal(4, PersistenceManager.LoadGameState().LevelCompleted);
    }

    [Fact]
    public void SteppingOnATrapSpringsItAndKills()
    {
        using HostRun run = StartLevel(5);
        // Stepping onto (20, 0, 60) springs a trap; 0.2 seconds later the player is dead and the
        // instantiated trap plays TrapClose.
        WalkTo(run, () => new Vector3(20, 0, 60), 0.3f);
        run.Do("wait 0.2");
        Assert.True(Game.GameState.Health <= 0);
        Assert.True(GameObject.Find("Trap(Clone)").animation.IsPlaying("TrapClose"));
        run.Do("wait 4");
        Assert.Contains("button FailureRestartButton", run.Screen);
    }
}

public class WaterAndBridgeTests
{
    [Fact]
    public void WaterStartsUnderwaterModeLeavingRestoresTheHudAndStayingDrowns()
    {
        using HostRun run = StartLevel(1);
        // z = -68 is water on level 1; a second later the underwater tint shows and the attack and
        // inventory buttons are gone.
        WalkTo(run, () => new Vector3(0, 0, -68), 1);
        run.Do("wait 1");
        string screen = run.Screen;
        Assert.Contains("sprite UnderwaterTint", screen);
        Assert.DoesNotContain("AttackButton", screen);
        Assert.DoesNotContain("InventoryButton", screen);
        // The whole breath meter line is captured with its value; two seconds later that same
        // line, ending where it did, must be gone, so the value has changed.
        string breath = System.Text.RegularExpressions.Regex.Match(screen, @"bar BreathMeter = [\d.]+").Value;
        run.Do("wait 2");
        Assert.Contains("bar BreathMeter = ", run.Screen);
        Assert.DoesNotContain(breath + "\n", run.Screen.Replace("\r", ""));
        // At z = -50, out of the water, the normal HUD comes back.
        WalkTo(run, () => new Vector3(0, 0, -50), 1);
        run.Do("wait 1.5");
        Assert.DoesNotContain("UnderwaterTint", run.Screen);
        Assert.Contains("button AttackButton", run.Screen);
        Assert.Contains("button InventoryButton", run.Screen);

        WalkTo(run, () => new Vector3(0, 0, -68), 1);
        // Staying underwater for 26 seconds drowns the player.
        run.Do("wait 26");
        Assert.True(Game.GameState.Health <= 0);
        Assert.Contains("button FailureRestartButton", run.Screen);
    }

    [Fact]
    public void BridgeSwapsAttackForJumpAndLeavingRestores()
    {
        using HostRun run = StartLevel(5);
        FinalLevelTests.GoToTheBridge(run);
        // z = 89 is on the bridge, where the jump button replaces attack and inventory.
        WalkTo(run, () => new Vector3(0, 0, 89), 0.5f);
        Assert.Contains("button JumpButton", run.Screen);
        Assert.DoesNotContain("AttackButton", run.Screen);
        Assert.DoesNotContain("InventoryButton", run.Screen);
        float y = Hero.position.y;
        run.Do("press JumpButton", "wait 0.2");
        // The jump must raise the player more than 0.1 within 0.2 seconds.
        Assert.True(Hero.position.y > y + 0.1f, "jumping: " + Hero.position);
        run.Do("wait 1");
        // Stepping to x = 6 takes the player off the bridge and brings the attack button back.
        WalkTo(run, () => new Vector3(6, 0, 89), 0.5f);
        Assert.Contains("button AttackButton", run.Screen);
        Assert.DoesNotContain("JumpButton", run.Screen);
    }

    [Fact]
    public void LogsCarryThePlayerUpAndDown()
    {
        using HostRun run = StartLevel(5);
        FinalLevelTests.GoToTheBridge(run);
        // Onto a log that is still under the ground and rising, to ride it up and down again.
        Transform[] logs = Enumerable.Range(0, 4).Select(i => GameObject.Find("Log" + i).transform).ToArray();
        Transform log = null;
        // Samples all four logs every 0.1 seconds for up to 10 seconds and picks one that is below
        // -1 and higher than in the previous sample, meaning it is under the ground and rising.
        for (int i = 0; i < 100 && log == null; i++)
        {
            float[] before = logs.Select(l => l.position.y).ToArray();
            run.Do("wait 0.1");
            // The Where overload with an index pairs each log with its own height from the earlier
            // sample.
            log = logs.Where((l, k) => l.position.y < -1 && l.position.y > before[k]).FirstOrDefault();
        }
        WalkTo(run, () => log.position, 0.3f);
        var heights = new System.Collections.Generic.List<float>();
        // Records the player's height every quarter second for up to 15 seconds and stops once the
        // latest height is more than 2 below the highest. For example, 0, 2, 4, 1.9 stops at 1.9,
        // because 1.9 is not above 4 - 2. The first sample is always taken because the list starts
        // empty.
        for (int i = 0; i < 60 && (heights.Count == 0 || heights.Last() > heights.Max() - 2); i++)
        {
            run.Do("wait 0.25");
            heights.Add(Hero.position.y);
            string screen = run.Screen;
            // While the player rides the log, every sample must show jump in place of attack and
            // inventory.
            Assert.Contains("button JumpButton", screen);
            Assert.DoesNotContain("AttackButton", screen);
            Assert.DoesNotContain("InventoryButton", screen);
        }
        Assert.True(heights.Max() > 3, "rose with the log: " + string.Join(" ", heights));
        Assert.True(heights.Last() < heights.Max() - 2, "sank with it: " + string.Join(" ", heights));
        float y = Hero.position.y;
        run.Do("press JumpButton", "wait 0.2");
        // Jumping from the log must gain more than 0.5 in 0.2 seconds.
        Assert.True(Hero.position.y > y + 0.5f, "jumped from the log, still 2 up: " + Hero.position.y + " " + log.position.y);
    }
}
