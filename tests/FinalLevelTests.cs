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
