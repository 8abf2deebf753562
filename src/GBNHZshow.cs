/*
 * Shows interstitial ads on a countdown measured in unscaled time, so it keeps running while the
 * game is paused. Enabling sets the countdown to the long interval, or with showOnEnable to the
 * short load delay. The display listener pauses time and audio while an ad is shown and requests
 * the next ad once it hides.
 */
using UnityEngine;

public class GBNHZshow : MonoBehaviour {

	public float t=0f;
	bool isPause=false;
	
	public bool showOnEnable=true;
	public float loadtime=1f;
	public float updatetime=120f;

	void Awake()
	{
        Heyzap.HZInterstitialAd.AdDisplayListener listener = delegate (string adState, string adTag) {
            
        if(adState.Equals("show")){
              PauseOn();
        }
        if(adState.Equals("hide")){
              PauseOff();
              Heyzap.HZInterstitialAd.Fetch();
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

    Heyzap.HZInterstitialAd.SetDisplayListener(listener);  	
	}

	void OnEnable()
	{
		t=updatetime;
		if (showOnEnable)
			Show ();
        Heyzap.HZInterstitialAd.Fetch();
	}

	/// <summary>
	/// isPause records that the game was already paused, so PauseOff puts that pause back instead
	/// of resuming play.
	/// </summary>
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

	public void Show()
	{
		Debug.Log ("Show ADS");
		t=loadtime;
	}

	public void ShowNow()
	{
		Debug.Log ("Show ADS");
        if (Heyzap.HZInterstitialAd.IsAvailable())
        {
            t = updatetime; 
            Heyzap.HZInterstitialAd.Show();
        }
	}

	// Update is called once per frame
	void Update () {
		t-=Time.unscaledDeltaTime;
		if (t < 0f) 
		{
			// While the player was recently hit, the countdown is held at zero. This postpones the
			// ad until enemyHitTimer runs out.
			if(FindObjectOfType<PlayerController>().enemyHitTimer<=0)
			{
				if(Heyzap.HZInterstitialAd.IsAvailable())
				{
					t=updatetime;
					Heyzap.HZInterstitialAd.Show();
				}
				// If no ad is available, the countdown keeps falling. Below -1.2 times loadtime
				// (-1.2 s with the defaults) it restarts at updatetime.
				if(t<(-loadtime*1.2f))
				{
					t=updatetime;
				}
			}
			else
			{
				t=0f;
			}
		}
	}

}
