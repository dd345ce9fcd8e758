/*
 * Checks the game scene's menus around play: the story pages leading into a level, the options
 * menu's pause, resume, restart and return to menu, the store, and the map. State is read from the
 * GameController, Time.timeScale and Application.loadedLevel, and what is shown comes from
 * run.Screen.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class GameSceneTests
{
    /// <summary>
    /// Unity's FindObjectsOfType returns only active objects, so this counts active objects of the
    /// type.
    /// </summary>
    static int Count<T>() where T : Object { return Object.FindObjectsOfType(typeof(T)).Length; }

    [Fact]
    public void StoryPagesThenCloseStartsTheSavedLevel()
    {
        using HostRun run = new HostRun();
        // Five seconds bring up the main menu; 2.5 seconds after Play, the game scene, index 3, is
        // loaded.
        run.Do("wait 5", "press PlayButton", "wait 2.5");
        Assert.Equal(3, Application.loadedLevel);
        Assert.Contains("text StoryText1Level1", run.Screen);
        // Do returns only the output of its own commands, so the disabled message comes from this
        // press alone.
        Assert.Contains("StoryPrevButton is disabled", run.Do("press StoryPrevButton"));
        run.Do("press StoryNextButton");
        Assert.Contains("text StoryText2Level1", run.Screen);
        run.Do("press StoryPrevButton");
        Assert.Contains("text StoryText1Level1", run.Screen);
        run.Do("press StoryCloseButton", "wait 1.5");
        string screen = run.Screen;
        Assert.DoesNotContain("StoryText", screen);
        // A new level 1 opens at goal 0, full life, with 7 dinosaurs, 3 herbs, 3 rock piles and no
        // bridge.
        Assert.Contains("text GoalText: GOAL-0/100%", screen);
        Assert.Contains("bar LifeBar = 1", screen);
        Assert.Contains("button AttackButton", screen);
        Assert.Contains("music GameMusic", screen);
        Assert.Equal(7, Count<DinosaurController>());
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Herb").Length);
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Rocks").Length);
        Assert.False(GameObject.Find("Bridge"));
    }

    [Fact]
    public void OptionsPauseResumeRestartAndMenu()
    {
        using HostRun run = StartLevel(1);
        run.Do("press OptionsButton", "wait 0.5");
        // Options pauses play with timeScale 0, and Resume sets it back to 1.
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("button ResumeButton", run.Screen);
        run.Do("press ResumeButton", "wait 1");
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain("ResumeButton", run.Screen);
        Assert.Contains("button OptionsButton", run.Screen);

        GameController game = (GameController)Object.FindObjectOfType(typeof(GameController));
        // Health is lowered by hand so the restart shows itself by bringing it back to 100, with
        // timeScale 1 and all 7 dinosaurs.
        game.GameState.Health = 40;
        run.Do("press OptionsButton", "wait 0.5", "press RestartButton", "wait 1");
        Assert.Equal(100f, game.GameState.Health);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(7, Count<DinosaurController>());

        run.Do("press OptionsButton", "wait 0.5", "press MenuButton", "wait 3");
        // Menu loads scene 2, the main menu.
        Assert.Equal(2, Application.loadedLevel);
        Assert.Contains("button PlayButton", run.Screen);
    }

    [Fact]
    public void StoreBuysWhatIsSoldAndCanBeAffordedThenCloses()
    {
        using HostRun run = StartLevel(1);
        GameController game = (GameController)Object.FindObjectOfType(typeof(GameController));
        // Starting from 450 bones, four rock purchases leave 50, so each costs 100, and 40 rocks
        // end up in the inventory.
        game.GameState.DinoBonesTotal = 450;
        run.Do("press OptionsButton", "wait 0.5", "press StoreButton");
        string screen = run.Screen;
        Assert.Contains("text DinoBonesText: 450", screen);
        // The line must end right after the name, so no disabled mark follows it; removing \r lets
        // this match either line ending.
        Assert.Contains("button BuyRockButton\n", screen.Replace("\r", ""));
        Assert.Contains("button BuySpearButton (disabled)", screen);
        // The bow is not offered: its button is absent, and pressing it reports that it is hidden.
        Assert.DoesNotContain("BuyBowButton", screen);
        Assert.Contains("BuySpearButton is disabled", run.Do("press BuySpearButton"));
        Assert.Contains("BuyBowButton is hidden", run.Do("press BuyBowButton"));
        run.Do("press BuyRockButton", "press BuyRockButton", "press BuyRockButton", "press BuyRockButton");
        Assert.Equal(50, game.GameState.DinoBonesTotal);
        Assert.Equal(40, game.GameState.Inventory[(int)InventoryItemType.Rock].Count);
        Assert.Contains("text DinoBonesText: 50", run.Screen);
        // At 50 bones a rock can no longer be bought.
        Assert.Contains("BuyRockButton is disabled", run.Do("press BuyRockButton"));
        run.Do("press StoreCloseButton");
        Assert.DoesNotContain("DinoBonesText", run.Screen);
        // Closing the store returns to the options menu.
        Assert.Contains("button ResumeButton", run.Screen);
    }

    [Fact]
    public void MapOpensAndClosesBackToTheHud()
    {
        using HostRun run = StartLevel(1);
        run.Do("press MapButton", "wait 0.5");
        Assert.Contains("sprite MapImage", run.Screen);
        Assert.DoesNotContain("button OptionsButton", run.Screen);
        run.Do("press MapCloseButton", "wait 1");
        Assert.DoesNotContain("MapImage", run.Screen);
        Assert.Contains("button OptionsButton", run.Screen);
        Assert.Contains("button AttackButton", run.Screen);
    }
}
