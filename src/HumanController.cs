using UnityEngine;

/// <summary>
/// A human sent toward a food runs at it each frame. On reaching it, it raises Gotcha once and
/// calms.
/// </summary>
public class HumanController : MonoBehaviour {
	public float speed = 1f;
	public bool isTriggered;
	public event System.Action Gotcha;
	Transform target;

	public void RunTowards(Transform food) {
		target = food;
		isTriggered = true;
	}

	public void Calm() {
		isTriggered = false;
	}

	void Update () {
		if (!isTriggered)
			return;
		float distance = Vector3.Distance(transform.position, target.position);
		float step = speed * Time.deltaTime;
		if (distance < step) {
			transform.position = target.position;
			Calm();
			Gotcha();
		} else {
			transform.position += (target.position - transform.position) * (step / distance);
		}
	}
}
