/*
 * Tracks what the attached trigger is touching, for other code to read from colobj and coltag. A
 * food or Nektar contact is held for 1.2 seconds through freezet, and it is dropped once it is
 * more than 11 units away.
 */
using UnityEngine;


public class PlayerTriggerCollider : MonoBehaviour {
    public string coltag;
    public GameObject colobj;
    public float freezet = 0f;
    public float d;
    void Update(){
        freezet -= Time.deltaTime;
        if (freezet < 0f){
            freezet = 0f;
        } else {
            if (freezet >= 0f){
                if (coltag == "food" || coltag == "Nektar"){
                    if (colobj != null){
                        d = Vector3.Distance(colobj.transform.position, transform.position);
                        if (d > 11){
                            freezet = 0f;
                            colobj = null;
                            coltag = "null";
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Every overlapping collider except those on layer 12 or tagged ally or neutral overwrites the
    /// stored contact, so with several overlaps the last one reported wins.
    /// </summary>
    void OnTriggerStay(Collider col){

        if (col.gameObject != null)
        {
            if (col.gameObject.layer != 12)
            {
                if (col.CompareTag("ally") == false)
                {
                    if (col.CompareTag("neutral") == false)
                    {
                        colobj = col.gameObject;
                        coltag = col.gameObject.tag;
                        if (coltag == "food" || coltag == "Nektar")
                        {
                            freezet = 1.2f;
                        }
                    }
                }
            }
        }

    }
    /// <summary>
    /// Leaving a food, Animal, water or Nektar collider clears the contact; other tags stay until
    /// they are replaced.
    /// </summary>
    void OnTriggerExit(Collider col){
        if (col.CompareTag("food") || col.CompareTag("Animal") || col.CompareTag("water") || col.CompareTag("Nektar")){
            colobj = null; coltag = null;
        }
    }
}
