/*
 * Destroys its own object after TimerS seconds.
 */
using UnityEngine;

public class Particle : MonoBehaviour
{
    [SerializeField]
    private float TimerS = 1;

    void Start()
    {

    }

    void Update()
    {
        if (TimerS <= 0)
        {
            Destroy(gameObject);
        }
        else
        {
            TimerS -= Time.deltaTime;
        }
    }
}
