/*
 * Spends gold on four upgrade tracks (health, energy, food and disgust), each with a level that
 * can rise to 10. Awake depends on its order of steps. First the levels are read and drawn as
 * bars, then prices and FULL labels are set, then the player's maximums are derived from the
 * levels. Only after that are the current values filled from those maximums. UpgradeButton changes
 * levels and gold in memory only; they reach PlayerPrefs when GameManager calls SavePlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeManager : MonoBehaviour 
{
    public Image barHealthUpgrade;
    public Image barAgilityUpgrade;
    public Image barFoodUpgrade;
    public Image barDisgustUpgrade;

    public int healthLvl;
    public int agilityLvl;
    public int foodLvl;
    public int disgustLvl;

    public int healthCount;
    public int agilityCount;
    public int foodCount;
    public int disgustCount;

    public Text healthCountText;
    public Text agilityCountText;
    public Text foodCountText;
    public Text disgustCountText;

    public Image btnHP;
    public Image btnEN;
    public Image btnFD;
    public Image btnDG;
    /// <summary>
    /// Tint for maxed buttons: white at 30% alpha.
    /// </summary>
    private Color btnOff;

    /// <summary>
    /// Counts successful purchases; gb.ShowNow is called once the count passes 2.
    /// </summary>
    private int counterAD;
    private GameManager gm;
    private PlayerController pc;

    void Awake()
    {
        gm = GetComponent<GameManager>();
        pc = GetComponent<PlayerController>();
        btnOff = new Color(1, 1, 1, 0.3f);
        LoadDefault();
        InitCounts();
        UpdateMaxParams();
        InitStartParams();
    }

    void LoadDefault()
    {
        
        //store saved values in default
        healthLvl = PlayerPrefs.GetInt("healthLvl",4);
        agilityLvl = PlayerPrefs.GetInt("agilityLvl",4);
        foodLvl = PlayerPrefs.GetInt("foodLvl",3);
        disgustLvl = PlayerPrefs.GetInt("disgustLvl",5);

        UpdateBars();
    }

    void InitCounts()
    {
        // Prices are fixed and do not grow with level.
        healthCount = 250;
        agilityCount = 150;
        foodCount = 200;
        disgustCount = 350;

        healthCountText.text = healthCount.ToString();
        agilityCountText.text = agilityCount.ToString();
        foodCountText.text = foodCount.ToString();
        disgustCountText.text = disgustCount.ToString();

        // A track already at 10 shows FULL in place of its price and dims its button.
        if (healthLvl == 10)
        {
            healthCountText.text = "FULL";
            btnHP.color = btnOff;
        }
        if (agilityLvl == 10)
        {
            agilityCountText.text = "FULL";
            btnEN.color = btnOff;
        }
        if (foodLvl == 10)
        {
            foodCountText.text = "FULL";
            btnFD.color = btnOff;
        }
        if (disgustLvl == 10)
        {
            disgustCountText.text = "FULL";
            btnDG.color = btnOff;
        }
    }

    void UpdateBars()
    {
        // The float cast matters: integer division would turn level 4 into a fill of 0 instead of
        // 0.4.
        barHealthUpgrade.fillAmount = (float)healthLvl / 10;
        barAgilityUpgrade.fillAmount = (float)agilityLvl / 10;
        barFoodUpgrade.fillAmount = (float)foodLvl/ 10;
        barDisgustUpgrade.fillAmount = (float)disgustLvl/ 10;
    }

    void Update()
    {
    }

    void UpdateMaxParams()
    {
        // Maximums scale linearly with level, so the default levels give health 100, energy 40,
        // food 30 and disgust 1.0.
        pc.healthMax = 25*healthLvl;
        pc.energyMax = 10*agilityLvl;
        pc.foodMax = 10*foodLvl;
        pc.disgustMax = 0.2f*disgustLvl;
        pc.disgustCurrent = pc.disgustMax;
    }

    void InitStartParams()
    {
        // A stored totem value of 1 starts health at half the maximum, for example 50 of 100.
        bool flag = (PlayerPrefs.GetInt("totem", 0) == 1);
        pc.healthCurrent = flag ? pc.healthMax/2 : pc.healthMax;
        pc.energyCurrent = pc.energyMax;
        pc.foodCurrent = pc.foodMax;
        pc.disgustCurrent = pc.disgustMax;
        // The flag is cleared after use, so only the first scene load after a restart is affected.
        PlayerPrefs.SetInt("totem", 0);
    }

    public void SavePlayerPrefs()
    {
        // The totem value comes from GameManager.flagTotem, which is why LevelRestart sets that
        // flag before calling this.
        PlayerPrefs.SetInt("totem", gm.flagTotem ? 1 : 0);
        PlayerPrefs.SetInt("healthLvl", healthLvl);
        PlayerPrefs.SetInt("agilityLvl", agilityLvl);
        PlayerPrefs.SetInt("foodLvl", foodLvl);
        PlayerPrefs.SetInt("disgustLvl", disgustLvl);
        PlayerPrefs.SetInt("gold", gm.playerGold); //gold
    }

    public void UpgradeButton(Button sender)
    {
        // The track is chosen by the clicked button's GameObject name. Any other name buys
        // nothing, but the bars and maximums are still refreshed.
        string btnName = sender.gameObject.name;

        if (btnName == "HP+") 
        {
            if (healthLvl < 10)
            {
                // Without enough gold nothing is bought, but the FULL check below still runs.
                if (gm.playerGold >= healthCount)
                {
                    gm.playerGold -= healthCount;
                    healthLvl++;
                    // The current value rises by the same step the maximum gains. For example,
                    // level 4 with health 100 of 100 and 300 gold ends at level 5 with 125 of 125
                    // and 50 gold left.
                    pc.healthCurrent += 25;
                    counterAD++;
                }
                if (healthLvl == 10)
                {
                    healthCountText.text = "FULL";
                    sender.GetComponent<Image>().color = btnOff;
                }
            }
        }

        if (btnName == "Energy+") 
        { 
            if (agilityLvl < 10)
            {
                if (gm.playerGold >= agilityCount)
                {
                    gm.playerGold -= agilityCount;
                    agilityLvl++;
                    pc.energyCurrent += 10;
                    counterAD++;
                }
                if (agilityLvl == 10)
                {
                    agilityCountText.text = "FULL";
                    sender.GetComponent<Image>().color = btnOff;
                }
            }
        }

        if (btnName == "Food+") 
        { 
            if (foodLvl < 10)
            {
                if (gm.playerGold >= foodCount)
                {
                    gm.playerGold -= foodCount;
                    foodLvl++;
                    pc.foodCurrent += 10;
                    counterAD++;
                }
                if (foodLvl == 10)
                {
                    foodCountText.text = "FULL";
                    sender.GetComponent<Image>().color = btnOff;
                }
            }
        }

        if (btnName == "Disgust+") 
        { 
            if (disgustLvl < 10)
            {
                if (gm.playerGold >= disgustCount)
                {
                    gm.playerGold -= disgustCount;
                    disgustLvl++;
                    // Disgust gets no direct bump here; UpdateMaxParams at the end resets
                    // disgustCurrent to the new maximum.
                    counterAD++;
                
                }
                if (disgustLvl == 10)
                {
                    disgustCountText.text = "FULL";
                    sender.GetComponent<Image>().color = btnOff;
                }
            }
        } 

        if (counterAD > 2)
        {
            gm.gb.ShowNow();
            counterAD = 0;
        }

        UpdateBars();
        UpdateMaxParams();
    }
}
