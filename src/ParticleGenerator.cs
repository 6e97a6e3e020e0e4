/*
 * Spawns Particle0 and Particle1 in turn, at a random horizontal offset. It sets each one's
 * FallingParticle.S to this generator, so both prefabs need that component.
 */
using UnityEngine;

public class ParticleGenerator : MonoBehaviour
{
    [SerializeField]
    private GameObject Particle0;

    [SerializeField]
    private GameObject Particle1;

    private float TimerL;

    private bool r;

    void Start()
    {

    }

    void Update()
    {
        if (TimerL <= 0)
        {
            // Random.Range with ints gives 10 to 99, so the offset is -0.8 to 0.98.
            float i = Random.Range(10, 100)/50f - 1f;
            if (!r)
            {
                GameObject obj = Instantiate(Particle0, new Vector3(transform.position.x + i, transform.position.y, transform.position.z), Quaternion.identity);
                r = true;
                obj.GetComponent<FallingParticle>().S = gameObject;
            }
            else
            {
                GameObject obj = Instantiate(Particle1, new Vector3(transform.position.x + i, transform.position.y, transform.position.z), Quaternion.identity);
                r = false;
                obj.GetComponent<FallingParticle>().S = gameObject;
            }
            // The same random value sets the delay, 1.02 to 2.8 seconds. A spawn further right is
            // followed by a shorter wait.
            TimerL = 2 - i;
        }
        else
        {
            TimerL -= Time.deltaTime;
        }
    }
}
