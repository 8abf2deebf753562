/*
 * Counts scaled time at double rate: after 3 seconds it rises at 230 units per second, and after 5
 * seconds it destroys itself, and its parent too if iMustKillMyParent is set.
 */
using UnityEngine;

public class TutorSc : MonoBehaviour {
	private float t = 0f;
	public bool iMustKillMyParent = false;
	void Update () {
		if (Time.timeScale > 0f){
			t += Time.deltaTime * 2f;
			if (t > 6f){transform.localPosition += new Vector3(0f, 230f * Time.deltaTime, 0f);}
			if (t > 10f){
				if (iMustKillMyParent)
					Destroy(this.transform.parent.gameObject);
				Destroy(this.gameObject);
			}
		}
	}
}
