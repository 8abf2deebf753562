/*
 * Drives the level-select menu. On Start it restores the last level and game mode from PlayerPrefs
 * into playerInfo and raises the saved "MaxOpenLevel" when needed. Before loading the "game"
 * scene, it writes the chosen level and mode back.
 */
using UnityEngine;
using System;

public class MenuManager : MonoBehaviour 
{
    public GameObject  textLoading;
    public GameObject not;
    public GameObject modes;
    public GameObject lvls;
    public PlayerData playerInfo;
    public GameObject[] locked;

    private void SavePlayerData()
    {
        PlayerPrefs.SetInt("LevelCurrent", playerInfo.LevelCurrent);
        PlayerPrefs.SetInt("LevelEnded", playerInfo.LevelEnded);
        PlayerPrefs.SetInt("GAMEMODE", playerInfo.GAMEMODE);
    }

    public void LoadLevel(int levelID)
    {
        // Only unlocked levels load; with no saved maximum the limit is 1, so a fresh install lets
        // only level 1 through.
        if (levelID <= PlayerPrefs.GetInt("MaxOpenLevel", 1))
        {
                PlayerPrefs.SetInt("lvls", 0);
                playerInfo.GAMEMODE = 0;
                textLoading.SetActive(true);
                playerInfo.LevelCurrent = levelID;
                SavePlayerData();
                Debug.Log("Level " + levelID + " loaded");
                Application.LoadLevel("game");
        }
    }

    public void LoadSurvival()
    {
        Debug.Log("SURVIVAL MODE ACTIVATED");
        // Survival sets mode 1 and skips the unlock check, and LevelCurrent keeps its loaded
        // value.
        playerInfo.GAMEMODE = 1;
        SavePlayerData();
        textLoading.SetActive(true);
        Application.LoadLevel("game");
    }

    void Start ()
    {
        LoadPlayerData();
    }

    private void LoadPlayerData()
    {
        if (PlayerPrefs.HasKey("LevelCurrent"))
        {
            playerInfo.LevelCurrent = PlayerPrefs.GetInt("LevelCurrent");
        }
        if (PlayerPrefs.HasKey("LevelEnded"))
        {
            playerInfo.LevelEnded = PlayerPrefs.GetInt("LevelEnded");
        }
        if (PlayerPrefs.HasKey("GAMEMODE"))
        {
            playerInfo.GAMEMODE = PlayerPrefs.GetInt("GAMEMODE");
        }

        //setup of max lvl for open
        int lvlMax = PlayerPrefs.GetInt("MaxOpenLevel", 1);
        // The unlock limit only grows: a saved maximum of 3 with LevelCurrent 5 becomes 5, while
        // LevelCurrent 2 leaves it at 3.
        if (playerInfo.LevelCurrent >= lvlMax)
        {
            lvlMax = playerInfo.LevelCurrent;
            PlayerPrefs.SetInt("MaxOpenLevel", lvlMax);
        }
    }

    public void OpenGameURL(string sURL)
    {
        Application.OpenURL (sURL);
    }

    [Serializable]
    public struct PlayerData
    {
        public int LevelCurrent;
        public int LevelEnded;
        public int LevelMax;
        public int GAMEMODE;
    }
}
