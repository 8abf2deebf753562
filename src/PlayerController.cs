/*
 * Drives the player character: it switches between flying and ground modes, moves and turns it
 * from the GameManager joystick, and runs the health, energy and hunger stats that feed the UI
 * bars. Eating works through the nearest food slot reported by FlyGame. A coroutine runs down a
 * corruption bar over time, keeps partial progress per food object, sends the nearer of the first
 * two humans toward the food, and on completion rewards food, health and gold. Humans hitting the
 * player raise their Gotcha event, which HumanSmashes handles. A food balance counter ties eating
 * to respawning: each meal lowers it, and Update spawns off-screen food until it is back to zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour {
	private static PlayerController _instance;

    public PlayerType playerType;
    public GameObject player;
    public FlyGame playerFly;
    public Button toBirdMode;
    public Image btnTurbo;
	/// <summary>
	/// Tints for the turbo button: dimmed while it recharges, full white when it is ready.
	/// </summary>
	private Color disableButton = new Color(1f, 1f, 1f, 0.3f);
	private Color enableButton = new Color(1f, 1f, 1f, 1f);
    public GameObject corruptionAll;
    public Image corruptionProgress;
    public GameObject textLoading;

    public float runSpeed;
    public float runSpeed_multiplier = 1;
    public float speedFocus;
    public float turnSpeed;
    public float attackSpeed;
    public Transform trForward;
    public Transform trCenter;
    public float speedTimer;
    public GameObject textDeath;

    public int healthMax;
    public int healthCurrent;
    public float energyMax;
    public float energyCurrent;
    public int foodMax;
    public int foodCurrent;
    public float disgustMax;
    public float disgustCurrent;
    int hpCheck;
    private bool isTurboSpeed;

    public Image barHealth;
    public Image barEnergy;
    public Image barFood;

    public Transform allFoods;

    public int countAds;

    public PlayerTriggerCollider PTC;
    public PlayerTriggerCollider PTCBack;
    public GameObject btnXP;
    public Animator anim;
    public Text TEXTINFO;

    Vector3 trForwardLocalScale;
    GameManager gm;
    float maxspeed, tenergy, hungerTimer, forwardMarkerTimer, oot, jumpf;
    public float jumptimer;
    public bool inair;
    public Transform trJump;
    public float jumpSpeed;

    /// <summary>
    /// These per-food tables are keyed by the food object's name, so every eatable object must be
    /// named "burger" or "egg", or the lookups in EatFood and Consume throw.
    /// </summary>
    private Dictionary<string, int> healthValues = new Dictionary<string, int>{
        {"burger", 100},
        {"egg", 100}
    };

    private Dictionary<string, int> foodValues = new Dictionary<string, int>{
        {"burger", 20},
        {"egg", 30}
    };

    private Dictionary<string, int> foodRewards = new Dictionary<string, int>{
        {"burger", 100},
        {"egg", 150}
    };

    /// <summary>
    /// Base eating time in seconds when disgustCurrent is 1; a higher disgustCurrent eats faster.
    /// </summary>
    private Dictionary<string, int> foodTime = new Dictionary<string, int>{
        {"burger", 4},
        {"egg", 6}
    };

    public fadeStats inHp;
    public fadeStats ibEn;
    public fadeStats inFd;
    public GameObject btnDown;

    public Transform stPos;

    public GBNHZshow gbn;
    Vector3 vel;
    bool isJump;
    bool isEating;
    public HumanController[] humans;

    /// <summary>
    /// Eating progress already made on each food object, so leaving a food and coming back resumes
    /// the meal instead of restarting it; Consume removes the entry.
    /// </summary>
    private Dictionary<GameObject, float> prevCorrupted;

    /// <summary>
    /// Returns the cached controller, otherwise the first one found in the scene, otherwise a new
    /// GameObject carrying a fresh, unconfigured PlayerController; the result is cached in
    /// _instance.
    /// </summary>
    public static PlayerController Instance {
        get {
            if (_instance == null) {
                _instance = FindObjectOfType<PlayerController>();
                if (_instance == null) {
                    GameObject holder = new GameObject("PlayerController");
                    _instance = holder.AddComponent<PlayerController>();
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Finds the sound's GameObject by name on every call, so that object must exist and carry an
    /// AudioSource.
    /// </summary>
    public void SoundPlay(string s){
        GameObject.Find(s).GetComponent<AudioSource>().Play();
    }

    public void SoundStop(string s){
        GameObject.Find(s).GetComponent<AudioSource>().Pause();
    }

    /// <summary>
    /// Turbo can start only when the button fill is full, which means the previous TurboON has
    /// finished recharging.
    /// </summary>
    public void Turbo() {
        if (btnTurbo.fillAmount < 1) {
            return;
        }
		StartCoroutine("TurboON");
    }

    /// <summary>
    /// Boost lasts while the fill is at or under 0.3, and the button recharges over 10 seconds
    /// (deltaTime/10 per frame), so the boost runs about 3 seconds of a 10 second cycle. The fill
    /// is then snapped to exactly 1 so the check in Turbo passes.
    /// </summary>
    IEnumerator TurboON() {
        isTurboSpeed = true;
        btnTurbo.fillAmount = 0f;
        btnTurbo.color = disableButton;
        while (btnTurbo.fillAmount < 1f) {
            yield return new WaitForEndOfFrame();
            btnTurbo.fillAmount += Time.deltaTime / 10f;
            if (btnTurbo.fillAmount > 0.3f) {
                isTurboSpeed = false;
            }
        }
        btnTurbo.color = enableButton;
        btnTurbo.fillAmount = 1f;
    }

    /// <summary>
    /// Switches to flying: it shows the turbo button's parent, calms any triggered humans and drops
    /// any meal in progress, so the EatFood loop exits at its next check with its progress kept.
    /// </summary>
    public void Fly(){
        playerType = PlayerType.Bird;
        btnTurbo.transform.parent.gameObject.SetActive(true);

        foreach(HumanController human in humans) {
            if (human.isTriggered) {
                human.Calm();
            }
        }

        isEating = false;
        
            SoundPlay("soundBuzz");

        anim.SetBool("CommandFly",true);
    }

    /// <summary>
    /// Returns to ground mode, hiding the turbo button and pausing the buzz sound.
    /// </summary>
    public void Ground(){
        playerType = PlayerType.Ground;
        btnTurbo.transform.parent.gameObject.SetActive(false);
        
            SoundStop("soundBuzz");
        
        anim.SetBool("CommandFly",false);
    }

    /// <summary>
    /// Yaw turn scaled by joystick x and twice turnSpeed; on the ground it also starts the walking
    /// animation.
    /// </summary>
    public void RotatePlayer(){
        if (playerType == PlayerType.Ground) {
            anim.SetBool("MovingLanded", true);
        }
        player.transform.Rotate(new Vector3(0, gm.JoyPos.x*turnSpeed*2, 0));
    }

    /// <summary>
    /// Called from UpdateMovement each physics step. It re-finds the forward trigger for the
    /// current mode, so PTC points at that mode's sensor.
    /// </summary>
    public void MovePlayer(){
        if (playerType == PlayerType.Bird) {
            PTC = GameObject.Find("trforward").GetComponent<PlayerTriggerCollider>();
            player.GetComponent<Rigidbody>().useGravity = false;

            // Flying keeps a constant forward drift: a fixed 2 units per second with turbo,
            // otherwise twice runSpeed.
            if (isTurboSpeed) {
                player.transform.Translate(transform.forward * 2f * Time.deltaTime);
            } else {
                player.transform.Translate(transform.forward * runSpeed * 2f * Time.deltaTime);
            }

            // Joystick up climbs and adds a little extra forward push. Down past -0.2 descends and
            // overrides the vertical velocity with -0.17 times runSpeed. Input between -0.2 and 0
            // leaves only the drift.
            if (gm.JoyPos.y > 0f) {
                player.transform.Translate(Vector3.up * runSpeed * 0.8f * Time.deltaTime * gm.JoyPos.y);
                player.transform.Translate(transform.forward * runSpeed * Time.deltaTime * gm.JoyPos.y*0.2f);
            } else if (gm.JoyPos.y < -0.2f) {
                player.transform.Translate(Vector3.down * 0.45f * Time.deltaTime * -gm.JoyPos.y);
                playerRigidbody.velocity = new Vector3(playerRigidbody.velocity.x, runSpeed * -0.17f, playerRigidbody.velocity.z);
                player.transform.Translate(transform.forward * runSpeed * Time.deltaTime * -gm.JoyPos.y*0.2f);
            }
        } else if(playerType == PlayerType.Ground){
            PTC = GameObject.Find("trforwardGRD").GetComponent<PlayerTriggerCollider>();
            anim.SetBool("MovingLanded", false);
            // Ground movement is rebuilt from zero each step, so the player stops as soon as the
            // stick is released.
            vel = Vector3.zero;
            player.GetComponent<Rigidbody>().useGravity = true;

            // Three bands: above 0.8 uses 1.5 times runSpeed, between 0 and 0.8 uses runSpeed/1.5,
            // and backward input uses a third of runSpeed. Example: runSpeed 1, speedFocus 1,
            // fixedDeltaTime 0.02 and y 1 give 0.03 units per step.
            if (gm.JoyPos.y > 0.8f) {
                anim.SetBool("MovingLanded", true);
                vel += (transform.forward * runSpeed * 3f/2f * Time.fixedDeltaTime * gm.JoyPos.y * speedFocus);
            } else if (gm.JoyPos.y < 0.8f && gm.JoyPos.y > 0f) {
                anim.SetBool("MovingLanded", true);
                vel += (transform.forward * runSpeed * Time.fixedDeltaTime * gm.JoyPos.y * speedFocus/1.5f);
            } else if (gm.JoyPos.y < 0f) {
                anim.SetBool("MovingLanded", true);
                vel += (transform.forward * runSpeed * Time.fixedDeltaTime * gm.JoyPos.y/3f * speedFocus);
            }
            player.transform.Translate(vel);
        }
    }

    /// <summary>
    /// Sends whichever of humans[0] and humans[1] is nearer the fly toward the food, so humans
    /// needs at least two entries.
    /// </summary>
    IEnumerator EatFood(GameObject foodObj) {
        float distance0 = Vector3.Distance(playerFly.transform.position, humans[0].transform.position);
        float distance1 = Vector3.Distance(playerFly.transform.position, humans[1].transform.position);
        if (distance0 < distance1) {
            humans[0].RunTowards(foodObj.transform);
        } else {
            humans[1].RunTowards(foodObj.transform);
        }

        // Remaining time is the base time minus progress kept from earlier visits; a first visit
        // records 0 progress. Example: an egg (6 s) with 2 s already done starts at 4 s, with a
        // bar fill of 4/6.
        float eatingTime = foodTime[foodObj.name];
        if (prevCorrupted.ContainsKey(foodObj)) {
            eatingTime -= prevCorrupted[foodObj];
        }
        else {
            prevCorrupted.Add(foodObj, 0);
        }

        corruptionProgress.fillAmount = eatingTime / foodTime[foodObj.name];
        // Each frame spends deltaTime times disgustCurrent of the remaining time and adds the same
        // amount to the saved progress. Leaving the loop because isEating was cleared keeps that
        // progress for a later visit.
        while (eatingTime > 0 && isEating) {
            yield return new WaitForEndOfFrame();
            eatingTime -= Time.deltaTime*disgustCurrent;
            prevCorrupted[foodObj] += Time.deltaTime*disgustCurrent;
            corruptionProgress.fillAmount = eatingTime / foodTime[foodObj.name];
        }
        
        // Only a finished meal plays the smoke and coin effects; the smoke system is searched for
        // under the food's parent.
        if (eatingTime <= 0) {
            ParticleSystem smoke = foodObj.transform.parent.GetComponentInChildren<ParticleSystem>();
            smoke.Play();
            SoundPlay("soundCoin");
            Consume(foodObj);
        }
    }

    /// <summary>
    /// Rewards are added without a cap; Update clamps health and food to their maximums. Dropping
    /// foodBalance below zero makes Update respawn a food item.
    /// </summary>
    private void Consume(GameObject foodObj) {
        isEating = false;
        prevCorrupted.Remove(foodObj);
        foodObj.SetActive(false);
        foodCurrent += foodValues[foodObj.name];
        healthCurrent += healthValues[foodObj.name];
        AddGold(foodRewards[foodObj.name]);
        foodBalance--;
        Debug.Log("Consumed. FoodB = " + foodBalance);
    }

    /// <summary>
    /// Knock-back: above height 3 the player is moved up by 5 minus its y (at y 4 it moves up 1);
    /// lower down it rises 2 units. The hit costs 45 health and sets enemyHitTimer to 10 seconds.
    /// </summary>
    private void HumanSmashes() {
        if (player.transform.position.y > 3f) {
            player.transform.Translate(Vector3.up * (5-player.transform.position.y));
        } else {
            player.transform.Translate(Vector3.up * 2);
        }
        SoundPlay("soundPunch");
        healthCurrent -= 45;
        enemyHitTimer = 10f;
        GameObject.Find("FadeRed").GetComponent<FadeRed>().StartFade();
    }

    /// <summary>
    /// Initial speed follows energy: 80 energy gives a runSpeed of 0.8.
    /// </summary>
    void Start(){
        runSpeed = energyCurrent/100;
    }

    public void UpdateStatsNow() {
        UpdateStats();
    }

    /// <summary>
    /// Each frame restores the forward marker's scale, and once a second it flattens the marker's z
    /// to 0.01 for a single frame, so the marker blinks.
    /// </summary>
    void UpdateStats(){
        trForward.localScale = trForwardLocalScale;
        forwardMarkerTimer += Time.deltaTime;
        if (forwardMarkerTimer > 1) {
            forwardMarkerTimer = 0f;
            trForward.localScale = new Vector3(trForwardLocalScale.x, trForwardLocalScale.y, 0.01f);
        }

        // Hunger advances only while time runs. Every 5 seconds food drops by 1; at 0, each tick
        // costs 5 health, flashes the food stat and the screen red, and holds food at 0.
        if (Time.timeScale > 0) {
            hungerTimer += Time.deltaTime;
            if (hungerTimer > 5f) {
                hungerTimer = 0f;
                foodCurrent -= 1;
                if (foodCurrent <= 0) {
                    healthCurrent -= 5;
                    inFd.sas = 3;
                    GameObject.Find("FadeRed").GetComponent<FadeRed>().StartFade();
                    foodCurrent = 0;
                }
                
            }
        }
    }

    /// <summary>
    /// Runs from FixedUpdate during play, so the energy changes below happen once per physics step.
    /// </summary>
    void UpdateMovement() {
        MovePlayer();
        if (gm.JoyPos.x < 0f) {
            RotatePlayer();
        } else if (gm.JoyPos.x > 0f) {
            RotatePlayer();
        }

        // The corruption bar shows only while eating. A meal starts only when nothing is being
        // eaten and FlyGame reports a nearest food; children 1 and 2 of that slot are its two
        // possible food items.
        corruptionAll.SetActive(isEating);
        if (!isEating && playerFly.getNearestFood() != null) {
            GameObject nearestFood = playerFly.getNearestFood();
            if (nearestFood.transform.GetChild(1).gameObject.activeSelf) {
                isEating = true;
                StartCoroutine("EatFood", nearestFood.transform.GetChild(1).gameObject);
            }
            if (nearestFood.transform.GetChild(2).gameObject.activeSelf) {
                isEating = true;
                StartCoroutine("EatFood", nearestFood.transform.GetChild(2).gameObject);
            }
        } else if (!isEating) {
            foreach(HumanController human in humans) {
                if (human.isTriggered) {
                    human.Calm();
                }
            }
        }

        // Moving away from the food mid-meal ends it and calms the humans; EatFood then exits with
        // its progress saved.
        if (isEating && playerFly.getNearestFood() == null) {
            foreach(HumanController human in humans) {
                if (human.isTriggered) {
                    human.Calm();
                }
            }
            isEating = false;
        }

        // On the ground, energy refills by 0.3 per step up to energyMax. In flight it loses 0.1%
        // of its current value per step (100 becomes 99.9), and runSpeed is recomputed as
        // energy/100 only while flying.
        if(playerType == PlayerType.Ground){
            energyCurrent += 0.3f;

            if (energyCurrent >= energyMax) {
                energyCurrent = energyMax;
            }
        } else {
            energyCurrent -= energyCurrent/1000;
            if (energyCurrent <= 0) {
                energyCurrent = 0;
            }
            runSpeed = energyCurrent/100;
        }
    }

    void UpdateDebug() {
    }

    /// <summary>
    /// The attempt succeeds only if the randomly picked slot is off screen and holds no food.
    /// Update keeps retrying every frame while foodBalance is negative.
    /// </summary>
    void TryToSpawnFood() {
        int foodIndex = Random.Range(0, allFoods.childCount);
        if (!allFoods.GetChild(foodIndex).GetComponent<VisualDetect>().isVisible()
            && !allFoods.GetChild(foodIndex).GetChild(1).gameObject.activeSelf && !allFoods.GetChild(foodIndex).GetChild(2).gameObject.activeSelf) {
            // Integer Random.Range excludes the maximum, so option is 1 or 2, and exactly one of
            // the slot's two food items is turned on.
            int option = Random.Range(1, 3);
            int optionalter = option == 1 ? 2 : 1;
            allFoods.GetChild(foodIndex).GetChild(option).gameObject.SetActive(true);
            allFoods.GetChild(foodIndex).GetChild(optionalter).gameObject.SetActive(false);
            foodBalance++;
            print("Food spawned");
        }
    }

    /// <summary>
    /// Places the player at stPos, caches components, subscribes HumanSmashes to every human's
    /// Gotcha event, then empties all food slots before placing the initial foods.
    /// </summary>
    void Awake () {
        player.transform.position = stPos.position;
        player.transform.rotation = stPos.rotation;
        jumptimer = 0.8f;
        trForwardLocalScale = trForward.localScale;
        player.GetComponent<Rigidbody>().useGravity = true;
		gm = GetComponent<GameManager>();
		anim = GameObject.Find("Fly").GetComponent<Animator>();
		playerRigidbody = player.GetComponent<Rigidbody>();
        prevCorrupted = new Dictionary<GameObject, float>();
        foreach(HumanController human in humans) {
            human.Gotcha += HumanSmashes;
        }
		foreach (Transform tr in allFoods) {
			tr.GetChild(1).gameObject.SetActive(false);
			tr.GetChild(2).gameObject.SetActive(false);
		}
		// Places foodBalance foods (7 from its initializer) in random slots and counts the balance
		// down to 0. A slot picked twice is re-rolled between its two items, so fewer distinct
		// slots may end up filled.
		while (foodBalance > 0) {
			Transform tr = allFoods.GetChild(Random.Range(0, allFoods.childCount));
			int option = Random.Range(1, 3);
			int optionalter = option == 1 ? 2 : 1;
			tr.GetChild(option).gameObject.SetActive(true);
			tr.GetChild(optionalter).gameObject.SetActive(false);
			--foodBalance;
		}
    }

    /// <summary>
    /// Plays the win sound, hides the in-game menu and hands over to GameManager.Win.
    /// </summary>
    public void WINWIN() {
        SoundPlay("soundWin");
        GameObject.Find("GameMenu").SetActive(false);
        gm.Win();
    }

    public void AddGold(int amount) {
        gm.playerGold = gm.playerGold + amount;
    }

    /// <summary>
    /// Lets the fader image catch UI raycasts and advances times by 0.001 per call.
    /// </summary>
    void Loading() {
		FaderImage.raycastTarget = true;
        times += 0.001f;
    }

    /// <summary>
    /// The UI warnings, death check, bar fills, stat caps and food respawn run in every game state;
    /// the stat tick runs only during play.
    /// </summary>
    void Update() {

        enemyHitTimer -= Time.deltaTime;

        // Uses an integer percentage, so 30 of 120 health gives 25 and counts as low. While low,
        // each further drop below the last recorded value re-triggers the health stat effect;
        // above the threshold, the recorded value simply follows health.
        if (healthCurrent*100/healthMax <= 25) {
            if (hpCheck > healthCurrent) {
                inHp.sas = 3;

                hpCheck = healthCurrent;
            }
        } else {
            hpCheck = healthCurrent;
        }

        // The same warning for energy at or below half.
        if (energyCurrent*100/energyMax <= 50) {
            if (enCheck > energyCurrent) {
                ibEn.sas = 3;

                enCheck = energyCurrent;
            }
        } else {
            enCheck = energyCurrent;
        }

        // Death is checked only while time runs.
        if (healthCurrent <= 0 && Time.timeScale > 0) {
            SoundPlay("soundDie");
            gm.Lose();
        }

        // The float cast gives the integer stats fractional fills.
        barHealth.fillAmount = (float)healthCurrent / healthMax;
        barEnergy.fillAmount = energyCurrent / energyMax;
        barFood.fillAmount = (float)foodCurrent / foodMax;

        if (healthCurrent > healthMax) {
            healthCurrent = healthMax;
        }
        if (energyCurrent > energyMax) {
            energyCurrent = energyMax;
        }
        if (foodCurrent > foodMax) {
            foodCurrent = foodMax;
        }

        // A negative balance counts eaten foods that have not yet been replaced.
        if (foodBalance < 0) {
            TryToSpawnFood();
        }

        if (gm.gameState == GameManager.GameState.Play) {
            UpdateStats();
            UpdateDebug();
        }
    }

	/// <summary>
	/// Last energy value recorded by the low-energy warning in Update.
	/// </summary>
	float enCheck = 0f;
    public GameObject FadeDeath;
    public Image FaderImage;
    float alpha;
    float times;
    public float LoadTime = 1f;
    bool bload = false;
    /// <summary>
    /// Set to 10 by each human hit and counted down every frame in Update.
    /// </summary>
    public float enemyHitTimer;

    /// <summary>
    /// Shows the land button only while flying where FlyGame allows landing. Whenever the grounded
    /// player is somewhere it could not land, it forces flight by clicking the bird button.
    /// </summary>
    public void FixedUpdate(){
            btnDown.SetActive(playerType != PlayerType.Ground && playerFly.ReadyToLand());

        if (gm.gameState == GameManager.GameState.Play){
            UpdateMovement();
        }

        if (playerType == PlayerType.Ground && !playerFly.ReadyToLand())
        {
            toBirdMode.onClick.Invoke();
        }
    }

    int txt;
    bool ColliderCheck;
    bool EatfCheck;
    bool XPCheck;
    bool DestroyCheck;
    bool DestroyCheckXP;
    
    public bool isNonFood = true;

    public bool isNektar;
    public bool isDew;
    Rigidbody playerRigidbody;

    /// <summary>
    /// Starts at the number of foods Awake places and is spent down to 0 there; afterwards Consume
    /// lowers it and TryToSpawnFood raises it.
    /// </summary>
    int foodBalance = 7;
}
