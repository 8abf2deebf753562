/*
 * Drives the game scene through its state machine, HUD, pause menu, win and lose screens, saves
 * and upgrade shop. Each test sets PlayerPrefs before Load to seed the save, then reads the
 * results from GameManager, PlayerController, the saved keys and which named objects still exist.
 * The Frames helper finds gm and pc again after every run, so tests can go on straight after a
 * restart or scene load without calling Load again.
 */
using Heyzap;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using State = GameManager.GameState;

public class GameTests : SceneTest
{
    [Fact]
    public void TheTutorialPausesTheGameUntilStartThenSlidesAwayWithItsParent()
    {
        PlayerPrefs.SetInt("gold", 300);
        Load("game", tutorSeen: false);
        Assert.Equal(300, gm.playerGold);
        Assert.Equal((State.Pause, 0f), (gm.gameState, Time.timeScale));
        Transform panel = GameObject.Find("TutorPanel").transform;
        // While the tutorial holds the game paused, the panel stays at local y 0 even after 300
        // frames. It only moves once Start puts the game back in Play.
        Frames(300);
        Assert.Equal(0f, panel.localPosition.y);

        Click("Start");
        Assert.Equal(1, PlayerPrefs.GetInt("tutor"));
        Assert.Equal((State.Play, 1f), (gm.gameState, Time.timeScale));
        Frames(200);
        Assert.True(panel.localPosition.y > 0f);
        Frames(60);
        Assert.False(Shows("Tutorial"));
    }

    [Fact]
    public void StatesSetTheTimeScaleAndAnUnknownStateOnlyWarns()
    {
        Load("game");
        // Each tuple gives the name passed to ChangeState, the state expected from it and the
        // timeScale that state sets. Only Play runs time at 1.
        foreach (var (name, state, scale) in new[] { ("Pause", State.Pause, 0f), ("Win", State.Win, 0f), ("Lose", State.Lose, 0f), ("Play", State.Play, 1f) })
        {
            gm.ChangeState(name);
            Assert.Equal((state, scale), (gm.gameState, Time.timeScale));
        }
        gm.ChangeState("Pause");
        // An unknown name leaves the state and timeScale just as the earlier Pause set them.
        gm.ChangeState("Jump");
        Assert.Equal((State.Pause, 0f), (gm.gameState, Time.timeScale));
    }

    [Fact]
    public void EveryThirdPauseShowsAnInterstitialAndStaysPaused()
    {
        Load("game");
        for (int i = 1; i <= 3; i++)
        {
            Click("Pause");
            // The interstitial only appears on the third pause. Every pause, including that one,
            // keeps timeScale 0 and the audio volume at 1.
            Assert.Equal((i == 3 ? 1 : 0, 0f, 1f), (HZInterstitialAd.shown, Time.timeScale, AudioListener.volume));
            Click("Resume");
        }
    }

    [Fact]
    public void TheHudShowsGoldAndTheJoystickCountsOnlyInPlay()
    {
        Load("game");
        gm.playerGold = 123;
        CrossPlatformInputManager.SetAxis("Horizontal", 0.5f);
        CrossPlatformInputManager.SetAxis("Vertical", -1f);
        Frames(1);
        Assert.Equal(("123", "123"), (gm.goldHUD.text, gm.goldShop.text));
        Assert.Equal((0.5f, -1f), (gm.JoyPos.x, gm.JoyPos.y));

        gm.ChangeState("Pause");
        // Frames still run while paused at timeScale 0, so this checks that the game really skips
        // the axis update outside Play, rather than just not running it.
        CrossPlatformInputManager.SetAxis("Vertical", 1f);
        Frames(1);
        Assert.Equal(-1f, gm.JoyPos.y);
    }

    [Fact]
    public void NoHealthLeftLosesTheGame()
    {
        Load("game");
        pc.healthCurrent = 0;
        Frames(1);
        Assert.True(Find<AudioSource>("soundDie").isPlaying);
        // A single frame at zero health plays the death sound, shows one interstitial and switches
        // to Lose. Only the free lose screen is left visible, and the win sound is muted.
        Assert.Equal((1, State.Lose, 0f), (HZInterstitialAd.shown, gm.gameState, Time.timeScale));
        Assert.True(Shows("LoseFree"));
        Assert.False(Shows("LosePaid") || Shows("GameScreen"));
        Assert.True(Find<AudioSource>("soundWin").mute);
    }

    [Fact]
    public void WinningShowsTheWinScreenAndSavesTheAdTimer()
    {
        Load("game");
        Frames(99);
        pc.WINWIN();
        Assert.True(Find<AudioSource>("soundWin").isPlaying);
        Assert.False(Shows("GameMenu") || Shows("GameScreen"));
        Assert.Equal((State.Win, 0f), (gm.gameState, Time.timeScale));
        Assert.True(Shows("WinScreen"));
        // The saved ad timer is the run time modulo 180, so it always stays in the range 0 to 180.
        Assert.Equal(Time.time % 180, PlayerPrefs.GetFloat("ADS_Timer"));
    }

    [Fact]
    public void RestartKeepsTheSavesWithHalfHealthOnceAndTheMenuKeepsThem()
    {
        Load("game");
        gm.playerGold = 400;
        Click("Pause");
        Click("Restart");
        Frames(2);
        // After Restart, health comes back at half of the unchanged max of 100 and the gold
        // carries over. Frames(2) lets the reload happen and lets the helper pick up the new
        // managers.
        Assert.Equal((50, 100, 400), (pc.healthCurrent, pc.healthMax, gm.playerGold));

        Load("game");
        // A plain Load starts at full health again, so the half health applies only to the restart
        // that comes straight after.
        Assert.Equal(100, pc.healthCurrent);
        Click("Pause");
        Click("Menu");
        Frames(1);
        // Going to the menu puts timeScale back to 1 from the pause and writes the gold to the
        // save.
        Assert.Equal(("menu", 1f, 400), (Application.loadedLevelName, Time.timeScale, PlayerPrefs.GetInt("gold")));
    }

    [Fact]
    public void AfterLosingRestartAndMenuWipeEverySave()
    {
        PlayerPrefs.SetInt("gold", 400);
        Load("game");
        pc.healthCurrent = 0;
        Frames(1);
        Click("RestartLose");
        Frames(2);
        // Restarting after a loss clears the gold and the tutorial flag, so the fresh game opens
        // paused behind the tutorial once more.
        Assert.Equal((0, State.Pause), (gm.playerGold, gm.gameState));
        Assert.True(Shows("Tutorial"));

        PlayerPrefs.SetInt("gold", 400);
        Click("Start");
        pc.healthCurrent = 0;
        Frames(1);
        Click("MenuLose");
        Frames(1);
        Assert.Equal("menu", Application.loadedLevelName);
        // Leaving for the menu after a loss removes the gold key completely rather than writing 0.
        Assert.False(PlayerPrefs.HasKey("gold"));
    }

    [Fact]
    public void UpgradesSpendGoldAndRaiseTheMaxAndEveryThirdShowsAnAd()
    {
        PlayerPrefs.SetInt("gold", 1000);
        Load("game");
        Assert.Equal((100, 40f, 30, 1f), (pc.healthMax, pc.energyMax, pc.foodMax, pc.disgustMax));
        float energy = pc.energyCurrent;
        Click("Pause");
        Click("HP+");
        Click("Energy+");
        Assert.Equal(0, HZInterstitialAd.shown);
        Click("Food+");
        Assert.Equal(1, HZInterstitialAd.shown);
        Click("Disgust+");
        // Four upgrades cost 950 of the 1000 gold. Each raises its max: health 100 to 125, energy
        // 40 to 50 and food 30 to 40. The current values of those three rise by the same amount,
        // and the disgust max goes from 1 to 1.2. Only the third purchase, Food+, shows an ad.
        Assert.Equal((50, 125, 125, 50f, energy + 10, 40, 40), (gm.playerGold, pc.healthMax, pc.healthCurrent, pc.energyMax, pc.energyCurrent, pc.foodMax, pc.foodCurrent));
        Assert.Equal(1.2f, pc.disgustMax, 4);

        Click("HP+");
        // With only 50 gold left, a second health upgrade changes neither the gold nor the max.
        Assert.Equal((50, 125), (gm.playerGold, pc.healthMax));
    }

    [Fact]
    public void TheTenthLevelIsFullAndNoLongerSold()
    {
        PlayerPrefs.SetInt("gold", 1000);
        PlayerPrefs.SetInt("healthLvl", 9);
        Load("game");
        UpgradeManager um = gm.GetComponent<UpgradeManager>();
        Assert.Equal(225, pc.healthMax);
        Click("Pause");
        Click("HP+");
        Assert.Equal(("FULL", 0.3f), (um.healthCountText.text, um.btnHP.color.a));
        Click("HP+");
        // From level 9 one purchase costs 250 and lifts the max from 225 to 250. The label then
        // reads FULL and the button dims to alpha 0.3, and a further click changes nothing.
        Assert.Equal((750, 250), (gm.playerGold, pc.healthMax));
    }

    [Fact]
    public void TheHealthIndicatorScalesToProcAndFacesTheCamera()
    {
        Load("game");
        HealthIndicator indicator = Find<HealthIndicator>("HealthIndicator");
        indicator.proc = 0.3f;
        Frames(1);
        Assert.Equal((0.3f, 0.7f), (indicator.ind.localScale.x, indicator.indb.localScale.x));
        indicator.proc = -1f;
        Frames(1);
        // Proc is clamped, so -1 gives a bar of 0, and the back bar always fills the rest up to 1.
        Assert.Equal((0f, 1f), (indicator.ind.localScale.x, indicator.indb.localScale.x));
        Vector3 toCamera = GameObject.Find("Camera").transform.position - indicator.transform.position;
        // The indicator's forward vector is compared with the unit vector toward the camera,
        // within 0.001.
        Assert.True(Vector3.Distance(indicator.transform.forward, toCamera / Vector3.Distance(toCamera, Vector3.zero)) < 0.001f);
    }

    [Fact]
    public void InstancesAreTheSceneOwnAlsoAfterAReload()
    {
        for (int load = 0; load < 2; load++)
        {
            Load("game");
            // The static Instance references must point at the objects of the scene loaded most
            // recently, not at ones left over from the first load.
            Assert.Same(gm, GameManager.Instance);
            Assert.Same(pc, PlayerController.Instance);
        }
    }
}
