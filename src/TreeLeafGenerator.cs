using UnityEngine;

/// <summary>
/// Spawns a Leaf above this object at random intervals.
/// </summary>
public class TreeLeafGenerator : MonoBehaviour {

    [SerializeField] GameObject Leaf;

    float TimerL;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (TimerL <= 0)
        {
            // Integer division: Random.Range(10, 100) gives 10..99, divided by 50 gives 0 or 1, so
            // vel is only -1 or 0.
            float vel = Random.Range(10, 100) / 50 - 1;
            GameObject LeafIns = Instantiate(Leaf, new Vector3(transform.position.x + vel, transform.position.y + 3.5f + vel, transform.position.z), Quaternion.identity) as GameObject;
            // Next spawn after 4 seconds when vel is -1, or 3 when vel is 0.
            TimerL = 3.0f - vel;
        }
        else
        {
            TimerL -= Time.deltaTime;
        }
    }
}
