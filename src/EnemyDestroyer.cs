using UnityEngine;

/// <summary>
/// Removes this object once the player stays more than Range units away on either axis.
/// </summary>
public class EnemyDestroyer : MonoBehaviour
{
    private Transform target;
    private float TimerD;
    private float Range;

    
    // Start is called before the first frame update
    void Start()
    {
        TimerD = 0.5f;
        Range = 100;
        target = GameObject.FindGameObjectWithTag("Player").transform;
    }

    // Update is called once per frame
    void Update()
    {
        if (target != null)
        {
            // The box is 100 units in each direction, making a 200 by 200 square around the
            // object.
            if (target.position.x < gameObject.transform.position.x - Range || target.position.x > gameObject.transform.position.x + Range ||
                target.position.y < gameObject.transform.position.y - Range || target.position.y > gameObject.transform.position.y + Range)
                {
                    // TimerD is never reset, so half a second in total spent out of range, not in
                    // a row, is enough.
                    if (TimerD > 0)
                    {
                        TimerD -= Time.deltaTime;
                    }
                    else
                    {
                        Destroy(gameObject);
                    }
                }
        }
        
    }
}
