/*
 * Runs one play session: it tracks the game state, swaps the game, win and lose screens, keeps two
 * gold labels current, and moves between the "menu" and "game" scenes. Awake loads gold and the
 * tutorial flag from PlayerPrefs, and that flag picks the starting state. ChangeState ties each
 * state to Time.timeScale. Each exit either saves progress through the UpgradeManager on the same
 * GameObject or wipes every PlayerPrefs key with DeleteAll.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour 
{
    private static GameManager _instance;
    public GBNHZshow gb;
    public GameObject screenGame;
    public GameObject screenPause;
    public GameObject screenWin;
    public GameObject screenLose;
    public GameObject loseFree;
    public GameObject losePaid;
    public GameObject bntGold;

    public enum GameState{Play, Pause, Win, Lose};
    public GameState gameState;  
    public  GameObject tutorObj;
    public GameObject PL;
    public string gameURL;

    public Vector2 JoyPos;

    public int playerGold;
    public bool flagTotem;
	public Text goldHUD;
	public Text goldShop;

    /// <summary>
    /// Counts PauseAd calls and is reset to 0 each time it passes 2.
    /// </summary>
    private int pauseAdCounter;

    public static GameManager Instance
    {
        get
        {
            //if we don't have an [_instance] set yet
            if (_instance == null)
            {
                // An existing scene instance is used first, and a new GameObject is created to
                // host one only when none is found.
                _instance = (GameManager)FindObjectOfType(typeof(GameManager));

                //Check if an GameManager has already been assigned to static variable GameController.instance or if it's still null
                if(_instance == null)
                {
                    //Instantiate gameObject
                    GameObject go = new GameObject("GameManager"); 

                    //Add Component Script
                    _instance = (GameManager)go.AddComponent(typeof(GameManager));
                }
            }
            //return the instance
            return _instance;
        }
    }

    void Awake()
    {
        LoadPlayerData();
        flagTotem = false;
    }

    public void SetJoy(Vector2 v)
    {
        JoyPos = v;
    }

	void Update()
	{
        // Both labels are rewritten every frame, so gold changes made anywhere appear without an
        // explicit refresh.
        goldHUD.text = playerGold.ToString();
        goldShop.text = playerGold.ToString();

        if (gameState == GameState.Play)
        {
            // While playing, the axes overwrite JoyPos every frame, so a value set through SetJoy
            // lasts only while the state is not Play.
            JoyPos.x = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal");
            JoyPos.y = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Vertical");
        }
    }


    public void ChangeState(string state)
    {
        switch (state)
        {
            // Play is the only state that lets time run; the other three freeze timed updates by
            // setting timeScale to 0.
            case "Play":  gameState = GameState.Play;    Time.timeScale = 1; break;
            case "Pause": gameState = GameState.Pause;   Time.timeScale = 0; break;
            case "Win": gameState = GameState.Win;       Time.timeScale = 0; break;
            case "Lose": gameState = GameState.Lose;     Time.timeScale = 0; break;
            default: Debug.LogWarning("STATE NOT FOUND!"); break;
        }
    }

    public void PauseAd()
    {
        pauseAdCounter++;
        // Fires on every third call: calls one and two only count, and the third makes the counter
        // 3, calls gb.ShowNow and starts over.
        if (pauseAdCounter > 2)
        {
            gb.ShowNow();
            pauseAdCounter = 0;
        }
    }


    public void LoadMenuPause()
    {
        GetComponent<UpgradeManager>().SavePlayerPrefs();
        // timeScale is static, so it is put back to 1 before leaving; otherwise the menu scene
        // would start frozen.
        Time.timeScale = 1;
        Application.LoadLevel("menu");
    }

    public void LoadMenuLose()
    {
        // Erases every saved key, including gold, upgrade levels and the tutorial flag, so the
        // next game scene shows the tutorial again.
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        Application.LoadLevel("menu");
    }
    public void LevelRestart()
    {
        // Set before SavePlayerPrefs so "totem" is stored as 1 and the next run starts at half
        // health. timeScale isn't reset here because Awake in the reloaded scene sets it through
        // ChangeState.
        flagTotem = true;
        GetComponent<UpgradeManager>().SavePlayerPrefs();
        Application.LoadLevel("game");
    }

    public void LevelRestartLose()
    {
        // This is the same full wipe as LoadMenuLose. timeScale is left as it was, and the
        // reloaded scene's Awake sets it to Pause because the tutorial flag is gone.
        PlayerPrefs.DeleteAll();
        Application.LoadLevel("game");

    }

    public void LevelContinue()
    {
        LevelRestart();
    }

    public void Win()
    {
        gameState = GameState.Win;
        Time.timeScale = 0;
        screenGame.SetActive(false);
        screenWin.SetActive(true);

        // Stores play time modulo 180 seconds; for example, a Time.time of 200 is saved as 20.
        PlayerPrefs.SetFloat("ADS_Timer", Time.time % 180);
    }

    public void Lose()
    {
        gb.ShowNow();
        ChangeState("Lose");
        Debug.Log("Lose");
        screenGame.SetActive(false);
        losePaid.SetActive(false);
        loseFree.SetActive(true);
        screenLose.SetActive(true);
        // Finds the object named "soundWin" by name and mutes its AudioSource.
        GameObject.Find("soundWin").GetComponent<AudioSource>().mute = true;

    }

    public void LoadPlayerData()
    {
        playerGold = PlayerPrefs.GetInt("gold", 0);

        int flag = PlayerPrefs.GetInt("tutor", 0);
        // A missing "tutor" key reads as 0, so a first run, or any run after DeleteAll, shows the
        // tutorial and starts paused.
        if (flag == 0)
            {
                tutorObj.SetActive(true);
                ChangeState("Pause");
            }
        else
        {
            tutorObj.SetActive(false);
            ChangeState("Play");
        }
    }

    public void SaveTutor()
    {
        PlayerPrefs.SetInt("tutor", 1);
        PlayerPrefs.Save();
    }

    public void OpenGameURL(string sURL)
    {
        Application.OpenURL (sURL);
    }

}
