using System.Linq;
using UnityEngine;
using Xunit;
using static CombatTests;

public class HuntTests
{
    /// <summary>A dinosaur of that species some way in front of the player, facing it (or facing away).</summary>
    static DinosaurController Facing(DinosaurType type, float distance, bool towardPlayer = true)
    {
        DinosaurController dino = Before(type, distance);
        dino.transform.rotation = Quaternion.Euler(0, towardPlayer ? 180 : 0, 0);
        return dino;
    }

    /// <summary>Runs frames until the player's health falls, at most some seconds; the health lost.</summary>
    static float NextBite(HostRun run, float seconds = 8)
    {
        float before = Game.GameState.Health;
        for (float t = 0; t < seconds && Game.GameState.Health == before; t += 0.1f) run.Do("wait 0.1");
        return before - Game.GameState.Health;
    }

    [Fact]
    public void VelociraptorSensesChasesBitesAndLosesThePlayer()
    {
        using HostRun run = StartLevel(1);
        DinosaurController dino = Facing(DinosaurType.Velociraptor, 8f);
        run.Do("wait 0.5");
        Assert.Contains("bar VelociraptorHealthBar", run.Screen);
        Assert.Equal(DinosaurState.Chase, dino.DinoAIController._state);
        Assert.Equal(10f, NextBite(run));
        Assert.True(Vector3.Distance(dino.transform.position, GameObject.FindWithTag("Hero").transform.position) < 3);
        Assert.Contains("sprite HurtFlash", run.Screen);
        run.Do("wait 0.5");
        Assert.DoesNotContain("HurtFlash", run.Screen);

        GameObject.FindWithTag("Hero").transform.position = new Vector3(0, 0, -60);
        run.Do("wait 0.5");
        Assert.DoesNotContain("VelociraptorHealthBar", run.Screen);
        Assert.False(dino.DinoAIController._isAIEnabled);
        Assert.Equal(0f, NextBite(run, 4));
    }

    [Fact]
    public void EachSpeciesBitesByItsOwnAmount()
    {
        foreach ((DinosaurType type, float loss) in new[] { (DinosaurType.Compsognathus, 5f), (DinosaurType.TRex, 25f), (DinosaurType.Stegosaurus, 15f) })
        {
            using HostRun run = StartLevel(2);
            DinosaurController dino = Facing(type, 9f);
            if (type == DinosaurType.Stegosaurus)
            {
                Assert.Equal(0f, NextBite(run, 4));
                dino.SufferDamage(InventoryItemType.Rock, Vector3.zero);
            }
            Assert.Equal(loss, NextBite(run));
        }
    }

    [Fact]
    public void PterodactylFliesItsPathUntilItSeesThePlayer()
    {
        using HostRun run = StartLevel(2);
        DinosaurController ptero = Object.FindObjectsOfType(typeof(DinosaurController)).Cast<DinosaurController>().First(d => d.DinoType == DinosaurType.Pterodactyl);
        Vector3 start = ptero.transform.position;
        run.Do("wait 2");
        Vector3 later = ptero.transform.position;
        Assert.Equal(DinosaurState.Fly, ptero.DinoAIController._state);
        Assert.True(Vector3.Distance(start, later) > 1, start + " " + later);
        Assert.InRange(later.y, 11, 13);
        Assert.True(Mathf.Abs(later.x) > 59 || Mathf.Abs(later.z) > 59, "on the square path: " + later);
        Vector3 ahead = later + ptero.transform.forward * 20;
        GameObject.FindWithTag("Hero").transform.position = new Vector3(ahead.x, 0, ahead.z);
        run.Do("wait 1");
        Assert.Equal(DinosaurState.Chase, ptero.DinoAIController._state);
    }

    [Fact]
    public void BadlyHurtDinosaurFlees()
    {
        using HostRun run = StartLevel(1);
        DinosaurController dino = Facing(DinosaurType.Velociraptor, 8f);
        while (dino.DinoAIController._health >= dino.DinoAIController.FleeHealth) dino.SufferDamage(InventoryItemType.Club, Vector3.zero);
        run.Do("wait 1");
        Assert.Equal(DinosaurState.Flee, dino.DinoAIController._state);
        Vector3 position = dino.transform.position;
        run.Do("wait 1");
        Assert.Equal(DinosaurState.Flee, dino.DinoAIController._state);
        Assert.True(Vector3.Distance(dino.transform.position, position) > 1, "runs: " + position + " " + dino.transform.position);
    }

    /// <summary>Lets a velociraptor bite the player, at 10 health, to death; the failure screen follows.</summary>
    static void Die(HostRun run)
    {
        Game.GameState.Health = 10;
        Facing(DinosaurType.Velociraptor, 8f);
        NextBite(run);
        run.Do("wait 4");
        Assert.Contains("button FailureRestartButton", run.Screen);
        Assert.Contains("button FailureMenuButton", run.Screen);
        Assert.Contains("button FailureStatsButton", run.Screen);
        Assert.Contains("music GameOver", run.Screen);
    }

    [Fact]
    public void DeathShowsFailureThenRestartMenuOrStats()
    {
        using HostRun run = StartLevel(1);
        Die(run);
        run.Do("press FailureRestartButton", "wait 2");
        Assert.Equal(100f, Game.GameState.Health);
        Assert.DoesNotContain("FailureRestartButton", run.Screen);
        Assert.Contains("bar LifeBar = 1", run.Screen);
        Assert.Contains("music GameMusic", run.Screen);

        Die(run);
        run.Do("press FailureMenuButton", "wait 3");
        Assert.Equal(2, Application.loadedLevel);
        Assert.DoesNotContain("KillsValue", run.Screen);

        run.Do("wait 2", "press PlayButton", "wait 2.5", "press StoryCloseButton", "wait 1.5");
        Die(run);
        run.Do("press FailureStatsButton", "wait 3");
        Assert.Equal(2, Application.loadedLevel);
        run.Do("wait 5");
        Assert.Contains("text KillsValue", run.Screen);
    }
}
