/*
 * Starts the host with different screen sizes, scenes and network states and checks what the
 * screen dump and log report. These tests cover layout, sprite choice per resolution, ambient
 * animation, the help link and three tool scenes. Each test builds its own HostRun and disposes
 * it, so the tests share no state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreenTests
{
    [Fact]
    public void EverySceneStartsAndLaysOutAtEachScreenSize()
    {
        // Each size gets a fresh run. The last size, 1000x600, expects a different close-button
        // position from the others.
        foreach (string size in new[] { "480x320", "800x480", "854x480", "960x540", "1024x768", "1136x640", "1280x720", "2048x1536", "1000x600" })
        {
            int w = int.Parse(size.Split('x')[0]), h = int.Parse(size.Split('x')[1]);
            using HostRun run = new HostRun(width: w, height: h);
            // The settings screen is captured before moving on, so its layout can be checked after
            // the game screen is reached.
            run.Do("wait 5", "press SettingsButton", "wait 1");
            string settings = run.Screen;
            run.Do("press SettingsCloseButton", "wait 3", "press PlayButton", "wait 2.5", "press StoryCloseButton", "wait 1.5");
            string game = run.Screen;
            // Any message containing "Error" in the run log, from any scene visited, fails every
            // size.
            Assert.DoesNotContain("Error", run.Log);
            Assert.Contains("button AttackButton", game);
            if (size == "480x320")
            {
                Assert.Contains("button SettingsCloseButton at (430, -20)", settings);
                Assert.Contains("sprite MovePad 120x120 at (60, 85)", game);
            }
            if (size == "2048x1536") Assert.Contains("button SettingsCloseButton at (1900, -80)", settings);
            if (size == "1000x600") Assert.Contains("button SettingsCloseButton at (0, 0)", settings);
        }
    }

    [Fact]
    public void SplashAndSpritesAreSizedForTheScreen()
    {
        using (HostRun run = new HostRun(width: 800, height: 480))
        {
            run.Do("wait 0.1");
            // At 800x480 the Android splash variant must be chosen and no iPhone variant shown.
            Assert.Contains("sprite SplashImageAndroid800 333x200", run.Screen);
            Assert.DoesNotContain("SplashImageIphone", run.Screen);
            run.Do("wait 5");
            Assert.Contains("sprite FernSpriteAnimatedRight 12.5x15", run.Screen);
        }
        using (HostRun run = new HostRun(width: 1024, height: 768))
        {
            run.Do("wait 0.1");
            // The inset values are printed with float rounding noise, such as 21.329998, so they
            // are normalised to two decimals before matching.
            Assert.Contains("texture SplashLogo inset (x:21.33, y:24, width:106.65, height:120", run.Screen.Replace("21.329998", "21.33").Replace("106.649994", "106.65"));
            run.Do("wait 5");
            Assert.Contains("sprite SceneBackground 24x16", run.Screen);
        }
    }

    [Fact]
    public void SurfLoopsBobbingFollowsTheWalkBarsFaceTheCamera()
    {
        using HostRun run = Play.StartLevel(1);
        GameObject surf = GameObject.Find("SeaSurf");
        // Takes 60 samples, 0.25 s apart, covering 15 seconds of the surf's alpha and x scale.
        var seen = Enumerable.Range(0, 60).Select(i => { run.Do("wait 0.25"); return (surf.renderer.material.color.a, surf.transform.localScale.x); }).ToArray();
        // A drop in alpha between samples marks the fade starting over. At least two drops show it
        // loops rather than running once.
        int fadeIns = Enumerable.Range(1, seen.Length - 1).Count(i => seen[i].a < seen[i - 1].a);
        Assert.True(fadeIns >= 2, "the fade starts over, looping");
        Assert.Contains(seen, s => s.a > 0.2f && s.a < 0.8f);
        Assert.Contains(seen, s => s.x < 0.9f);

        Transform leftHand = GameObject.Find("LeftHand").transform;
        float y = leftHand.localPosition.y;
        run.Do("drag 100 100 100 140 0.4");
        Assert.NotEqual(y, leftHand.localPosition.y);
        Transform bowString = GameObject.Find("BowString").transform;
        // The bow string must sit exactly at the midpoint of the two hands, checked with Vector3
        // equality.
        Assert.Equal((leftHand.position + GameObject.Find("RightHand").transform.position) * 0.5f, bowString.position);

        DinosaurController dino = Play.Raptor;
        Play.WalkTo(run, () => dino.transform.position, 9);
        Transform bar = dino.transform.Find("HealthBar");
        // Gives the bar up to 30 checks, 0.05 s apart, to face back toward the camera within one
        // degree.
        Assert.Contains(Enumerable.Range(0, 30), i => { run.Do("wait 0.05"); return Vector3.Angle(bar.forward, -UnityEngine.Camera.main.transform.forward) < 1f; });
    }

    [Fact]
    public void WebLinkOpensOnlyWhenOnline()
    {
        using (HostRun run = new HostRun())
            Assert.Contains("[OpenURL] http://localhost/dinosaur-hunt/help", run.Do("wait 5", "press HelpButton", "wait 1", "press HelpWebLinkButton", "wait 0.5"));
        using (HostRun offline = new HostRun(online: false))
            Assert.DoesNotContain("OpenURL", offline.Do("wait 5", "press HelpButton", "wait 1", "press HelpWebLinkButton", "wait 0.5"));
    }

    [Fact]
    public void AnimationPreviewListsAndPlaysTheChosenClip()
    {
        using HostRun run = new HostRun(scene: "AnimationPreviewScene");
        run.Do("wait 0.2");
        Assert.Contains("Found 4 animations", run.Log);
        Animation model = GameObject.Find("Velociraptor").animation;
        // Typing 2 in the field and clicking picks the clip at that index, shown in the label as
        // Run.
        run.Do("type 2", "click 20 610");
        Assert.True(model.IsPlaying("Run"));
        Assert.Contains("gui label (x:10, y:80, width:220, height:20) Run", run.Screen);
        run.Do("click 20 590");
        Assert.True(model.IsPlaying("Attack"));
        // Two clicks on the lower button step back to Walk.
        run.Do("click 20 570", "click 20 570");
        Assert.Contains("label (x:10, y:80, width:220, height:20) Walk", run.Screen);
        // A non-numeric index is reported on screen and does not change the clip.
        run.Do("type x", "click 20 610");
        Assert.Contains("anim index not valid", run.Screen);
    }

    [Fact]
    public void JointPickerLogsTheNearestJoint()
    {
        using HostRun run = new HostRun(scene: "JointsPreviewScene");
        run.Do("wait 0.2");
        Assert.Contains("You selectedRightHand", run.Do("click 710 430"));
        Assert.Contains("You selectedLeftFoot", run.Do("click 450 250"));
        // A click in the corner, far from any joint, selects nothing.
        Assert.DoesNotContain("You selected", run.Do("click 5 5"));
    }

    [Fact]
    public void FrameRateOverlayShowsFpsMeanAndElapsed()
    {
        using HostRun run = new HostRun(scene: "FPSScene");
        run.Do("wait 2");
        // The label expects 30 fps, then a mean, then an elapsed time of 2.0x seconds after the
        // two-second wait.
        Assert.Matches(@"gui label \(x:20, y:10, width:200, height:600\) 30 \| [\d.]+ \| 2\.0\d", run.Screen);
    }
}
