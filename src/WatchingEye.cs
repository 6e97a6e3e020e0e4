/*
 * Turns this object toward the object named Player, but only while Global.BossRoom is set.
 */
using UnityEngine;

public class WatchingEye : MonoBehaviour {

    GameObject target;

    float ang;

	void Start () {
		try
        {
            target = GameObject.Find("Player");
        }
        catch
        {

        }
	}
	
	// Update is called once per frame
	void Update () {

        if (Global.BossRoom)
        {
            Vector3 dist = target.transform.position - transform.position;
            // A 45 degree offset is added to the direction angle before the object is rotated
            // around z.
            float angle = Mathf.Atan2(dist.y, dist.x) * Mathf.Rad2Deg + 45;
            transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }

    }
}
