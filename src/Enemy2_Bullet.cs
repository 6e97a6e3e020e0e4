/*
 * Moves a spawned projectile sideways at MovingSpeed for five seconds and then destroys it. It
 * damages the player or the other named characters it touches through static damage calls.
 */
using UnityEngine;

public class Enemy2_Bullet : MonoBehaviour
{
    public float MovingSpeed = 4f;
    public int Damage = 1;
    private GameObject target;
    private Rigidbody2D _rigidbody;
    float ang;
    private int minus;
    float TimerE;

    void Start()
    {
        try
        {
            target = GameObject.FindGameObjectWithTag("Player");
        }

        catch
        {
            Destroy(gameObject);
        }

        _rigidbody = GetComponent<Rigidbody2D>();
        TimerE = 5;
    }

    private void Update()
    {
        if (TimerE > 0)
        {
            // Direction comes from the z component of the rotation quaternion: a 180-degree turn
            // about z gives z = 1 and travel to the left, while no turn gives z = 0 and travel to
            // the right.
            if (transform.rotation.z > 0)
            {
                minus = -1;
            }
            else
            {
                minus = 1;
            }

            // The goal lies 70 units away, so MoveTowards simply advances by MovingSpeed times
            // deltaTime each frame along x.
            transform.position = Vector3.MoveTowards(transform.position,
                new Vector3(transform.position.x + 70 * minus, transform.position.y, transform.position.z),
                MovingSpeed * Time.deltaTime);
            TimerE -= Time.deltaTime;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D collider)
    { 
        Player _player = collider.GetComponent<Player>();
        if ((collider.gameObject ==
             GameObject.Find("Player")))
        {
            Player.RecieveDamage(Damage);
        }
        if ((collider.gameObject ==
             GameObject.Find("Zark")))
        {
            Zark.RecieveDamage(Damage);
        }
        if ((collider.gameObject ==
             GameObject.Find("Pone_0")))
        {
            Zark.RecieveDamage(Damage);
        }

    }
}
