using Xunit;

public class PersistenceTests
{
    [Fact]
    public void NothingSavedReadsDefaultsAndAFreshGame()
    {
        using HostRun run = new HostRun();
        SettingsData settings = PersistenceManager.GetSettings();
        Assert.Equal(1f, settings.MusicVolume);
        Assert.Equal(1f, settings.SFXVolume);
        Assert.Equal(0.5f, settings.Sensitivity);
        GameState game = PersistenceManager.LoadGameState();
        Assert.Equal(0, game.LevelCompleted);
        Assert.Equal(100000, game.DinoBonesTotal);
        Assert.Equal(9, game.Inventory.Length);
        Assert.Equal(1, game.Inventory[0].Count);
        Assert.Equal(InventoryItemType.RageBroadHeadTipArrow, game.Inventory[8].ItemType);
        Assert.Equal(0, game.CumulativeLevelStats.NumberOfKills);
        Assert.Equal(100f, game.Health);
    }

    [Fact]
    public void SavedSettingsAndGameRoundTrip()
    {
        using HostRun run = new HostRun();
        SettingsData settings = new SettingsData();
        settings.MusicVolume = 0.25f;
        settings.SFXVolume = 0.75f;
        settings.Sensitivity = 0.1f;
        PersistenceManager.SaveSettings(settings);
        GameState game = PersistenceManager.LoadGameState();
        game.LevelCompleted = 4;
        game.DinoBonesTotal = 1234;
        game.Inventory[0].Count = 7;
        game.Inventory[6].Count = 12;
        game.CumulativeLevelStats.TimeTaken = 95.5;
        game.CumulativeLevelStats.Rating = 0.8f;
        PersistenceManager.SaveGameState(game);

        SettingsData readSettings = PersistenceManager.GetSettings();
        Assert.Equal(0.25f, readSettings.MusicVolume);
        Assert.Equal(0.75f, readSettings.SFXVolume);
        Assert.Equal(0.1f, readSettings.Sensitivity);
        GameState read = PersistenceManager.LoadGameState();
        Assert.Equal(4, read.LevelCompleted);
        Assert.Equal(1234, read.DinoBonesTotal);
        Assert.Equal(1, read.Inventory[0].Count);
        Assert.Equal(12, read.Inventory[6].Count);
        Assert.Equal(95.5, read.CumulativeLevelStats.TimeTaken);
        Assert.Equal(0.8f, read.CumulativeLevelStats.Rating);
    }
}
