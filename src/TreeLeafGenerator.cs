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
            // Random.Range(10, 100) gives 10..99, so vel is spread over -0.8..0.98.
            float vel = Random.Range(10, 100) / 50f - 1;
            Instantiate(Leaf, new Vector3(transform.position.x + vel, transform.position.y + 3.5f + vel, transform.position.z), Quaternion.identity);
            // Next spawn after 2.02 to 3.8 seconds, the longer the lower vel is.
            TimerL = 3.0f - vel;
        }
        else
        {
            TimerL -= Time.deltaTime;
        }
    }
}
