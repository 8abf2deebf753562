using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The red flash over the screen when the fly is hurt. StartFade shows the Image red, and it fades
/// back to clear over about a second, paused or not.
/// </summary>
public class FadeRed : MonoBehaviour {
	Image img;
	float alpha;

	void Awake () {
		img = GetComponent<Image>();
	}

	public void StartFade() {
		alpha = 1f;
	}

	void Update () {
		alpha -= Time.unscaledDeltaTime;
		if (alpha < 0f)
			alpha = 0f;
		img.color = new Color(1f, 0f, 0f, alpha);
	}
}
