/*
 * Holds a GameManager reference; Start and Update are both empty.
 */
using UnityEngine;

public class iDontNeed : MonoBehaviour 
{
    public GameManager gm;

	void Start () 
    {
	
	}

    void Update()
    {
    }

}
