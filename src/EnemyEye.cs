/*
 * An eye turret that turns toward the player, blinks at random and fires when it has a clear line
 * of sight. Each frame it counts down a blink timer and a fire cooldown, rotates its sprite, and
 * casts a 20-unit ray at the player. If the first hit is the player and the cooldown is over, it
 * sets the bullet prefab's vertical flag from BulletUp, spawns a bullet, blinks and restarts the
 * cooldown at TimerAdefault.
 */
using UnityEngine;

public class EnemyEye : MonoBehaviour
{
    private GameObject target;
    public float ang;
    private float TimerS;
    /// <summary>
    /// Starting at -1 lets the first clear sight fire at once.
    /// </summary>
    public float TimerA = -1f;
    public float TimerAdefault = 3f;
    public bool BulletUp;

    private Animator _animatorController;
    [SerializeField] private Transform Bullet;
    private RaycastHit2D hit;


    // Start is called before the first frame update()
    void Start()
    {
        _animatorController = GetComponent<Animator>();
        try
        {
            target = GameObject.FindWithTag("Player");
        }
        catch
        {

        }
        

        // Random.Range(0, 100) % 10 gives a whole number of seconds from 0 to 9 before the next
        // blink.
        TimerS = Random.Range(0, 100) % 10;

    }

    private void Update()
    {
        if (TimerS > 0)
        {
            TimerS -= Time.deltaTime;
        }
        else
        {
            TimerS = Random.Range(0, 100) % 10;
            _animatorController.Play("EyeBlink");
        }

        if (TimerA > 0)
        {
            TimerA -= Time.deltaTime;
        }


        // Поворот морды:
        Vector3 diff = target.transform.position - transform.position;
        // Adding 90 turns the sprite, drawn facing down, toward the player.
        ang = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg + 90;
        transform.rotation = Quaternion.AngleAxis(ang, Vector3.forward);

        // Выстрелы
        Vector2 direction = target.transform.position - transform.position;
        // Only the first collider along the ray counts, so anything between the eye and the player
        // blocks the shot.
        hit = Physics2D.Raycast(transform.position, direction, 20f);

        if ( hit.collider != null )
        {
            if ( hit.collider.gameObject == target && TimerA <= 0 )
            {
                try
                {
                    if ( BulletUp )
                    {
                        // The flag is set on the prefab itself, so each copy spawned afterwards
                        // carries it; if the prefab has no Enemy1_Bullet, the catch skips this and
                        // the bullet still spawns.
                        Bullet.GetComponent<Enemy1_Bullet>().StartVertical = true;
                    }
                    else
                    {
                        Bullet.GetComponent<Enemy1_Bullet>().StartVertical = false;
                    }
                }
                catch
                {

                }
                Instantiate( Bullet, new Vector3( transform.position.x , transform.position.y, transform.position.z ), Quaternion.identity );
                TimerS = Random.Range( 0, 100 ) % 10;
                _animatorController.Play( "EyeBlink" );
                TimerA = TimerAdefault;
            }
        }
        else
        {
            
        }
    }
}
