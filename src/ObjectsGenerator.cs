/*
 * While Active, spawns a random prefab from Objects at short, jittered intervals. Every NButton-th
 * spawn is BossButton instead.
 */
using UnityEngine;

public class ObjectsGenerator : MonoBehaviour
{
    [SerializeField]
    private float GenerateTime = 5;

    [SerializeField]
    private GameObject[] Objects;

    [SerializeField]
    private GameObject BossButton;

    [SerializeField]
    private int NButton = 5;

    /// <summary>
    /// Time left until the next spawn. The starting value sets the first delay, and 0 spawns on the
    /// first active frame.
    /// </summary>
    [SerializeField]
    private float TimerL;

    private int N;

    public bool Active;

    void Start()
    {
        N = 0;
    }

    void Update()
    {
        if (Active)
        {
            if (TimerL <= 0)
            {
                // Random.Range with ints returns 10 to 99, so r is between -0.8 and 0.98.
                float r = Random.Range(10, 100)/50f - 1f;
                // N counts normal spawns since the last button. With NButton 5, four objects
                // spawn, then a button, then the count restarts.
                if (N != NButton-1)
                {
                    int i = Random.Range(0, Objects.Length);
                    Instantiate(Objects[i], new Vector3(transform.position.x + 0.1f, transform.position.y, transform.position.z + 0.01f), Quaternion.identity);
                    N++;
                }
                else
                {
                    Instantiate(BossButton, new Vector3(transform.position.x + 0.1f, transform.position.y, transform.position.z + 0.01f), Quaternion.identity);
                    N = 0;
                }
                

                // With GenerateTime 5, the next spawn comes 4.02 to 5.8 seconds later.
                TimerL = GenerateTime - r;
            }
            else
            {
                TimerL -= Time.deltaTime;
            }
        }
    }
}
