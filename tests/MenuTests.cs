/*
 * Drives the main menu from a fresh start: splash and loading screens, settings with saving and
 * reset, help pages, stats counting, and how Play leads into the game. Several tests write a game
 * state or settings through PersistenceManager before pressing buttons and read them back
 * afterwards, so changes are checked where they are stored. Each HostRun gets its own temporary
 * data folder, except where a test passes one folder to a second HostRun to see settings survive a
 * restart.
 */
using Xunit;

public class MenuTests
{
    [Fact]
    public void StartShowsSplashThenMenuWithMusic()
    {
        using HostRun run = new HostRun();
        // At 0.4 seconds the splash shows without the loading text, which appears by 0.6; by 1.6
        // the four menu buttons are up.
        run.Do("wait 0.4");
        Assert.Contains("sprite SplashImageIphone", run.Screen);
        Assert.DoesNotContain("sprite LoadingText", run.Screen);
        run.Do("wait 0.2");
        Assert.Contains("sprite LoadingText", run.Screen);
        run.Do("wait 1");
        // Each button name must be followed by a line end, so no disabled mark follows; removing
        // \r lets this match either line ending.
        foreach (string b in new[] { "PlayButton", "SettingsButton", "HelpButton", "StatsButton" }) Assert.Contains("button " + b + "\n", run.Screen.Replace("\r", ""));
        Assert.Contains("music MenuMusic volume 1", run.Screen);
    }

    [Fact]
    public void SettingsAreSavedOnCloseAndComeBackOnNextStart()
    {
        // data is kept outside the first using block so the second host can start on the same
        // folder after the first is disposed.
        string data;
        using (HostRun run = new HostRun())
        {
            data = run.Data;
            run.Do("wait 5", "press SettingsButton", "wait 1", "slide MusicVolumeSlider 0.3");
            Assert.Contains("music MenuMusic volume 0.3", run.Screen);
            // Closing settings saves them; the second run on the same folder then starts at volume
            // 0.3.
            run.Do("press SettingsCloseButton", "wait 3");
        }
        using (HostRun again = new HostRun(data: data))
        {
            again.Do("wait 5");
            Assert.Contains("music MenuMusic volume 0.3", again.Screen);
            again.Do("press SettingsButton", "wait 1");
            Assert.Contains("slider MusicVolumeSlider = 0.3", again.Screen);
        }
    }

    [Fact]
    public void ResetApprovedGivesFreshGameAndHalfVolumes()
    {
        using HostRun run = new HostRun();
        // Progress is saved before the menu reaches settings, so the reset must overwrite a game
        // already under way.
        GameState saved = PersistenceManager.LoadGameState();
        saved.LevelCompleted = 3;
        saved.CumulativeLevelStats.NumberOfKills = 12;
        saved.Inventory[1].Count = 4;
        PersistenceManager.SaveGameState(saved);
        PersistenceManager.SaveSettings(new SettingsData { MusicVolume = 0.3f, SFXVolume = 0.6f, Sensitivity = 0.8f });
        run.Do("wait 5", "press SettingsButton", "wait 1", "press ResetButton");
        Assert.Contains("button ResetApproveButton", run.Screen);
        // While the reset question is open, settings cannot be closed.
        Assert.Contains("SettingsCloseButton is disabled", run.Do("press SettingsCloseButton"));
        run.Do("press ResetApproveButton");
        GameState fresh = PersistenceManager.LoadGameState();
        // A reset game has no levels or kills, 0 in inventory slot 1, 1 in slot 0 and 100000
        // bones; music, effects and sensitivity all go to 0.5.
        Assert.Equal(0, fresh.LevelCompleted);
        Assert.Equal(0, fresh.CumulativeLevelStats.NumberOfKills);
        Assert.Equal(0, fresh.Inventory[1].Count);
        Assert.Equal(1, fresh.Inventory[0].Count);
        Assert.Equal(100000, fresh.DinoBonesTotal);
        Assert.Contains("slider SFXVolumeSlider = 0.5", run.Screen);
        Assert.DoesNotContain("ResetApproveButton", run.Screen);
        run.Do("press SettingsCloseButton", "wait 3");
        SettingsData settings = PersistenceManager.GetSettings();
        // Comparing one value tuple checks all three settings at once.
        Assert.Equal((0.5f, 0.5f, 0.5f), (settings.MusicVolume, settings.SFXVolume, settings.Sensitivity));
        Assert.Contains("music MenuMusic volume 0.5", run.Screen);
    }

    [Fact]
    public void ResetCancelledChangesNothing()
    {
        using HostRun run = new HostRun();
        GameState saved = PersistenceManager.LoadGameState();
        saved.LevelCompleted = 2;
        PersistenceManager.SaveGameState(saved);
        run.Do("wait 5", "press SettingsButton", "wait 1", "press ResetButton", "press ResetCancelButton");
        Assert.Equal(2, PersistenceManager.LoadGameState().LevelCompleted);
        Assert.Equal(1f, PersistenceManager.GetSettings().MusicVolume);
        Assert.DoesNotContain("ResetCancelButton", run.Screen);
        // After cancelling, the settings close button is shown again.
        Assert.Contains("button SettingsCloseButton at", run.Screen);
    }

    [Fact]
    public void HelpPagesThroughAndClosesBackToMenu()
    {
        using HostRun run = new HostRun();
        run.Do("wait 5", "press HelpButton", "wait 1");
        Assert.Contains("text HelpPage1Text", run.Screen);
        // Page 1 has no previous page and page 3 has no next page, so there are three help pages.
        Assert.Contains("HelpPrevButton is disabled", run.Do("press HelpPrevButton"));
        run.Do("press HelpNextButton", "press HelpNextButton");
        Assert.Contains("text HelpPage3Text", run.Screen);
        Assert.Contains("HelpNextButton (disabled)", run.Screen);
        run.Do("press HelpPrevButton");
        Assert.Contains("text HelpPage2Text", run.Screen);
        run.Do("press HelpCloseButton", "wait 3");
        Assert.DoesNotContain("HelpPage", run.Screen);
        Assert.Contains("button PlayButton\n", run.Screen.Replace("\r", ""));
    }

    [Fact]
    public void StatsCountUpToTheSavedValues()
    {
        using HostRun run = new HostRun();
        GameState saved = PersistenceManager.LoadGameState();
        saved.CumulativeLevelStats.NumberOfKills = 50;
        saved.CumulativeLevelStats.Points = 1200;
        saved.CumulativeLevelStats.Accuracy = 75;
        saved.LevelCompleted = 2;
        PersistenceManager.SaveGameState(saved);
        run.Do("wait 5", "press StatsButton", "wait 1");
        // KillsValue starts at 0, is between 0 and 50 at 3.6 seconds and reaches 50 by 9.6.
        Assert.Contains("text KillsValue: 0", run.Screen);
        run.Do("wait 2.6");
        string counting = run.Screen;
        Assert.DoesNotContain("text KillsValue: 0\n", counting.Replace("\r", ""));
        Assert.DoesNotContain("text KillsValue: 50", counting);
        run.Do("wait 6");
        Assert.Contains("text KillsValue: 50", run.Screen);
        Assert.Contains("text PointsValue: 1200", run.Screen);
        Assert.Contains("text AccuracyValue: 75%", run.Screen);
        // 2 levels completed out of 5 gives 0.4.
        Assert.Contains("bar LevelsProgressBar = 0.4", run.Screen);
        run.Do("press StatsCloseButton", "wait 3");
        Assert.DoesNotContain("KillsValue", run.Screen);
    }

    [Fact]
    public void PlayGoesThroughTransitionIntoGameScene()
    {
        using HostRun run = new HostRun();
        // Play first loads scene 1 for the transition, then scene 3, the game, 1.5 seconds later.
        run.Do("wait 5", "press PlayButton", "wait 1");
        Assert.Equal(1, UnityEngine.Application.loadedLevel);
        run.Do("wait 1.5");
        Assert.Equal(3, UnityEngine.Application.loadedLevel);
    }

    [Fact]
    public void PlayWithAllLevelsDoneShowsResetMessage()
    {
        using HostRun run = new HostRun();
        GameState saved = PersistenceManager.LoadGameState();
        // LevelCompleted 5 means every level is done, so Play shows a message and stays in scene
        // 2.
        saved.LevelCompleted = 5;
        PersistenceManager.SaveGameState(saved);
        run.Do("wait 5", "press PlayButton", "wait 1");
        Assert.Contains("text MessageText: Reset the game in settings to Play Again", run.Screen);
        Assert.Equal(2, UnityEngine.Application.loadedLevel);
        run.Do("press MessageBoxOkButton");
        Assert.DoesNotContain("MessageText", run.Screen);
    }
}
