/*
 * Checks dinosaur AI against the player: the raptor's chase, bite and loss of interest, the
 * stegosaurus biting only once hurt, a raptor sensing a player behind it, the pterodactyl's flight
 * path on level 2, and the failure screen after a T-Rex kills the player, with its three ways out.
 * NextBite measures damage by stepping time in tenths of a second until health drops. Die brings
 * about a death the same way in each round of the failure test.
 */
using UnityEngine;
using Xunit;
using static Play;

public class HuntTests
{
    /// <summary>Runs frames until the player's health falls, at most some seconds; the health lost.</summary>
    static float NextBite(HostRun run, float seconds = 8)
    {
        float before = Game.GameState.Health;
        // Steps 0.1 seconds at a time until health changes or time runs out, and returns 0 if
        // nothing hit; for example, 100 before and 90 after gives 10.
        for (float t = 0; t < seconds && Game.GameState.Health == before; t += 0.1f) run.Do("wait 0.1");
        return before - Game.GameState.Health;
    }

    [Fact]
    public void VelociraptorChasesBitesAStandingPlayerAndLosesHimWhenHeGoes()
    {
        using HostRun run = StartLevel(1);
        DinosaurController raptor = Raptor;
        WalkTo(run, () => raptor.transform.position, 9);
        Assert.Contains("bar VelociraptorHealthBar", run.Screen);
        Assert.Equal(DinosaurState.Chase, raptor.DinoAIController._state);
        Vector3 standing = Hero.position;
        // A raptor bite takes 10 and does not move the standing player.
        Assert.Equal(10f, NextBite(run));
        Assert.Equal(standing, Hero.position);
        Assert.Contains("sprite HurtFlash", run.Screen);
        run.Do("wait 0.5");
        Assert.DoesNotContain("HurtFlash", run.Screen);

        // Walking back to the origin takes the player out of reach; the raptor's AI switches off,
        // and no bite comes within 4 seconds.
        WalkTo(run, () => Vector3.zero, 2);
        Assert.DoesNotContain("VelociraptorHealthBar", run.Screen);
        Assert.False(raptor.DinoAIController._isAIEnabled);
        Assert.Equal(0f, NextBite(run, 4));
    }

    [Fact]
    public void StegosaurusLetsThePlayerBeUntilHurtThenBites()
    {
        using HostRun run = StartLevel(1, 1, 0, 0, 0, 0, 1, 0, 0, 2);
        Use(run, InventoryItemType.RageBroadHeadTipArrow);
        DinosaurController stego = Nearest(DinosaurType.Stegosaurus);
        WalkTo(run, () => stego.transform.position, 5);
        // Unhurt, the stegosaurus does not bite within 4 seconds even 5 units away.
        Assert.Equal(0f, NextBite(run, 4));
        WalkTo(run, () => stego.transform.position, 5);
        TurnTo(run, stego.transform.position);
        run.Do("press AttackButton");
        // After one arrow it bites for 15 within 20 seconds.
        Assert.Equal(15f, NextBite(run, 20));
    }

    [Fact]
    public void VelociraptorSmellingThePlayerBehindItGivesUpOnceHeIsOutOfReach()
    {
        using HostRun run = StartLevel(1);
        DinosaurController raptor = Raptor;
        // 8 units behind the raptor, opposite its facing.
        WalkTo(run, () => raptor.transform.position - raptor.transform.forward * 8, 1);
        run.Do("wait 0.5");
        Assert.Equal(DinosaurState.Sense, raptor.DinoAIController._state);
        // Moves to 15 units from the raptor along the line from it to the player; the raptor goes
        // Idle within a second and Wander after 5 more.
        WalkTo(run, () => raptor.transform.position + (Hero.position - raptor.transform.position).normalized * 15, 1);
        run.Do("wait 1");
        Assert.Equal(DinosaurState.Idle, raptor.DinoAIController._state);
        run.Do("wait 5");
        Assert.Equal(DinosaurState.Wander, raptor.DinoAIController._state);
    }

    [Fact]
    public void PterodactylFliesItsPathUntilItSeesThePlayer()
    {
        using HostRun run = ToStory(2);
        // Steps of 0.03 seconds sample the flight closely.
        run.Do("press StoryCloseButton", "wait 0.03");
        DinosaurController ptero = Nearest(DinosaurType.Pterodactyl);
        Vector3 seenFrom = ptero.transform.position;
        // Up to 300 samples while flying: height stays between 11 and 13, and x or z is over 59 in
        // size, a square around the origin; seenFrom ends as the last position in Fly.
        for (int i = 0; i < 300 && ptero.DinoAIController._state == DinosaurState.Fly; i++)
        {
            seenFrom = ptero.transform.position;
            Assert.InRange(seenFrom.y, 11, 13);
            Assert.True(Mathf.Abs(seenFrom.x) > 59 || Mathf.Abs(seenFrom.z) > 59, "on the square path: " + seenFrom);
            run.Do("wait 0.03");
        }
        Assert.Equal(DinosaurState.Chase, ptero.DinoAIController._state);
        // It spotted the player from more than 55 away, and within 2 seconds it is under 20 from
        // him.
        Assert.True(Distance(seenFrom) > 55, "seen from afar: " + seenFrom);
        run.Do("wait 2");
        Assert.True(Distance(ptero.transform.position) < 20, "came at him: " + ptero.transform.position);
    }

    /// <summary>Walks into the view of the nearest T-Rex and stands while it comes to eat him; the failure screen follows.</summary>
    static void Die(HostRun run)
    {
        DinosaurController trex = Nearest(DinosaurType.TRex);
        // 8 units in front of the T-Rex, inside its view.
        WalkTo(run, () => trex.transform.position + trex.transform.forward * 8, 1);
        // Up to 30 seconds to die, then 4 for the failure screen with its three buttons and the
        // game-over music.
        for (int i = 0; i < 30 && Game.GameState.Health > 0; i++) run.Do("wait 1");
        run.Do("wait 4");
        Assert.Contains("button FailureRestartButton", run.Screen);
        Assert.Contains("button FailureMenuButton", run.Screen);
        Assert.Contains("button FailureStatsButton", run.Screen);
        Assert.Contains("music GameOver", run.Screen);
    }

    [Fact]
    public void DeathShowsFailureThenRestartMenuOrStats()
    {
        using HostRun run = StartLevel(2);
        Die(run);
        run.Do("press FailureRestartButton", "wait 2");
        Assert.Equal(100f, Game.GameState.Health);
        Assert.DoesNotContain("FailureRestartButton", run.Screen);
        Assert.Contains("bar LifeBar = 1", run.Screen);
        Assert.Contains("music GameMusic", run.Screen);

        Die(run);
        // Menu loads scene 2, with no stats showing.
        run.Do("press FailureMenuButton", "wait 3");
        Assert.Equal(2, Application.loadedLevel);
        Assert.DoesNotContain("KillsValue", run.Screen);

        // From the menu, the same Play and story-close steps lead back into the level before the
        // third death.
        run.Do("wait 2", "press PlayButton", "wait 2.5", "press StoryCloseButton", "wait 1.5");
        Die(run);
        // Stats also goes to scene 2, where the kill counter appears after a further wait.
        run.Do("press FailureStatsButton", "wait 3");
        Assert.Equal(2, Application.loadedLevel);
        run.Do("wait 5");
        Assert.Contains("text KillsValue", run.Screen);
    }
}
