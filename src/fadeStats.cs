using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A stat bar's warning. While sas is above 0 the bar's Image blinks, each blink counting sas down
/// by one; then the bar stays fully shown.
/// </summary>
public class fadeStats : MonoBehaviour {
	public int sas;
	Image img;
	float t;

	void Awake () {
		img = GetComponent<Image>();
	}

	void Update () {
		if (sas > 0) {
			// A blink is a quarter second dimmed, then a quarter second shown.
			t += Time.deltaTime;
			img.color = new Color(img.color.r, img.color.g, img.color.b, t < 0.25f ? 0.3f : 1f);
			if (t >= 0.5f) {
				t = 0f;
				sas--;
			}
		}
	}
}
