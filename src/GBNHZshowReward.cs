/*
 * Requests a rewarded ad as soon as the object is created, then waits for it. Once fewer than two
 * seconds of the 3.5-second load window remain, it shows the ad if one is available. If not, it
 * gives up when the timer passes zero. In both cases it ends the button's loading state and
 * destroys itself. When the ad closes, rewardType 0 grants 500 gold and rewardType 1 continues the
 * level.
 */
using UnityEngine;

public class GBNHZshowReward : MonoBehaviour {
	public GameObject btn;
	public int rewardType=0;
	bool isPause=false;
	float t=0f;
	bool showOnEnable=true;
	float loadtime=3.5f;
	float updatetime=10000f;
	// Use this for initialization
	void Awake () {
		loadtime=3.5f;
		updatetime=10000f;
		ShowReward ();
	}

	void Start () {
        Heyzap.HZIncentivizedAd.AdDisplayListener listener = delegate (string adState, string adTag) {
            
        if(adState.Equals("show")){
			PauseOn();
        }
        // The reward is granted here, when the ad closes, after time and audio have been restored.
        if(adState.Equals("hide")){
			PauseOff();
            if (rewardType == 0)
            {
                GameObject.Find("GameManager").GetComponent<PlayerController>().AddGold(500);
            }
            else
            if (rewardType == 1)
            {
                GameObject.Find("GameManager").GetComponent<GameManager>().LevelContinue();
            }
        }


        if(adState.Equals("click")){
        }
        if(adState.Equals("failed")){
        }
        if(adState.Equals("available")){
        }
        if(adState.Equals("fetch_failed")){
        }
        if(adState.Equals("audio_starting")){
        }
        if(adState.Equals("audio_finished")){
        }
    };

        Heyzap.HZIncentivizedAd.SetDisplayListener(listener);
	}

	void PauseOn()
	{
		if(Time.timeScale==0)
			isPause=true;
		Time.timeScale=0;
		AudioListener.volume=0;
	}
	
	void PauseOff()
	{
		Time.timeScale=1;
		if(isPause)
		{
			Time.timeScale=0;
			isPause=false;
		}
		AudioListener.volume=1;
	}

	public void ShowReward()
	{
		t=loadtime;
        Heyzap.HZIncentivizedAd.Fetch();
	}

	// Update is called once per frame
	void Update () {
		t-=Time.unscaledDeltaTime;
		// With loadtime 3.5, availability is first checked 1.5 seconds after creation. Because the
		// timer is unscaled, it still runs while time is paused.
		if (t < 2f) 
		{
			if(t<0)
			{
				btn.GetComponent<GBNHZbtnReward>().EndLoading();
				Destroy(gameObject);
			}
			if(Heyzap.HZIncentivizedAd.IsAvailable())
			{
				t=updatetime;
                Heyzap.HZIncentivizedAd.Show();
				btn.GetComponent<GBNHZbtnReward>().EndLoading();
				Destroy(gameObject);
			}
		}
	}
}
