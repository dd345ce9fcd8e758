/*
 * Plays combat through HostRun scripts and checks the game state after each step: damage to
 * dinosaurs, ammunition counts, the switch of weapon when ammunition runs out, the reward for a
 * club kill and the completion of level one. Each test builds its own HostRun, which starts the
 * host on a new data folder, so no test reads another test's save. Commands go through run.Do as
 * timed waits and button presses. Assertions read either the live Game.GameState and scene objects
 * or the text from run.Screen.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class CombatTests
{
    /// <summary>The thrown or shot projectiles of a weapon that no longer sit in the hand.</summary>
    static ProjectileController[] Loose(InventoryItemType weapon)
    {
        // Searches every ProjectileController in the scene and keeps those of the given weapon
        // that have no parent or whose parent is not named RightHand, so a projectile still held
        // under the hand is not counted as loose.
        return Object.FindObjectsOfType(typeof(ProjectileController)).Cast<ProjectileController>()
            .Where(p => p.WeaponInventoryType == weapon && (p.transform.parent == null || p.transform.parent.name != "RightHand")).ToArray();
    }

    /// <summary>
    /// Inventory is indexed by the enum's integer value, so item types and inventory slots must
    /// keep the same order.
    /// </summary>
    static int Count(InventoryItemType item) { return Game.GameState.Inventory[(int)item].Count; }

    [Fact]
    public void RangedWeaponsHurtUseUpTheirAmmunitionAndGiveWay()
    {
        using HostRun run = ToStory(1, 1, 1, 2, 0, 0, 1, 2);
        run.Do("press StoryCloseButton", "wait 0.1");
        DinosaurController raptor = Raptor;
        // Camera height before the switch, so the test can check that taking up the spear does not
        // move the view.
        float eye = Camera.main.transform.position.y;
        Use(run, InventoryItemType.Spear);  // at once, while the club the start hands him still comes up
        Transform hand = ((PlayerAnimationController)Object.FindObjectOfType(typeof(PlayerAnimationController))).RightHandGameObject.transform;
        // Only active children of the right hand count, so an inactive child is ignored and the
        // spear must be the only object shown.
        Assert.Equal(new[] { "SpearProjectile(Clone)" }, hand.Cast<Transform>().Where(t => t.gameObject.active).Select(t => t.name));
        Assert.Contains("sprite CrossHair", run.Screen);
        Assert.Equal(eye, Camera.main.transform.position.y);
        TurnTo(run, raptor.transform.position);
        run.Do("press AttackButton", "wait 3");
        // The first throw falls short: exactly one spear lies loose, 4 to 10 away as Distance
        // measures it, at rest, with the raptor still at 100 health and one spear left.
        ProjectileController spear = Loose(InventoryItemType.Spear).Single();
        Assert.InRange(Distance(spear.transform.position), 4, 10);
        Assert.Equal(Vector3.zero, spear.rigidbody.velocity);
        Assert.Equal(100f, raptor.DinoAIController._health);
        Assert.Equal(1, Count(InventoryItemType.Spear));

        // Met from the north-east, it stands biting south-west of the player, the crosshair on its middle.
        Vector3 flank = raptor.transform.position + new Vector3(11, 0, 11);
        WalkTo(run, () => flank, 1);
        Meet(run, raptor);
        Aim(run, raptor.transform.position + new Vector3(0, 0.5f, 0));
        run.Do("press AttackButton", "wait 1.5");
        // The spear hit costs 24 of the raptor's 100 health, which the health bar shows as 0.76.
        Assert.Equal(76f, raptor.DinoAIController._health);
        Assert.Contains("bar VelociraptorHealthBar = 0.76", run.Screen);
        // With the last spear spent, the weapon in hand has changed to one that still has
        // ammunition.
        Assert.Equal(0, Count(InventoryItemType.Spear));
        Assert.NotEqual(InventoryItemType.Spear, Game.GameState.CurrentWeapon.ItemType);
        Assert.True(Count(Game.GameState.CurrentWeapon.ItemType) > 0);

        Use(run, InventoryItemType.Rock);
        run.Do("press AttackButton", "wait 1.5");
        // The rock takes 16 more, from 76 down to 60.
        Assert.Equal(60f, raptor.DinoAIController._health);

        Use(run, InventoryItemType.RageArrow);
        // The spare arrow under the hand is the only ProjectileController there; after a second it
        // must sit within 0.2 of the hand's height.
        Transform spare = hand.gameObject.GetComponentsInChildren<ProjectileController>().Single().transform;
        run.Do("wait 1");
        Assert.InRange(spare.position.y - hand.position.y, -0.2f, 0.2f);
        // Two shots 0.8 seconds apart must together take the remaining 60 health to zero or below.
        run.Do("press AttackButton", "wait 0.8", "press AttackButton", "wait 1.5");
        Assert.True(raptor.DinoAIController._health <= 0, "both arrows hit: " + raptor.DinoAIController._health);
        Assert.Equal(0, Count(InventoryItemType.RageArrow));
        // With the rage arrows gone, the weapon falls back to the club and the crosshair
        // disappears.
        Assert.Equal(InventoryItemType.Club, Game.GameState.CurrentWeapon.ItemType);
        Assert.DoesNotContain("sprite CrossHair", run.Screen);
    }

    [Fact]
    public void ClubKillGivesBonesGoalAndTheClubbing()
    {
        using HostRun run = StartLevel(1, 1, 0, 0, 0, 0, 1, 0, 0, 2);
        // The arrow is taken up before meeting the raptor, so both shots below are fired with it.
        Use(run, InventoryItemType.RageBroadHeadTipArrow);
        DinosaurController raptor = Meet(run, Raptor);
        LookDown(run, 30);
        run.Do("press AttackButton", "wait 1.5", "press AttackButton", "wait 1.5");
        // Two hits make the raptor flee instead of dying; the loop then waits up to five seconds
        // for it to go idle.
        Assert.Equal(DinosaurState.Flee, raptor.DinoAIController._state);
        for (int i = 0; i < 10 && raptor.DinoAIController._state != DinosaurState.Idle; i++) run.Do("wait 0.5");
        Assert.True(Distance(raptor.transform.position) > 5, "ran off");
        Assert.Equal(InventoryItemType.Club, Game.GameState.CurrentWeapon.ItemType);

        int bones = Game.GameState.DinoBonesTotal;
        // WalkTo gets a lambda, so the raptor's position is read again as the player closes in.
        WalkTo(run, () => raptor.transform.position, 1.8f);
        TurnTo(run, raptor.transform.position);
        run.Do("press AttackButton", "wait 3.3");
        Assert.True(GameObject.Find("PlayerThirdPersonAttack").animation.IsPlaying("club_dinosour"));
        // A club kill plays the clubbing animation, adds 1000 bones and moves the goal to 10 out
        // of 100 percent.
        Assert.Equal(bones + 1000, Game.GameState.DinoBonesTotal);
        Assert.Contains("text GoalText: GOAL-10/100%", run.Screen);
        run.Do("wait 3.5");
        // A destroyed Unity object converts to false, so this asserts the clubbing object is gone
        // 3.5 seconds later.
        Assert.False(GameObject.Find("PlayerThirdPersonAttack"));
        Assert.Contains("button AttackButton", run.Screen);
    }

    /// <summary>Walks up to a dinosaur and shoots it with the weapon in hand until it dies, eating a herb when badly hurt.</summary>
    static void Hunt(HostRun run, DinosaurController dino, InventoryItemType weapon)
    {
        // At most 20 rounds, ending as soon as the dinosaur's health reaches 0.
        for (int i = 0; i < 20 && dino.DinoAIController._health > 0; i++)
        {
            // At 50 health or less a herb is used, and the weapon is taken up again afterwards so
            // the next shot uses it.
            if (Game.GameState.Health <= 50)
            {
                Use(run, InventoryItemType.HealingHerb);
                Use(run, weapon);
            }
            // Closes to 5 units each round because the target moves; a target under 3.5 units away
            // gets the view lowered 30, and a farther one a level view.
            WalkTo(run, () => dino.transform.position, 5);
            TurnTo(run, dino.transform.position);
            LookDown(run, Distance(dino.transform.position) < 3.5f ? 30 : 0);
            run.Do("press AttackButton", "wait 1.5");
        }
    }

    [Fact]
    public void FullGoalCompletesTheLevelSavesStatsAndShowsTheNextStory()
    {
        using HostRun run = StartLevel(1, 1, 0, 0, 3, 0, 1, 0, 0, 30);
        Use(run, InventoryItemType.RageBroadHeadTipArrow);
        // Two stegosauruses and two velociraptors, each the nearest of its type when its hunt
        // starts, with five seconds after every kill.
        foreach (DinosaurType type in new[] { DinosaurType.Stegosaurus, DinosaurType.Stegosaurus, DinosaurType.Velociraptor, DinosaurType.Velociraptor })
        {
            Hunt(run, Nearest(type), InventoryItemType.RageBroadHeadTipArrow);
            run.Do("wait 5");
        }
        run.Do("wait 4");
        // After the fourth kill the level is saved as complete: level 1 done, 4 kills, positive
        // time and points, and the level 2 story is on screen.
        GameState saved = PersistenceManager.LoadGameState();
        Assert.Equal(1, saved.LevelCompleted);
        Assert.Equal(4, saved.CumulativeLevelStats.NumberOfKills);
        Assert.True(saved.CumulativeLevelStats.TimeTaken > 0);
        Assert.True(saved.CumulativeLevelStats.Points > 0);
        Assert.Contains("text StoryText1Level2", run.Screen);
    }
}
