using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// What a player does through the host: starts a level, uses inventory items, and turns toward and
/// walks to what the screen shows, with swipes, the dpad and buttons only.
/// </summary>
public static class Play
{
    /// <summary>From the splash into the given level, with the inventory counts given (Club, Rock, Spear, ... in order).</summary>
    public static HostRun StartLevel(int level, params int[] counts)
    {
        HostRun run = ToStory(level, counts);
        run.Do("press StoryCloseButton", "wait 1.5");
        return run;
    }

    /// <summary>From the splash to the given level's story, with the inventory counts given.</summary>
    public static HostRun ToStory(int level, params int[] counts)
    {
        HostRun run = new HostRun();
        GameState saved = PersistenceManager.LoadGameState();
        saved.LevelCompleted = level - 1;
        for (int i = 0; i < counts.Length; i++) saved.Inventory[i].Count = counts[i];
        PersistenceManager.SaveGameState(saved);
        run.Do("wait 5", "press PlayButton", "wait 2.5");
        return run;
    }

    public static GameController Game { get { return (GameController)UnityEngine.Object.FindObjectOfType(typeof(GameController)); } }
    public static Transform Hero { get { return GameObject.FindWithTag("Hero").transform; } }

    /// <summary>Opens the inventory, steps Next until the item is under the selection, and uses it.</summary>
    public static void Use(HostRun run, InventoryItemType item)
    {
        run.Do("press InventoryButton", "wait 1");
        for (int i = 0; i < 9 && !run.Screen.Contains("bar Inventory" + item + "Bar = 1"); i++) run.Do("press InventoryNextButton", "wait 1");
        run.Do("press InventoryUseButton", "wait 2.5");
    }

    public static DinosaurController[] Dinosaurs { get { return UnityEngine.Object.FindObjectsOfType(typeof(DinosaurController)).Cast<DinosaurController>().ToArray(); } }

    /// <summary>On level 1, the velociraptor in the open south-east of the start.</summary>
    public static DinosaurController Raptor { get { return Dinosaurs.First(d => d.DinoType == DinosaurType.Velociraptor && d.transform.position.x > 0 && d.transform.position.z < -30); } }

    /// <summary>Walks toward a dinosaur until it is near enough to notice, then stands while it comes to bite (5 s at most).</summary>
    public static DinosaurController Meet(HostRun run, DinosaurController dino)
    {
        WalkTo(run, () => dino.transform.position, 9);
        for (int i = 0; i < 10 && dino.DinoAIController._state != DinosaurState.Attack; i++) run.Do("wait 0.5");
        return dino;
    }

    /// <summary>The live dinosaur of that species nearest the player.</summary>
    public static DinosaurController Nearest(DinosaurType type)
    {
        return Dinosaurs.Where(d => d.DinoType == type && d.DinoAIController._health > 0).OrderBy(d => Distance(d.transform.position)).First();
    }

    /// <summary>How far a point is from the player, over the ground.</summary>
    public static float Distance(Vector3 point)
    {
        Vector3 to = point - Hero.position;
        return (float)Math.Sqrt(to.x * to.x + to.z * to.z);
    }

    /// <summary>Swipes the view round to face a point: 7.5 pixels a degree at the default sensitivity.</summary>
    public static void TurnTo(HostRun run, Vector3 point)
    {
        Vector3 to = point - Hero.position;
        double px = ((Math.Atan2(to.x, to.z) * 180 / Math.PI - Hero.eulerAngles.y + 540) % 360 - 180) * 7.5;
        for (double step; Math.Abs(px) >= 15; px -= step)
        {
            step = Math.Max(-800, Math.Min(800, px));
            run.Do(string.Format(CultureInfo.InvariantCulture, "drag {0:0} 400 {1:0} 400 0.5", 568 - step / 2, 568 + step / 2));
        }
    }

    /// <summary>Swipes the view up or down to a pitch, in degrees below the horizon.</summary>
    public static void LookDown(HostRun run, float degrees)
    {
        double pitch = (Hero.eulerAngles.x + 180) % 360 - 180, px = (degrees - pitch) * 7.5;
        if (Math.Abs(px) >= 15) run.Do(string.Format(CultureInfo.InvariantCulture, "drag 568 400 568 {0:0} 0.5", 400 - px));
    }

    /// <summary>Swipes the view round and down until the crosshair, the middle of the view, lies on a point.</summary>
    public static void Aim(HostRun run, Vector3 point)
    {
        TurnTo(run, point);
        for (int i = 0; i < 3; i++)  // the eye swings with the view
        {
            Vector3 to = point - Camera.main.transform.position;
            LookDown(run, (float)(Math.Atan2(-to.y, Math.Sqrt(to.x * to.x + to.z * to.z)) * 180 / Math.PI));
        }
    }

    /// <summary>Walks with the dpad toward a point, steering on the way, until it is within the distance or he is dead.</summary>
    public static void WalkTo(HostRun run, Func<Vector3> point, float within)
    {
        LookDown(run, 0);
        for (int i = 0; i < 200 && Distance(point()) > within && Game.GameState.Health > 0; i++)
        {
            TurnTo(run, point());
            run.Do(string.Format(CultureInfo.InvariantCulture, "drag 100 100 100 400 {0:0.##}", Math.Max(0.05, Math.Min(0.3, (Distance(point()) - within) / 12))));
        }
    }
}
