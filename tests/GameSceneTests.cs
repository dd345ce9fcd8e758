using System.Linq;
using UnityEngine;
using Xunit;
using static CombatTests;

public class GameSceneTests
{
    static int Count<T>() where T : Object { return Object.FindObjectsOfType(typeof(T)).Length; }

    [Fact]
    public void StoryPagesThenCloseStartsTheSavedLevel()
    {
        using HostRun run = new HostRun();
        run.Do("wait 5", "press PlayButton", "wait 2.5");
        Assert.Equal(3, Application.loadedLevel);
        Assert.Contains("text StoryText1Level1", run.Screen);
        Assert.Contains("StoryPrevButton is disabled", run.Do("press StoryPrevButton"));
        run.Do("press StoryNextButton");
        Assert.Contains("text StoryText2Level1", run.Screen);
        run.Do("press StoryPrevButton");
        Assert.Contains("text StoryText1Level1", run.Screen);
        run.Do("press StoryCloseButton", "wait 1.5");
        string screen = run.Screen;
        Assert.DoesNotContain("StoryText", screen);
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
    public void SecondLevelSavedStartsSecondLevelStoryAndSpawns()
    {
        using HostRun run = new HostRun();
        GameState saved = PersistenceManager.LoadGameState();
        saved.LevelCompleted = 1;
        PersistenceManager.SaveGameState(saved);
        run.Do("wait 5", "press PlayButton", "wait 2.5");
        Assert.Contains("text StoryText1Level2", run.Screen);
        run.Do("press StoryCloseButton", "wait 1.5");
        Assert.Equal(11, Count<DinosaurController>());
    }

    [Fact]
    public void OptionsPauseResumeRestartAndMenu()
    {
        using HostRun run = StartLevel(1);
        run.Do("press OptionsButton", "wait 0.5");
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("button ResumeButton", run.Screen);
        run.Do("press ResumeButton", "wait 1");
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain("ResumeButton", run.Screen);
        Assert.Contains("button OptionsButton", run.Screen);

        GameController game = (GameController)Object.FindObjectOfType(typeof(GameController));
        game.GameState.Health = 40;
        run.Do("press OptionsButton", "wait 0.5", "press RestartButton", "wait 1");
        Assert.Equal(100f, game.GameState.Health);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(7, Count<DinosaurController>());

        run.Do("press OptionsButton", "wait 0.5", "press MenuButton", "wait 3");
        Assert.Equal(2, Application.loadedLevel);
        Assert.Contains("button PlayButton", run.Screen);
    }

    [Fact]
    public void StoreBuysWhatCanBeAffordedAndCloses()
    {
        using HostRun run = StartLevel(1);
        GameController game = (GameController)Object.FindObjectOfType(typeof(GameController));
        run.Do("press OptionsButton", "wait 0.5", "press StoreButton");
        Assert.Contains("text DinoBonesText: 100000", run.Screen);
        run.Do("press BuySpearButton");
        Assert.Equal(100000 - 500, game.GameState.DinoBonesTotal);
        Assert.Equal(10, game.GameState.Inventory[(int)InventoryItemType.Spear].Count);
        Assert.Contains("text DinoBonesText: 99500", run.Screen);
        run.Do("press StoreCloseButton");
        Assert.DoesNotContain("DinoBonesText", run.Screen);
        Assert.Contains("button ResumeButton", run.Screen);
    }

    [Fact]
    public void StoreLocksWhatCantBeAffordedOrIsNotSoldYet()
    {
        using HostRun run = StartLevel(1);
        GameController game = (GameController)Object.FindObjectOfType(typeof(GameController));
        game.GameState.DinoBonesTotal = 450;
        run.Do("press OptionsButton", "wait 0.5", "press StoreButton");
        string screen = run.Screen;
        Assert.Contains("button BuyRockButton\n", screen.Replace("\r", ""));
        Assert.Contains("button BuySpearButton (disabled)", screen);
        Assert.DoesNotContain("BuyBowButton", screen);
        Assert.Contains("BuySpearButton is disabled", run.Do("press BuySpearButton"));
        Assert.Contains("BuyBowButton is hidden", run.Do("press BuyBowButton"));
        run.Do("press BuyRockButton", "press BuyRockButton", "press BuyRockButton", "press BuyRockButton");
        Assert.Equal(50, game.GameState.DinoBonesTotal);
        Assert.Equal(40, game.GameState.Inventory[(int)InventoryItemType.Rock].Count);
        Assert.Contains("BuyRockButton is disabled", run.Do("press BuyRockButton"));

        StoreController store = (StoreController)Object.FindObjectOfType(typeof(StoreController));
        game.GameState.LevelCompleted = 2;
        game.GameState.DinoBonesTotal = 5000;
        Assert.True(store.BuyItem(InventoryItemType.Bow));
        Assert.Equal(2000, game.GameState.DinoBonesTotal);
        Assert.False(store.BuyItem(InventoryItemType.RagePremiumFireTipArrow));
        Assert.False(store.BuyItem(InventoryItemType.Club));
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
