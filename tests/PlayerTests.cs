/*
 * Drives the hero through the host using only the screen, swipes, dpad drags and raw fingers, then
 * checks the effect on game objects, audio and saved inventory state. Each test starts its own
 * host run, mostly through the shared StartLevel helper, and reads results either from the text
 * dump in run.Screen or from live scene objects. The camera helper parses that text dump so
 * movement and turning can be checked without touching the camera object.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static Play;

public class PlayerTests
{
    /// <summary>The camera's position and heading as the screen shows them.</summary>
    static (float z, float heading) Camera(HostRun run)
    {
        // The pattern expects a signed decimal for each coordinate and a whole-number heading.
        // Only the third coordinate and the heading are returned, both parsed with the invariant
        // culture so a comma-decimal locale cannot change the values.
        Match m = Regex.Match(run.Screen, @"camera at \((-?[\d.]+), (-?[\d.]+), (-?[\d.]+)\) heading (\d+)");
        return (float.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture), float.Parse(m.Groups[4].Value, CultureInfo.InvariantCulture));
    }

    [Fact]
    public void DpadMovesAndSwipeTurnsWithTheCameraFollowing()
    {
        using HostRun run = StartLevel(1);
        GameObject hero = GameObject.FindWithTag("Hero");
        var start = Camera(run);
        // A 40-pixel dpad drag held for one second should carry the hero more than three units
        // along +z, and the camera should follow by the same margin.
        run.Do("drag 100 100 100 140 1");
        Assert.True(hero.transform.position.z > 3, "hero at " + hero.transform.position);
        Assert.True(Camera(run).z > start.z + 3);
        Assert.Contains(((PlayerController)Object.FindObjectOfType(typeof(PlayerController))).PlayerAudioController.PlayerAudioSource.clip.name, new[] { "Walk", "Run" });
        run.Do("drag 600 300 700 300 1");
        // Turning uses 7.5 pixels a degree: 100 px gives about 13.3°, hence 12 to 14. The next 200
        // px adds about 26.7°, giving roughly 40. Swiping back 100 px leaves about 26.7, inside 25
        // to 29.
        Assert.InRange(Camera(run).heading, 12, 14);
        run.Do("drag 600 300 800 300 1");
        Assert.InRange(Camera(run).heading, 38, 42);
        run.Do("drag 700 300 600 300 1");
        Assert.InRange(Camera(run).heading, 25, 29);
        Assert.InRange(hero.transform.eulerAngles.y, 25, 29);
        run.Do("drag 100 100 100 140 1", "wait 0.5");
        Assert.True(hero.transform.position.x > 1, "moved along the new heading: " + hero.transform.position);

        // Speeding up, the run sound plays on rather than starting again each frame.
        AudioSource steps = ((PlayerController)Object.FindObjectOfType(typeof(PlayerController))).PlayerAudioController.PlayerAudioSource;
        Input.AddFinger(new Vector2(100, 100), new Vector2(100, 140), 45);
        // Samples the footstep source every 0.03 s for 45 samples while the finger holds the pad.
        // Each sample is the playback time if the Run clip is playing, otherwise -1.
        float[] times = Enumerable.Range(0, 45).Select(i => { run.Do("wait 0.03"); return steps.isPlaying && steps.clip.name == "Run" ? steps.time : -1; }).ToArray();
        // Two neighbouring samples with the same non-negative time fail the test; -1 samples never
        // match this condition.
        Assert.DoesNotContain(Enumerable.Range(1, 44), i => times[i] >= 0 && times[i] == times[i - 1]);
        run.Do("wait 1");

        // With a finger resting on the view, the one on the pad lifts and comes again: the pad still answers.
        Input.AddFinger(new Vector2(700, 300), new Vector2(700, 300), 60);
        // The second finger is added while the 60-second finger on the view is still down, so the
        // pad must accept a new touch next to an existing one.
        Input.AddFinger(new Vector2(100, 100), new Vector2(100, 130), 15);
        run.Do("wait 0.7");
        Vector3 lifted = hero.transform.position;
        Input.AddFinger(new Vector2(100, 100), new Vector2(100, 130), 15);
        run.Do("wait 0.7");
        Assert.True(Vector3.Distance(lifted, hero.transform.position) > 1, "moved again: " + hero.transform.position);
        run.Do("wait 1");
        run.Do("drag 600 200 600 300 1");
        // A 100 px vertical swipe is about 13.3°, and sin 13.3° ≈ 0.23. After the next 500 px the
        // check expects about 0.866, which is sin 60°, not the roughly 80° that the pixel ratio
        // alone would give.
        Assert.InRange(UnityEngine.Camera.main.transform.forward.y, 0.2f, 0.25f);
        run.Do("drag 600 100 600 600 1");
        Assert.InRange(UnityEngine.Camera.main.transform.forward.y, 0.86f, 0.87f);
    }

    [Fact]
    public void HigherSensitivitySavedInSettingsTurnsFurther()
    {
        using HostRun run = new HostRun();
        run.Do("wait 5", "press SettingsButton", "wait 1", "slide SensitivitySlider 1", "press SettingsCloseButton", "wait 3",
            "press PlayButton", "wait 2.5", "press StoryCloseButton", "wait 1.5", "drag 600 300 700 300 1");
        // The same 100 px swipe that turns 12 to 14 degrees at default sensitivity must turn 20 to
        // 23 degrees with the slider at 1.
        Assert.InRange(Camera(run).heading, 20, 23);
    }

    [Fact]
    public void TapPicksUpHerbsAndStonesWithinReachOnly()
    {
        using HostRun run = StartLevel(1);
        GameState state = Game.GameState;
        run.Do("touch 568 600");
        run.Do("drag 100 130 100 60 0.2");
        // Dragging the pad downward moves the hero backward, past z = -1.5, so the herb ahead is
        // out of reach.
        Assert.True(Hero.position.z < -1.5f, "stepped back: " + Hero.position);
        // Tapped from too far away, the herb stays: three remain.
        run.Do("touch 568 200", "wait 0.2");
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Herb").Length);
        // After stepping forward, the same tap picks up one herb.
        run.Do("drag 100 100 100 170 0.2", "touch 568 200", "wait 0.2");
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Herb").Length);
        Assert.Equal(1, state.Inventory[(int)InventoryItemType.HealingHerb].Count);

        TurnTo(run, new Vector3(0, 0, -4));
        run.Do("touch 568 163", "wait 0.2");
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Rocks").Length);
        Assert.True(state.Inventory[(int)InventoryItemType.Rock].Count > 0);
    }

    [Fact]
    public void InventoryUsesHerbsUpToFullHealthAndScentKillerForAWhile()
    {
        using HostRun run = StartLevel(1, 1, 0, 0, 3, 1);
        GameState state = Game.GameState;
        state.Health = 50;
        Use(run, InventoryItemType.HealingHerb);
        // One herb heals 25, from 50 to 75. At 90 the second herb stops at 100, the cap.
        Assert.Equal(75f, state.Health);
        Assert.Equal(2, state.Inventory[(int)InventoryItemType.HealingHerb].Count);
        // After a use the inventory is closed and the game clock is back at normal speed.
        Assert.DoesNotContain("InventoryUseButton", run.Screen);
        Assert.Equal(1f, Time.timeScale);
        state.Health = 90;
        Use(run, InventoryItemType.HealingHerb);
        Assert.Equal(100f, state.Health);
        Assert.Contains("bar LifeBar = 1", run.Screen);

        Use(run, InventoryItemType.ScentKiller);
        Assert.Equal(0, state.Inventory[(int)InventoryItemType.ScentKiller].Count);
        DinosaurController[] dinos = Object.FindObjectsOfType(typeof(DinosaurController)).Cast<DinosaurController>().ToArray();
        Assert.All(dinos, d => Assert.False(d.DinoAIController.IsSmellEnabled));
        Assert.Contains("sprite ScentKillerTint", run.Screen);
        // The spray bar value is read before and after five seconds. The bar must shrink, and 25
        // seconds after use every dinosaur can smell again.
        string bar = Regex.Match(run.Screen, @"bar InvisiSprayBar = ([\d.]+)").Groups[1].Value;
        run.Do("wait 5");
        Assert.True(float.Parse(Regex.Match(run.Screen, @"bar InvisiSprayBar = ([\d.]+)").Groups[1].Value, CultureInfo.InvariantCulture) < float.Parse(bar, CultureInfo.InvariantCulture));
        run.Do("wait 20");
        Assert.All(dinos, d => Assert.True(d.DinoAIController.IsSmellEnabled));
        Assert.DoesNotContain("ScentKillerTint", run.Screen);
    }
}
