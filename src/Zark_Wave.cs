/*
 * Moves a projectile along x the same way as the bullet and destroys it after five seconds. It
 * finds hits through OnTriggerEnter2D rather than overlap circles, so it reacts only to 2D trigger
 * entries. Only objects tagged Enemy are handled.
 */
using UnityEngine;

public class Zark_Wave : MonoBehaviour
{
    private GameObject target;
    private Rigidbody2D _rigidbody;
    private float ang;
    private int minus = 0;
    private float TimerE;

    public float MovingSpeed = 4.0f;
    public bool DestroyAfterDamage = true;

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

        TimerE = 5;

    }

    private void Update()
    {

        if (TimerE > 0)
        {
            // Positive quaternion z sends the wave toward negative x, otherwise toward positive x.
            // The direction is rechecked every frame.
            if(this.transform.rotation.z > 0)
            {
                minus = -1;
            }
            else
            {
                minus = 1;
            }
           

            this.transform.position = Vector3.MoveTowards(this.transform.position, new Vector3(this.transform.position.x + 70 * minus, this.transform.position.y, this.transform.position.z), MovingSpeed * Time.deltaTime);
            TimerE -= Time.deltaTime;
        }
        else
        {
            Destroy(this.gameObject);
        }

    }

    private void OnTriggerEnter2D(Collider2D collider)
    {

        if (collider.gameObject.CompareTag("Enemy"))
        {
            Debug.Log("ss");
            target = collider.gameObject;
            // LastTarget blocks another hit on the same object until a different Enemy has been
            // hit. This only matters when DestroyAfterDamage is false and the wave survives
            // contact.
            if(LastTarget != target)
            {
                // A target without this receiver throws here and the empty catch moves on. A
                // target with both receivers has both Receive calls made.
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
        }
    }
}
