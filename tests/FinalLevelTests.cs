using System.Linq;
using UnityEngine;
using Xunit;
using static CombatTests;

public class FinalLevelTests
{
    static EvilCaveManController CaveMan { get { return (EvilCaveManController)Object.FindObjectOfType(typeof(EvilCaveManController)); } }

    [Fact]
    public void FinalLevelHasBridgeCaveManPatrollingAndCaveWomanWithoutGoal()
    {
        using HostRun run = StartLevel(5);
        Assert.True(GameObject.Find("Bridge"));
        Assert.NotNull(Object.FindObjectOfType(typeof(CaveWomanController)));
        Assert.DoesNotContain("GoalText", run.Screen);
        Vector3 start = CaveMan.transform.position;
        run.Do("wait 2");
        Assert.Equal(EvilCaveManAIState.Patrol, CaveMan.GetComponent<EvilCaveManAIController>().State);
        Assert.True(Vector3.Distance(start, CaveMan.transform.position) > 1);
    }

    [Fact]
    public void CaveManChasesAndClubsUpCloseAndThrowsBouldersFromAfar()
    {
        using HostRun run = StartLevel(5);
        EvilCaveManController caveman = CaveMan;
        GameObject hero = GameObject.FindWithTag("Hero");
        hero.transform.position = caveman.transform.position + new Vector3(0, 0, -20);
        run.Do("wait 1");
        Assert.Equal(EvilCaveManAIState.Chase, caveman.GetComponent<EvilCaveManAIController>().State);
        run.Do("wait 3");
        Assert.Equal(EvilCaveManAIState.ShortRangeAttack, caveman.GetComponent<EvilCaveManAIController>().State);
        float health = Game.GameState.Health;
        run.Do("wait 3");
        Assert.True(health - Game.GameState.Health >= 10, "clubbed again and again, 5 a blow: " + Game.GameState.Health);
        Assert.Equal(0f, (health - Game.GameState.Health) % 5);

        Game.GameState.Health = 100;
        hero.transform.position = new Vector3(0, 0, 75);
        run.Do("wait 1");
        Assert.Equal(EvilCaveManAIState.LongRangeAttack, caveman.GetComponent<EvilCaveManAIController>().State);
        run.Do("wait 3");
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Boulder"));
        Assert.Equal(0f, (100 - Game.GameState.Health) % 35);
        Assert.True(Game.GameState.Health <= 65, "a boulder hit: " + Game.GameState.Health);

    }

    [Fact]
    public void HitsOnTheCaveManLowerHisHealthBar()
    {
        using HostRun run = StartLevel(5, 1, 0, 3);
        EvilCaveManController caveman = CaveMan;
        GameObject hero = GameObject.FindWithTag("Hero");
        hero.transform.position = caveman.transform.position + new Vector3(0, 0, -6);
        hero.transform.rotation = Quaternion.identity;
        CombatTests.Use(run, InventoryItemType.Spear);
        hero.transform.position = caveman.transform.position + new Vector3(0, 0, -6);
        run.Do("press AttackButton", "wait 1");
        Assert.Contains("bar EvilCaveManHealthBar = 0.7", run.Screen);
    }

    [Fact]
    public void KillingTheCaveManWinsAndSavesTheGameAsComplete()
    {
        using HostRun run = StartLevel(5);
        run.Do("press AttackButton", "wait 1");
        EvilCaveManController caveman = CaveMan;
        for (int i = 0; i < 10 && caveman.GetComponent<EvilCaveManAIController>().State != EvilCaveManAIState.Dead; i++)
        {
            caveman.SufferDamage(InventoryItemType.Spear);
            run.Do("wait 0.1");
        }
        run.Do("wait 5");
        Assert.Contains("button WinnerMenuButton", run.Screen);
        Assert.Contains("music GameComplete", run.Screen);
        Assert.Equal(5, PersistenceManager.LoadGameState().LevelCompleted);
        run.Do("press WinnerMenuButton", "wait 4", "press PlayButton", "wait 1");
        Assert.Contains("Reset the game in settings to Play Again", run.Screen);
    }

    [Fact]
    public void KillingTheCaveWomanFails()
    {
        using HostRun run = StartLevel(5);
        CaveWomanController woman = (CaveWomanController)Object.FindObjectOfType(typeof(CaveWomanController));
        for (int i = 0; i < 5; i++) woman.SufferDamage(InventoryItemType.Spear);
        run.Do("wait 5");
        Assert.Contains("button FailureRestartButton", run.Screen);
        Assert.Equal(4, PersistenceManager.LoadGameState().LevelCompleted);
    }
}

public class WaterAndBridgeTests
{
    static GameObject Hero { get { return GameObject.FindWithTag("Hero"); } }

    [Fact]
    public void WaterStartsUnderwaterModeAndLeavingRestoresTheHud()
    {
        using HostRun run = StartLevel(1);
        Hero.transform.position = new Vector3(0, 0, -80);
        run.Do("wait 1");
        string screen = run.Screen;
        Assert.Contains("sprite UnderwaterTint", screen);
        Assert.DoesNotContain("AttackButton", screen);
        Assert.DoesNotContain("InventoryButton", screen);
        float breath = float.Parse(System.Text.RegularExpressions.Regex.Match(screen, @"bar BreathMeter = ([\d.]+)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
        run.Do("wait 2");
        Assert.Contains("bar BreathMeter = ", run.Screen);
        Assert.DoesNotContain("bar BreathMeter = " + breath.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\n", run.Screen.Replace("\r", ""));
        Hero.transform.position = Vector3.zero;
        run.Do("wait 1.5");
        Assert.DoesNotContain("UnderwaterTint", run.Screen);
        Assert.Contains("button AttackButton", run.Screen);
        Assert.Contains("button InventoryButton", run.Screen);
    }

    [Fact]
    public void StayingUnderwaterDrowns()
    {
        using HostRun run = StartLevel(1);
        Hero.transform.position = new Vector3(0, 0, -80);
        run.Do("wait 26");
        Assert.True(Game.GameState.Health <= 0);
        Assert.Contains("button FailureRestartButton", run.Screen);
    }

    [Fact]
    public void BridgeSwapsAttackForJumpLogsBobAndLeavingRestores()
    {
        using HostRun run = StartLevel(5);
        Transform log = GameObject.Find("Log0").transform;
        float y = log.localPosition.y;
        run.Do("wait 1");
        Assert.NotEqual(y, log.localPosition.y);
        Hero.transform.position = new Vector3(0, 0, 93);
        run.Do("wait 0.5");
        Assert.Contains("button JumpButton", run.Screen);
        Assert.DoesNotContain("AttackButton", run.Screen);
        Assert.DoesNotContain("InventoryButton", run.Screen);
        run.Do("press JumpButton", "wait 0.2");
        Assert.True(Hero.transform.position.y > 0.1f, "jumping: " + Hero.transform.position);
        run.Do("wait 2");
        Hero.transform.position = new Vector3(0, 0, 70);
        run.Do("wait 0.5");
        Assert.Contains("button AttackButton", run.Screen);
        Assert.DoesNotContain("JumpButton", run.Screen);
    }

    [Fact]
    public void SteppingOnATrapSpringsItAndKills()
    {
        using HostRun run = StartLevel(5);
        Hero.transform.position = new Vector3(20, 0, 60);
        run.Do("wait 0.2");
        Assert.True(Game.GameState.Health <= 0);
        Assert.True(GameObject.Find("Trap(Clone)").animation.IsPlaying("TrapClose"));
        run.Do("wait 4");
        Assert.Contains("button FailureRestartButton", run.Screen);
    }
}
