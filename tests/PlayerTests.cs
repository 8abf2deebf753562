/*
 * Tests the fly itself. It covers flight, turbo, landing, walking, meals with their humans and
 * payouts, hits from humans and animals, hunger, the warning blinks on the bars and value limits,
 * food respawn, and the trigger and food-finding queries. Tests put the fly in place with Place or
 * LandAt and use Serve to choose what each food slot holds. They then run a set number of frames
 * so that each timer falls just short of its limit or just past it.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class PlayerTests : SceneTest
{
    [Fact]
    public void FlightMovesForwardClimbsTurnsAndDrainsEnergy()
    {
        Load("game");
        Click("Fly");
        Assert.Equal(PlayerType.Bird, pc.playerType);
        Assert.True(Find<AudioSource>("soundBuzz").isPlaying && Shows("TurboPanel"));
        Vector3 start = FlyAt;
        Frames(50);
        // Energy shrinks by a factor of 0.999 per step, giving 40·0.999^51 ≈ 38.01 here. The run
        // speed is a hundredth of that, about 0.380.
        Assert.Equal(40 * Math.Pow(0.999, 51), pc.energyCurrent, 3);
        Assert.Equal(pc.energyCurrent / 100, pc.runSpeed, 5);
        Assert.True(FlyAt.z > start.z + 0.7f);

        CrossPlatformInputManager.SetAxis("Vertical", 1f);
        Frames(10);
        Assert.True(FlyAt.y > start.y);
        CrossPlatformInputManager.SetAxis("Horizontal", 1f);
        Frames(10);
        // A horizontal axis of 1 turns the fly's heading toward +x.
        Assert.True(pc.player.transform.forward.x > 0.3f);
    }

    [Fact]
    public void TurboBoostsThenRefillsInTenSecondsIgnoringPressesUntilFull()
    {
        Load("game");
        Click("Turbo");
        float z = FlyAt.z;
        Frames(50);
        // Turbo covers more than 1.9 in z in 50 frames, against more than 0.7 in the ordinary
        // flight test.
        Assert.True(FlyAt.z - z > 1.9f);
        Click("Turbo");
        // The refill has already started, and pressing again before it is full does not spend it
        // or reset it.
        Assert.True(pc.btnTurbo.fillAmount > 0.09f);
        Frames(460);
        // About 510 frames after the first press the fill is complete and the button is back at
        // full alpha.
        Assert.Equal((1f, 1f), (pc.btnTurbo.fillAmount, pc.btnTurbo.color.a));
    }

    [Fact]
    public void LandingNeedsGroundJustBelowThenWalksRestsAndTakesOffWithNothingBelow()
    {
        Load("game");
        Click("Fly");
        Assert.False(Shows("Land"));
        // The Land button is hidden while the fly is high up, and LandAt only finds it after
        // placing the fly 0.15 above the ground.
        LandAt(0, -5);
        Assert.Equal(PlayerType.Ground, pc.playerType);
        Assert.False(Find<AudioSource>("soundBuzz").isPlaying || Shows("TurboPanel"));
        pc.energyCurrent = 10;
        Frames(10);
        // On the ground energy rises by 0.3 per frame: ten frames take 10 to 13.
        Assert.Equal(13f, pc.energyCurrent, 3);
        pc.energyCurrent = 39.9f;
        Frames(1);
        // The refill is capped at the max, so 39.9 + 0.3 gives exactly 40.
        Assert.Equal(40f, pc.energyCurrent);
        Assert.False(Shows("Land"));

        CrossPlatformInputManager.SetAxis("Vertical", 1f);
        float z = FlyAt.z;
        Frames(10);
        Assert.True(FlyAt.z > z);
        Place(0, 1, -5);
        Frames(1);
        // One frame with no ground just below is enough to put the fly back in the air.
        Assert.Equal(PlayerType.Bird, pc.playerType);
    }

    [Fact]
    public void EatingABurgerTakesFourSecondsThenPaysOut()
    {
        Load("game");
        GameObject burger = Serve(0, 1).gameObject;
        (pc.foodCurrent, pc.healthCurrent, pc.healthMax) = (5, 50, 300);
        LandAt(0, 6.6f);
        Frames(190);
        // After 190 frames the burger is still there and the Eating panel is up. By 210 frames it
        // is gone, which brackets the four seconds.
        Assert.True(burger.activeSelf && Shows("Eating"));
        Frames(20);
        Assert.False(burger.activeSelf);
        Assert.True(Find<ParticleSystem>("smoke").isPlaying && Find<AudioSource>("soundCoin").isPlaying);
        // A burger pays 20 food, 100 health and 100 gold.
        Assert.Equal((25, 150, 100), (pc.foodCurrent, pc.healthCurrent, gm.playerGold));
    }

    [Fact]
    public void AnEggTakesSixSecondsAndMoreDisgustEatsFaster()
    {
        Load("game");
        GameObject egg = Serve(0, 2).gameObject;
        // Marking the slot as on screen keeps it from refilling, as the respawn test shows. An
        // inactive egg afterwards therefore means it was eaten.
        egg.transform.parent.gameObject.SendMessage("OnBecameVisible");
        pc.disgustCurrent = 2;
        pc.foodCurrent = 0;
        LandAt(0, 6.6f);
        Frames(140);
        Assert.True(egg.activeSelf);
        Frames(20);
        // With disgust at 2 the egg is gone between 140 and 160 frames, which fits half of the six
        // seconds. It pays 30 food and 150 gold.
        Assert.False(egg.activeSelf);
        Assert.Equal((30, 150), (pc.foodCurrent, gm.playerGold));
    }

    [Fact]
    public void AMealLeftKeepsItsProgressAndCalmsTheHuman()
    {
        Load("game");
        GameObject burger = Serve(0, 1).gameObject;
        LandAt(0, 6.6f);
        Frames(100);
        Assert.True(pc.humans[0].isTriggered);
        Place(0, 0.15f, -5);
        Frames(5);
        // Flying off the meal calms the human and closes the Eating panel within five frames.
        Assert.False(pc.humans[0].isTriggered || Shows("Eating"));

        Place(0, 0.15f, 6.6f);
        Frames(110);
        // The 110 frames on return aren't enough for a fresh four-second meal, so finishing it
        // shows that the earlier 100 frames of progress were kept.
        Assert.False(burger.activeSelf);
    }

    [Fact]
    public void TheNearerHumanRunsToTheMealAndSwatsTheFly()
    {
        Load("game");
        Serve(1, 1);
        LandAt(-10, 8.6f);
        Frames(2);
        Assert.True(pc.humans[1].isTriggered);
        // Only the human nearer to the meal starts running toward it.
        Assert.False(pc.humans[0].isTriggered);
        Frames(120);
        Assert.Equal((55, 2.15f), (pc.healthCurrent, (float)Math.Round(FlyAt.y, 2)));
        Assert.True(Find<AudioSource>("soundPunch").isPlaying && Find<Image>("FadeRed").color.a > 0.5f);
        Assert.True(pc.enemyHitTimer > 9f);
        Assert.False(pc.humans[1].isTriggered);
        // The swat takes 45 health, sets the fly at height 2.15 and flashes red. It starts a hit
        // timer of over nine seconds and calms that human, and the fly ends up flying.
        Assert.Equal(PlayerType.Bird, pc.playerType);
    }

    [Fact]
    public void AnAnimalKnocksTheFlyAwayAndUpToAtMostFive()
    {
        Load("game");
        Place(3.5f, 1, 3);
        Frames(1);
        Assert.Equal(55, pc.healthCurrent);
        // Touching the cow costs 45 health at once, pushes the fly back in x and starts a hit
        // timer near ten seconds.
        Assert.True(FlyAt.x < 3.1f && pc.enemyHitTimer > 9.9f);
        Assert.True(Find<AudioSource>("soundPunch").isPlaying && Find<Image>("FadeRed").color.a > 0.9f);
        Frames(50);
        // The red flash fades fully within 50 frames.
        Assert.Equal(0f, Find<Image>("FadeRed").color.a);

        GameObject.Find("Cow").transform.position = new Vector3(4, 3.8f, 3);
        Place(4, 4.5f, 3);
        Frames(1);
        // From a cow raised to 3.8, the knock-up is limited to a height of 5, and a second hit
        // takes health from 55 to 10.
        Assert.Equal((10, 5f), (pc.healthCurrent, (float)Math.Round(FlyAt.y, 3)));
    }

    [Fact]
    public void HungerEatsFoodThenHealthWithAWarningAndAFlash()
    {
        Load("game");
        LandAt(0, -5);
        pc.foodCurrent = 2;
        Frames(255);
        // Food falls one unit in about 255 frames, and health stays untouched while food is left.
        Assert.Equal((1, 100), (pc.foodCurrent, pc.healthCurrent));
        Frames(250);
        // Once food is gone, health loses 5, the food bar's blink counter is set to 3 and the
        // screen flashes red.
        Assert.Equal((0, 95, 3), (pc.foodCurrent, pc.healthCurrent, pc.inFd.sas));
        Assert.True(Find<Image>("FadeRed").color.a > 0.5f);
    }

    [Fact]
    public void LowHealthAndEnergyBlinkTheirBarsAndValuesStayWithinMax()
    {
        Load("game");
        LandAt(0, -5);
        pc.healthCurrent = 25;
        Frames(6);
        // At 25 of 100 health the bar fill is 0.25 and the blink dims it to alpha 0.3 with the
        // counter at 3.
        Assert.Equal((3, 0.3f, 0.25f), (pc.inHp.sas, pc.barHealth.color.a, pc.barHealth.fillAmount));
        Frames(75);
        // 75 frames later the blinking has finished and the bar is back at full alpha.
        Assert.Equal((0, 1f), (pc.inHp.sas, pc.barHealth.color.a));

        pc.energyCurrent = 15;
        Frames(1);
        Assert.Equal(3, pc.ibEn.sas);
        (pc.healthCurrent, pc.foodCurrent) = (500, 500);
        Frames(1);
        // Values above their max are clamped within one frame, to 100 health and 30 food.
        Assert.Equal((100, 30), (pc.healthCurrent, pc.foodCurrent));
    }

    [Fact]
    public void FoodFillsTheSlotsAtStartAndRespawnsOnlyOffScreen()
    {
        Load("game");
        Transform[] slots = pc.allFoods.Cast<Transform>().ToArray();
        Assert.All(slots, s => Assert.False(s.GetChild(1).gameObject.activeSelf && s.GetChild(2).gameObject.activeSelf));
        // At the start no slot holds both a burger and an egg, and at least one slot holds one of
        // them.
        Assert.Contains(slots, s => s.GetChild(1).gameObject.activeSelf || s.GetChild(2).gameObject.activeSelf);

        GameObject burger = Serve(0, 1).gameObject;
        Serve(1, 0);
        Serve(2, 0);
        slots[1].gameObject.SendMessage("OnBecameVisible");
        slots[2].gameObject.SendMessage("OnBecameVisible");
        LandAt(0, 6.6f);
        Frames(260);
        Assert.True(slots[0].GetChild(1).gameObject.activeSelf || slots[0].GetChild(2).gameObject.activeSelf);
        // Slot 0 was never marked visible, so it refilled after the burger was eaten. Slots 1 and
        // 2 stay empty because they are on screen.
        Assert.All(slots.Skip(1), s => Assert.False(s.GetChild(1).gameObject.activeSelf || s.GetChild(2).gameObject.activeSelf));

        slots[1].gameObject.SendMessage("OnBecameInvisible");
        slots[2].gameObject.SendMessage("OnBecameInvisible");
        GameObject egg = Serve(1, 2).gameObject;
        Serve(2, 2);
        Frames(300);
        Assert.True(slots[0].GetChild(1).gameObject.activeSelf || slots[0].GetChild(2).gameObject.activeSelf);
        // A slot that already holds food is not refilled over it: the egg remains and no burger is
        // added next to it.
        Assert.True(egg.activeSelf && !slots[1].GetChild(1).gameObject.activeSelf);
    }

    [Fact]
    public void TheForwardTriggerRemembersFoodThenForgetsItFarAway()
    {
        Load("game");
        GameObject burger = Serve(0, 1).gameObject;
        PlayerTriggerCollider ptc = Find<PlayerTriggerCollider>("trforward");
        Place(0, 0.2f, 5.6f);
        Frames(2);
        Assert.Equal((burger, "food"), (ptc.colobj, ptc.coltag));
        // Two frames after approaching, the forward trigger holds the burger with tag food, and
        // freezet reads 1.18.
        Assert.Equal(1.18f, ptc.freezet, 3);

        gm.ChangeState("Pause");
        Place(0, 0.2f, 20);
        Frames(1);
        // The trigger forgets the food even while the game is paused, once the fly is far away.
        Assert.Equal((null, "null"), (ptc.colobj, ptc.coltag));
    }

    [Fact]
    public void AlliesAreIgnoredAndLeavingAnAnimalForgetsIt()
    {
        Load("game");
        PlayerTriggerCollider ptc = Find<PlayerTriggerCollider>("trforward");
        GameObject cow = GameObject.Find("Cow");
        cow.tag = "ally";
        Place(4, 1, 2.1f);
        Frames(2);
        // An object tagged ally is never recorded.
        Assert.Null(ptc.colobj);
        cow.tag = "Animal";
        Frames(1);
        // With the cow retagged as Animal, the trigger records it on the next frame without the
        // fly moving.
        Assert.Equal((cow, "Animal"), (ptc.colobj, ptc.coltag));
        Place(0, 1, -5);
        Frames(1);
        Assert.Null(ptc.colobj);
    }

    [Fact]
    public void UnderFoodIsTheFoodJustBelowAndTheNearestFoodIsTheAuraEntered()
    {
        Load("game");
        GameObject burger = Serve(0, 1).gameObject;
        Place(0, 0.35f, 6);
        Frames(1);
        Assert.Same(burger, pc.playerFly.UnderFood());
        // The nearest food is the slot's own object, not the burger inside it.
        Assert.Same(pc.allFoods.GetChild(0).gameObject, pc.playerFly.getNearestFood());
        Place(0, 0.15f, 7);
        // UnderFood gives null at once without a frame, so it works from the fly's current
        // position. The nearest food only clears after a frame spent outside the aura.
        Assert.Null(pc.playerFly.UnderFood());
        Place(0, 1, -3);
        Frames(1);
        Assert.Null(pc.playerFly.getNearestFood());
    }
}
