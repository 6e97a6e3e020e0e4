/*
 * Sets unsafezone on the Zark component of the object named Zark or Pone_0 while it overlaps this
 * trigger, and clears it when that object leaves.
 */
using UnityEngine;

public class UnsafeZoneActivator : MonoBehaviour {

    // Use this for initialization
    void Start () {

        

    }
	
	// Update is called once per frame
	void Update () {
        

    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        // Both names are looked up again on every contact. Zark keeps its respawn point where it
        // is while this flag is set.
        if (collider.gameObject == GameObject.Find("Zark")) collider.gameObject.GetComponent<Zark>().unsafezone = true;
        if (collider.gameObject == GameObject.Find("Pone_0")) collider.gameObject.GetComponent<Zark>().unsafezone = true;
    }
    private void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.gameObject == GameObject.Find("Zark")) collider.gameObject.GetComponent<Zark>().unsafezone = false;
        if (collider.gameObject == GameObject.Find("Pone_0")) collider.gameObject.GetComponent<Zark>().unsafezone = false;
    }
}
