/*
 * Tracks what the flying object touches. Short downward raycasts report whether it can land and
 * whether food lies beneath it. A food aura trigger stores the nearest food until the trigger is
 * left. Touching an animal knocks the parent upward and damages the player.
 */
using UnityEngine;

public class FlyGame : MonoBehaviour {

	PlayerController pc;
	GameObject nearestFood;
	void Awake()
	{
		pc=FindObjectOfType<PlayerController>();
	}

	// Update is called once per frame
	void Update () {
	
	}

	public bool ReadyToLand()
	{
		if(Physics.Raycast(transform.position,Vector3.down,0.2f))
			return true;
		return false;
	}

	public GameObject UnderFood()
	{
		RaycastHit hit;
		if(Physics.Raycast(transform.position,Vector3.down,out hit,0.2f))
		{
			if(hit.collider.tag=="food")
			return hit.collider.gameObject;
		}
		return null;
	}

	public GameObject getNearestFood()
	{
		return nearestFood;
	}

	void OnTriggerEnter(Collider col)
	{
		if(col.tag=="Animal")
		{
			Vector3 dif=transform.parent.position-col.transform.position;
			// A negative y is mirrored so the knockback always pushes upward, never down. Example:
			// the parent is at y 3 and dif.y is 4, giving 7, so dif.y is cut to 2.
			if(dif.y<0)
				dif=new Vector3(dif.x,-dif.y,dif.z);
				if(transform.parent.position.y+dif.y>5)
					dif=new Vector3(dif.x,5-transform.parent.position.y,dif.z);
			transform.parent.Translate(dif);
			pc.healthCurrent-=45;
			pc.enemyHitTimer=10;
			pc.SoundPlay("soundPunch");
			GameObject.Find("FadeRed").GetComponent<FadeRed>().StartFade();
			Debug.Log("BASH");
		}
		if(col.tag=="foodAura")
		{
			nearestFood=col.gameObject;
		}

	}

	void OnTriggerExit(Collider col)
	{
		if(col.tag=="foodAura")
		{
			nearestFood=null;
		}

	}
}
