/*
 * Moves a projectile along x at MovingSpeed for five seconds and then destroys it. Each frame,
 * isEnemy also checks circles around every AttackChecks transform on the whatIsEnemy layers. An
 * Enemy-tagged object gets Bullet_Damage through DamageReceiver and BossDamageReceiver. A
 * BulletReceiver-tagged object gets it through BulletReceiver. When DestroyAfterDamage is set, the
 * bullet is destroyed on that hit.
 */
using UnityEngine;

public class Zark_Bullet : MonoBehaviour
{
    private GameObject target;
    private Rigidbody2D _rigidbody;
    private float ang;
    private int minus = 0;
    private float TimerE;

    public float MovingSpeed = 4.0f;
    public bool DestroyAfterDamage = true;

    [SerializeField]
    private Transform[] AttackChecks;
    [SerializeField]
    private float AttackRadius = 0.5f;
    [SerializeField]
    private LayerMask whatIsEnemy;
    public int Bullet_Damage = 1;

    GameObject LastTarget;

    private void Start()
    {

        try
        {
            target = GameObject.Find("Player");
        }
        catch
        {
            Destroy(gameObject);
        }
        _rigidbody = GetComponent<Rigidbody2D>();

        // Lifetime in seconds. Update counts it down and destroys the bullet once it reaches zero
        // or below.
        TimerE = 5;

    }

    private void Update()
    {
        // The hit check runs before the move, so this frame's test uses the position reached last
        // frame.
        isEnemy();

        if (TimerE > 0)
        {
            // The sign of the rotation quaternion's z component picks the direction. Positive
            // sends the bullet toward negative x, and zero or negative toward positive x.
            if(this.transform.rotation.z > 0)
            {
                minus = -1;
            }
            else
            {
                minus = 1;
            }
           

            // The target point is 70 units ahead, so MoveTowards steps MovingSpeed * deltaTime
            // along x each frame. With the default speed of 4 that is 20 units over the five
            // second life, so the target point is never reached.
            this.transform.position = Vector3.MoveTowards(this.transform.position, new Vector3(this.transform.position.x + 70 * minus, this.transform.position.y, this.transform.position.z), MovingSpeed * Time.deltaTime);
            TimerE -= Time.deltaTime;
        }
        else
        {
            Destroy(this.gameObject);
        }

    }

    private bool isEnemy()
    {
        foreach (Transform check in AttackChecks)
        {
            Collider2D[] colliders = Physics2D.OverlapCircleAll(check.position, AttackRadius, whatIsEnemy);
            for (int i = 0; i < colliders.Length; i++)
            {
                if (colliders[i].gameObject.CompareTag("Enemy"))
                {
                    Debug.Log("ss");
                    target = colliders[i].gameObject;
                    // LastTarget keeps the last object damaged, so a bullet that survives impact
                    // hits the same object only once, but can hit it again after touching another.
                    if (LastTarget != target)
                    {
                        // The receiver types are tried in turn. A missing component throws and the
                        // empty catch skips it, so an object with both receivers has both Receive
                        // calls made.
                        try
                        {
                            target.GetComponent<DamageReceiver>().Receive(Bullet_Damage);
                        }
                        catch
                        {
                        }
                        try
                        {
                            target.GetComponent<BossDamageReceiver>().Receive(Bullet_Damage);
                        }
                        catch
                        {
                        }
                    
                        LastTarget = target;
                        if (DestroyAfterDamage)
                        {
                            Destroy(gameObject);
                        }
                    }
                    // Returns on the first matching collider, so at most one object is handled per
                    // frame. This holds even when that object equals LastTarget and takes no
                    // damage.
                    return true;
                }
                // Enemy is tested before BulletReceiver for each collider, and a collider with
                // neither tag is passed over.
                if (colliders[i].gameObject.CompareTag("BulletReceiver"))
                {
                    Debug.Log("ss");
                    target = colliders[i].gameObject;
                    if (LastTarget != target)
                    {
                        try
                        {
                            target.GetComponent<BulletReceiver>().Receive(Bullet_Damage);
                        }
                        catch
                        {
                        }
                        LastTarget = target;
                        if (DestroyAfterDamage)
                        {
                            Destroy(gameObject);
                        }
                    }
                    return true;
                }
            }
        }
        return false;
    }
}
