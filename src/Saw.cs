/*
 * Spins at speed degrees per physics step. On trigger entry it deals Damage to the objects named
 * Player, Zark or Pone_0 and destroys any Enemy-tagged collider.
 */
using UnityEngine;
public class Saw : MonoBehaviour
{
    [SerializeField]
    private float speed = 5;
    public int Damage = 1;
    void Start()
    {

    }
    void FixedUpdate()
    {
        // Rotation is applied per physics step, so its rate follows the fixed timestep rather than
        // the frame rate.
        transform.Rotate(new Vector3(0, 0, speed));
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject == GameObject.Find("Player")){
            Player.RecieveDamage(Damage);
        }
        if (collider.gameObject == GameObject.Find("Zark")){
            Zark.RecieveDamage(Damage);
        }
        // An object named Pone_0 also takes its damage through Zark.RecieveDamage.
        if (collider.gameObject == GameObject.Find("Pone_0")){
            Zark.RecieveDamage(Damage);
        }
        // Enemy-tagged objects are destroyed outright rather than damaged.
        if(collider.gameObject.CompareTag("Enemy")){
            Debug.Log("ss");
            Destroy(collider.gameObject);
        }
    }
}
