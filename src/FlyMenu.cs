using UnityEngine;

public class FlyMenu : MonoBehaviour {
	private Animator anim;
	// Use this for initialization
	void Awake () {
		// Both flags are set once here and nothing in this script clears them.
		anim=GetComponent<Animator>();
		anim.SetBool("MenuScene",true);
		anim.SetBool("CommandFly",true);
	}

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
