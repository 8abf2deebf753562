using UnityEngine;

/// <summary>
/// The rewarded-ad button. Its loading indicator shows while the ad loads; EndLoading hides it.
/// </summary>
public class GBNHZbtnReward : MonoBehaviour {
	public GameObject loading;

	public void EndLoading() {
		loading.SetActive(false);
	}
}
