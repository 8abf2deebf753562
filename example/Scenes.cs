// The two scenes the scripts load by name, built in code as the editor's scene files would hold
// them: objects, the fields set on them and the buttons' onClick targets. No game work is done here.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public const string URL = "https://example.com/fly";

    public static void Register()
    {
        Engine.Register("menu", Menu);
        Engine.Register("game", Game);
    }

    /// <summary>Invokes the onClick of the active button of that name; false when there is none.</summary>
    public static bool Click(string name)
    {
        Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == name);
        button?.onClick.Invoke();
        return button != null;
    }

    static void Menu()
    {
        MenuManager menu = Add<MenuManager>("MenuManager");
        menu.textLoading = Make("Loading");
        menu.textLoading.SetActive(false);
        GameObject fly = Make("MenuFly");
        fly.AddComponent<Animator>();
        fly.AddComponent<FlyMenu>();
        Btn("Level1", null, () => menu.LoadLevel(1));
        Btn("Level2", null, () => menu.LoadLevel(2));
        Btn("Survival", null, menu.LoadSurvival);
        Btn("Rate", null, () => menu.OpenGameURL(URL));
    }

    static void Game()
    {
        // The player comes first: PlayerController finds "Fly" by name, and so is the button below.
        GameObject player = Make("Player");
        player.AddComponent<Rigidbody>();
        GameObject fly = Make("Fly", player.transform);
        fly.AddComponent<Animator>();
        Box(fly, 0.2f, 0.2f, 0.2f, true);
        GameObject forward = Box(Make("trforward", player.transform, 0, 0, 0.4f), 0.3f, 0.3f, 0.3f, true);
        forward.AddComponent<PlayerTriggerCollider>();
        Box(Make("trforwardGRD", player.transform, 0, -0.3f, 0.3f), 0.2f, 0.2f, 0.2f, true).AddComponent<PlayerTriggerCollider>();
        Box(Make("Ground", null, 0, -0.5f, 0), 40, 1, 40, false);
        Transform foods = Make("Foods").transform;
        Slot(foods, 0, 6);
        Slot(foods, -10, 8);
        Slot(foods, 6, 14);
        Box(Make("Cow", null, 4, 1, 3), 1, 2, 1, false, "Animal");
        Add<Image>("FadeRed").gameObject.AddComponent<FadeRed>();
        Make("GameMenu");
        foreach (string sound in new[] { "soundBuzz", "soundPunch", "soundCoin", "soundWin", "soundDie" })
            Add<AudioSource>(sound);
        Make("Camera", null, 0, 5, -8);
        HealthIndicator indicator = Add<HealthIndicator>("HealthIndicator");
        indicator.ind = Make("HealthFill", indicator.transform).transform;
        indicator.indb = Make("HealthBack", indicator.transform).transform;

        GameObject manager = Make("GameManager");
        GameManager gm = manager.AddComponent<GameManager>();
        PlayerController pc = manager.AddComponent<PlayerController>();
        UpgradeManager um = manager.AddComponent<UpgradeManager>();
        gm.gb = Add<GBNHZshow>("Ads");
        gm.gameURL = URL;
        pc.player = player;
        pc.playerFly = fly.AddComponent<FlyGame>();
        pc.stPos = Make("StartPosition", null, 0, 1, 0).transform;
        pc.trForward = forward.transform;
        pc.allFoods = foods;
        pc.humans = new[] { Human(0, 14, 0.5f), Human(-10, 11, 1.5f) };
        pc.speedFocus = 1;
        pc.turnSpeed = 1;

        Transform hud = (gm.screenGame = Make("GameScreen")).transform;
        gm.goldHUD = Add<Text>("GoldHUD", hud);
        pc.inHp = (pc.barHealth = Add<Image>("BarHealth", hud)).gameObject.AddComponent<fadeStats>();
        pc.ibEn = (pc.barEnergy = Add<Image>("BarEnergy", hud)).gameObject.AddComponent<fadeStats>();
        pc.inFd = (pc.barFood = Add<Image>("BarFood", hud)).gameObject.AddComponent<fadeStats>();
        pc.corruptionAll = Make("Eating", hud);
        pc.corruptionProgress = Add<Image>("EatingBar", pc.corruptionAll.transform);
        pc.toBirdMode = Btn("Fly", hud, pc.Fly);
        pc.btnDown = Btn("Land", hud, pc.Ground).gameObject;
        pc.btnTurbo = Btn("Turbo", Make("TurboPanel", hud).transform, pc.Turbo).gameObject.AddComponent<Image>();

        Transform pause = (gm.screenPause = Make("PauseScreen")).transform;
        Btn("Pause", hud, () => { gm.ChangeState("Pause"); gm.PauseAd(); pause.gameObject.SetActive(true); });
        Btn("Resume", pause, () => { gm.ChangeState("Play"); pause.gameObject.SetActive(false); });
        Btn("Menu", pause, gm.LoadMenuPause);
        Btn("Restart", pause, gm.LevelRestart);
        Btn("More", pause, () => gm.OpenGameURL(gm.gameURL));
        gm.goldShop = Add<Text>("GoldShop", pause);
        gm.bntGold = RewardButton("Gold", pause, 0);
        um.btnHP = Upgrade("HP+", pause, um, out um.barHealthUpgrade, out um.healthCountText);
        um.btnEN = Upgrade("Energy+", pause, um, out um.barAgilityUpgrade, out um.agilityCountText);
        um.btnFD = Upgrade("Food+", pause, um, out um.barFoodUpgrade, out um.foodCountText);
        um.btnDG = Upgrade("Disgust+", pause, um, out um.barDisgustUpgrade, out um.disgustCountText);

        Transform lose = (gm.screenLose = Make("LoseScreen")).transform;
        Btn("MenuLose", lose, gm.LoadMenuLose);
        Btn("RestartLose", lose, gm.LevelRestartLose);
        gm.loseFree = Make("LoseFree", lose);
        RewardButton("Continue", gm.loseFree.transform, 1);
        gm.losePaid = Make("LosePaid", lose);
        gm.screenWin = Make("WinScreen");
        foreach (GameObject screen in new[] { gm.screenPause, gm.screenLose, gm.screenWin })
            screen.SetActive(false);

        gm.tutorObj = Make("Tutorial");
        Add<TutorSc>("TutorPanel", gm.tutorObj.transform).iMustKillMyParent = true;
        Btn("Start", gm.tutorObj.transform, () => { gm.SaveTutor(); gm.ChangeState("Play"); });
    }

    /// <summary>A food aura with its children 0 smoke, 1 burger and 2 egg.</summary>
    static void Slot(Transform foods, float x, float z)
    {
        GameObject slot = Make("Slot", foods, x, 0.5f, z);
        Box(slot, 3, 2, 3, true, "foodAura");
        slot.AddComponent<VisualDetect>();
        Add<ParticleSystem>("smoke", slot.transform);
        foreach (string food in new[] { "burger", "egg" })
            Box(Make(food, slot.transform, 0, -0.4f, 0), 0.4f, 0.2f, 0.4f, false, "food");
    }

    static HumanController Human(float x, float z, float speed)
    {
        HumanController human = Add<HumanController>("Human");
        human.transform.position = new Vector3(x, 0, z);
        human.speed = speed;
        return human;
    }

    /// <summary>Each click starts a fresh rewarded ad, as instantiating its prefab would.</summary>
    static GameObject RewardButton(string name, Transform parent, int rewardType)
    {
        GBNHZbtnReward reward = Add<GBNHZbtnReward>(name, parent);
        reward.loading = Make("Loading", reward.transform);
        reward.loading.SetActive(false);
        reward.gameObject.AddComponent<Button>().onClick.AddListener(() =>
        {
            GBNHZshowReward ad = Add<GBNHZshowReward>("RewardAd");
            ad.btn = reward.gameObject;
            ad.rewardType = rewardType;
            reward.loading.SetActive(true);
        });
        return reward.gameObject;
    }

    static Image Upgrade(string name, Transform parent, UpgradeManager um, out Image bar, out Text count)
    {
        Button button = Add<Button>(name, parent);
        button.onClick.AddListener(() => um.UpgradeButton(button));
        bar = Add<Image>(name + "Bar", parent);
        count = Add<Text>(name + "Count", parent);
        return button.gameObject.AddComponent<Image>();
    }

    static Button Btn(string name, Transform parent, Action onClick)
    {
        Button button = Add<Button>(name, parent);
        button.onClick.AddListener(onClick);
        return button;
    }

    static GameObject Box(GameObject go, float x, float y, float z, bool isTrigger, string tag = "Untagged")
    {
        Collider box = go.AddComponent<Collider>();
        box.size = new Vector3(x, y, z);
        box.isTrigger = isTrigger;
        go.tag = tag;
        return go;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component => Make(name, parent).AddComponent<T>();

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }
}
