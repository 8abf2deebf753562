/*
 * Checks the ad flow in the game scene. It covers when the interstitial timer fires, how a recent
 * hit holds it back, the two rewarded ads that pay gold or restore a lost level, and a rewarded ad
 * that never fills.
 */
using Heyzap;
using UnityEngine;
using Xunit;

public class AdTests : SceneTest
{
    [Fact]
    public void AnInterstitialShowsASecondInThenEveryTwoMinutesAndAPauseStaysAPause()
    {
        Load("game");
        gm.ChangeState("Pause");
        // Load already ran one frame, so no ad has shown after 49 frames and one has after 53. The
        // later totals of 5953 and 6153 frames bracket two minutes in the same way, which fits
        // fifty frames to a second. The timer keeps running while the pause holds timeScale at 0.
        Frames(48);
        Assert.Equal(0, HZInterstitialAd.shown);
        Frames(4);
        Assert.Equal((1, 0f, 1f), (HZInterstitialAd.shown, Time.timeScale, AudioListener.volume));
        Frames(5900);
        Assert.Equal(1, HZInterstitialAd.shown);
        Frames(200);
        Assert.Equal(2, HZInterstitialAd.shown);
    }

    [Fact]
    public void NoInterstitialWhileTheFlyWasHitInTheLastTenSeconds()
    {
        Load("game");
        Place(3.5f, 1, 3);
        Frames(450);
        // Health 55 shows that the placement hit the animal. No ad has shown 452 frames after the
        // hit and one has 512 frames after it, with the game still running at timeScale 1.
        Assert.Equal((0, 55), (HZInterstitialAd.shown, pc.healthCurrent));
        Frames(60);
        Assert.Equal((1, 1f), (HZInterstitialAd.shown, Time.timeScale));
    }

    [Fact]
    public void TheGoldAdPaysFiveHundredAndEndsItsLoading()
    {
        Load("game");
        Click("Pause");
        Click("Gold");
        GameObject loading = gm.bntGold.GetComponent<GBNHZbtnReward>().loading;
        Assert.True(loading.activeSelf);
        Frames(80);
        Assert.Equal((500, false, false, 0f), (gm.playerGold, loading.activeSelf, Shows("RewardAd"), Time.timeScale));
    }

    [Fact]
    public void TheContinueAdRestartsTheLostLevelAtHalfHealth()
    {
        Load("game");
        pc.healthCurrent = 0;
        Frames(1);
        Click("Continue");
        Frames(80);
        Assert.Equal((GameManager.GameState.Play, 50, 100), (gm.gameState, pc.healthCurrent, pc.healthMax));
    }

    [Fact]
    public void ARewardedAdThatNeverComesGivesUpAfterThreeAndAHalfSeconds()
    {
        Load("game");
        HZIncentivizedAd.fills = false;
        Click("Pause");
        Click("Gold");
        // About 3.4 seconds have passed here, so the panel is still waiting. By 180 frames it has
        // closed without paying any gold.
        Frames(170);
        Assert.True(Shows("RewardAd"));
        Frames(10);
        Assert.Equal((0, false, false), (gm.playerGold, gm.bntGold.GetComponent<GBNHZbtnReward>().loading.activeSelf, Shows("RewardAd")));
    }
}
