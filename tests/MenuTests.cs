/*
 * Exercises the menu scene. Level buttons and Survival write the level and game mode to
 * PlayerPrefs and load the game one frame later. Opening the menu reads the saved progress back
 * and can raise the highest open level. The Rate and More buttons, and the flying menu animation,
 * are checked too.
 */
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
    [Fact]
    public void LevelSelectSavesTheLevelAndLoadsTheGameButNotALockedLevel()
    {
        Load("menu");
        Click("Level2");
        Frames(1);
        Assert.Equal("menu", Application.loadedLevelName);
        Assert.False(PlayerPrefs.HasKey("LevelCurrent"));
        // A locked level does nothing at all: no scene change, no saved level and no loading
        // panel.
        Assert.False(Shows("Loading"));

        Click("Level1");
        Assert.True(Shows("Loading"));
        Assert.Equal(1, PlayerPrefs.GetInt("LevelCurrent"));
        // The default of -1 would show up if GAMEMODE were never written, so reading 0 proves
        // level select stored mode 0.
        Assert.Equal(0, PlayerPrefs.GetInt("GAMEMODE", -1));
        Frames(1);
        // The loading panel shows at once, but the game scene is only current after one more
        // frame.
        Assert.Equal("game", Application.loadedLevelName);
    }

    [Fact]
    public void SurvivalKeepsTheLevelAndLoadsTheGame()
    {
        PlayerPrefs.SetInt("LevelCurrent", 3);
        Load("menu");
        Click("Survival");
        Assert.Equal(1, PlayerPrefs.GetInt("GAMEMODE"));
        // Survival sets mode 1 and leaves the saved current level as it was.
        Assert.Equal(3, PlayerPrefs.GetInt("LevelCurrent"));
        Frames(1);
        Assert.Equal("game", Application.loadedLevelName);
    }

    [Fact]
    public void MenuStartRestoresTheSaveAndOnlyRaisesMaxOpenLevel()
    {
        PlayerPrefs.SetInt("LevelCurrent", 4);
        PlayerPrefs.SetInt("LevelEnded", 2);
        PlayerPrefs.SetInt("GAMEMODE", 1);
        PlayerPrefs.SetInt("MaxOpenLevel", 3);
        Load("menu");
        MenuManager menu = Find<MenuManager>("MenuManager");
        Assert.Equal((4, 2, 1), (menu.playerInfo.LevelCurrent, menu.playerInfo.LevelEnded, menu.playerInfo.GAMEMODE));
        // Opening the menu raises MaxOpenLevel from 3 to the current level of 4.
        Assert.Equal(4, PlayerPrefs.GetInt("MaxOpenLevel"));

        PlayerPrefs.SetInt("LevelCurrent", 2);
        Load("menu");
        // A lower current level of 2 does not bring MaxOpenLevel back down.
        Assert.Equal(4, PlayerPrefs.GetInt("MaxOpenLevel"));
    }

    [Fact]
    public void RateAndMoreOpenTheGamePage()
    {
        Load("menu");
        Click("Rate");
        Assert.Equal(Scenes.URL, Application.openedURL);

        // Clearing the value means the second check can only pass if More set it.
        Application.openedURL = null;
        Load("game");
        Click("Pause");
        Click("More");
        Assert.Equal(Scenes.URL, Application.openedURL);
    }

    [Fact]
    public void MenuFlyFlies()
    {
        Load("menu");
        Animator anim = Find<Animator>("MenuFly");
        Assert.True(anim.GetBool("MenuScene"));
        Assert.True(anim.GetBool("CommandFly"));
    }
}
