using UnityEngine;

/// <summary>
/// Whether a food slot is on screen, from the engine's OnBecameVisible and OnBecameInvisible
/// messages.
/// </summary>
public class VisualDetect : MonoBehaviour {
	bool visible;

	void OnBecameVisible () {
		visible = true;
	}

	void OnBecameInvisible () {
		visible = false;
	}

	public bool isVisible() {
		return visible;
	}
}
