using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests
{
    /// <summary>From the splash into the given level, with the inventory counts given (Club, Rock, Spear, ... in order).</summary>
    public static HostRun StartLevel(int level, params int[] counts)
    {
        HostRun run = new HostRun();
        GameState saved = PersistenceManager.LoadGameState();
        saved.LevelCompleted = level - 1;
        for (int i = 0; i < counts.Length; i++) saved.Inventory[i].Count = counts[i];
        PersistenceManager.SaveGameState(saved);
        run.Do("wait 5", "press PlayButton", "wait 2.5", "press StoryCloseButton", "wait 1.5");
        return run;
    }

    public static GameController Game { get { return (GameController)Object.FindObjectOfType(typeof(GameController)); } }

    static DinosaurController[] Dinosaurs()
    {
        return Object.FindObjectsOfType(typeof(DinosaurController)).Cast<DinosaurController>().ToArray();
    }

    /// <summary>Puts a live dinosaur of that species in front of the player, facing away (a negative distance: where the club reaches it only when swung).</summary>
    public static DinosaurController Before(DinosaurType type, float distance)
    {
        if (distance < 0) distance = 1.7f + DinosaurSize(type) / 2;
        GameObject hero = GameObject.FindWithTag("Hero");
        DinosaurController dino = Dinosaurs().OrderBy(d => d.DinoAIController._health <= 0).First(d => d.DinoType == type);
        dino.transform.position = hero.transform.position + hero.transform.forward * distance;
        dino.transform.rotation = hero.transform.rotation;
        return dino;
    }

    /// <summary>A real swing of the club at the dinosaur, then club hits until it dies.</summary>
    static void Kill(HostRun run, DinosaurController dino)
    {
        run.Do("press AttackButton", "wait 0.5");
        while (dino.DinoAIController._health > 0) dino.SufferDamage(InventoryItemType.Club, Vector3.zero);
    }

    static float DinosaurSize(DinosaurType type)
    {
        return Dinosaurs().First(d => d.DinoType == type).transform.Find("WeaponCollider").GetComponent<BoxCollider>().size.x;
    }

    /// <summary>Opens the inventory, steps Next until the item is under the selection, and uses it.</summary>
    public static void Use(HostRun run, InventoryItemType item)
    {
        run.Do("press InventoryButton", "wait 1");
        for (int i = 0; i < 9 && !run.Screen.Contains("bar Inventory" + item + "Bar = 1"); i++) run.Do("press InventoryNextButton", "wait 1");
        run.Do("press InventoryUseButton", "wait 2.5");
    }

    [Fact]
    public void EveryRangedWeaponHurtsAndUsesItsAmmunition()
    {
        using HostRun run = StartLevel(1, 1, 3, 2, 0, 0, 1, 2, 2, 2);
        foreach (InventoryItemType weapon in new[] { InventoryItemType.Rock, InventoryItemType.Spear, InventoryItemType.RageArrow, InventoryItemType.RagePremiumFireTipArrow, InventoryItemType.RageBroadHeadTipArrow })
        {
            Use(run, weapon);
            Assert.Equal(weapon, Game.GameState.CurrentWeapon.ItemType);
            Assert.Contains("sprite CrossHair", run.Screen);
            int before = Game.GameState.Inventory[(int)weapon].Count;
            DinosaurController dino = Before(DinosaurType.Stegosaurus, 4f);
            float health = dino.DinoAIController._health;
            run.Do("press AttackButton", "wait 1.5");
            Assert.True(dino.DinoAIController._health < health, weapon + " did not hurt");
            Assert.Equal(before - 1, Game.GameState.Inventory[(int)weapon].Count);
        }
        Use(run, InventoryItemType.Club);
        Assert.DoesNotContain("sprite CrossHair", run.Screen);
    }

    [Fact]
    public void ClubKillGivesBonesGoalAndClubbingThenFirstPerson()
    {
        using HostRun run = StartLevel(1);
        DinosaurController dino = Before(DinosaurType.Velociraptor, 1.8f);
        run.Do("wait 0.5", "press AttackButton", "wait 1");
        Assert.True(dino.DinoAIController._health < 100);
        Assert.Contains("bar VelociraptorHealthBar = 0.", run.Screen);
        int bones = Game.GameState.DinoBonesTotal;
        for (int i = 0; i < 20 && dino.DinoAIController._health > 0; i++) { Before(DinosaurType.Velociraptor, 1.8f); run.Do("press AttackButton", "wait 1"); }
        run.Do("wait 2.3");
        Animation third = GameObject.Find("PlayerThirdPersonAttack").animation;
        Assert.True(third.IsPlaying("club_dinosour"));
        Assert.Equal(bones + 1000, Game.GameState.DinoBonesTotal);
        Assert.Contains("text GoalText: GOAL-10/100%", run.Screen);
        run.Do("wait 3.5");
        Assert.False(GameObject.Find("PlayerThirdPersonAttack"));
        Assert.Contains("button AttackButton", run.Screen);
    }

    [Fact]
    public void EmptyWeaponGivesWayToOneWithAmmunition()
    {
        using HostRun run = StartLevel(1, 1, 1, 2);
        Use(run, InventoryItemType.Rock);
        run.Do("press AttackButton", "wait 2");
        Assert.Equal(0, Game.GameState.Inventory[(int)InventoryItemType.Rock].Count);
        Assert.Equal(InventoryItemType.Spear, Game.GameState.CurrentWeapon.ItemType);
        run.Do("wait 1", "press AttackButton", "wait 3", "press AttackButton", "wait 3");
        Assert.Equal(0, Game.GameState.Inventory[(int)InventoryItemType.Spear].Count);
        Assert.Equal(InventoryItemType.Club, Game.GameState.CurrentWeapon.ItemType);
    }

    [Fact]
    public void FullGoalCompletesTheLevelSavesStatsAndShowsTheNextStory()
    {
        using HostRun run = StartLevel(1);
        foreach (DinosaurType type in new[] { DinosaurType.Stegosaurus, DinosaurType.Stegosaurus, DinosaurType.Velociraptor, DinosaurType.Velociraptor })
        {
            Kill(run, Before(type, -1));
            run.Do("wait 6");
        }
        run.Do("wait 4");
        Assert.Equal(1, Game.GameState.LevelCompleted);
        GameState saved = PersistenceManager.LoadGameState();
        Assert.Equal(1, saved.LevelCompleted);
        Assert.Equal(4, saved.CumulativeLevelStats.NumberOfKills);
        Assert.True(saved.CumulativeLevelStats.TimeTaken > 0);
        Assert.True(saved.CumulativeLevelStats.Points > 0);
        Assert.Contains("text StoryText1Level2", run.Screen);
    }

    [Fact]
    public void BonesPerSpecies()
    {
        using HostRun run = StartLevel(2);
        foreach ((DinosaurType type, int bones) in new[] { (DinosaurType.TRex, 5000), (DinosaurType.Stegosaurus, 4000), (DinosaurType.Pterodactyl, 3000), (DinosaurType.Velociraptor, 1000), (DinosaurType.Compsognathus, 250) })
        {
            int before = Game.GameState.DinoBonesTotal;
            Kill(run, Before(type, -1));
            run.Do("wait 6");
            Assert.Equal(before + bones, Game.GameState.DinoBonesTotal);
        }
        Assert.Equal(53f, Game.GameState.GoalPercentage, 2);
    }
}
