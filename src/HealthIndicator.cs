/*
 * Draws a health bar as two pieces scaled to proc and 1-proc, with proc floored at zero. It turns
 * to face the camera every frame.
 */
using UnityEngine;

public class HealthIndicator : MonoBehaviour {

	GameObject cameraObject;
	public Transform ind,indb;
	public float proc;
	void Awake()
	{
		cameraObject=GameObject.Find("Camera");
	}

	// Update is called once per frame
	void Update () {
		if(proc<0)
			proc=0;
		ind.localScale=new Vector3(proc,1,1);
		indb.localScale=new Vector3(1-proc,1,1);

		transform.LookAt(cameraObject.transform.position);
	}
}
