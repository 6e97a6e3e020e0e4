/*
 * Holds the boss's lives, shows them on two boss life bars and ends the fight. Damage counts only
 * while Global.BossRoom is set. On the first frame that the room is active, Update fills the lives
 * and finds the bars. When the lives run out, Die toggles the act objects, spawns the death
 * effect, destroys the boss, clears the boss-room flags and sets ActivateFinal on the player's
 * ActivateFinalImage.
 */
using UnityEngine;

public class BossDamageReceiver : MonoBehaviour
{
    [SerializeField] public int maxlives = 10;
    [SerializeField] private int point = 10;
    [SerializeField] private GameObject Death = null;
    [SerializeField] private float ang;
    [SerializeField] private GameObject[] act = null;
    [SerializeField] private int lives;
    private bool HealthSet;

    private LivesBarBoss livesbarboss; 
    private LivesBarBossEmpty livesbarbossempty;

    public int Lives
    {
        set
        {
            // Values above maxlives are rejected, but negatives are accepted: 2 lives hit for 5
            // store -3.
            if (value < maxlives+1)
            {
                lives = value;
                // The setter refreshes both bars directly, so it relies on Update having found
                // them first.
                livesbarboss.Refresh();
                livesbarbossempty.Refresh();
            }
        }
        get
        {
            return lives;
        }
    }

    public void Receive(int dmg)
    {
        // A hit after the one that emptied the lives comes before the deferred Destroy; it is ignored.
        if (Global.BossRoom && Lives > 0)
        {
            Lives = Lives - dmg;
            livesbarboss.Refresh();
            livesbarbossempty.Refresh();
            if (Lives <= 0)
            {
                // Die runs once: the object is destroyed at the end of the frame and later hits skip this block.
                Die();
            }
            else
            {
            }
        }
        
    }

    private void Die()
    {
        foreach (GameObject g in act)
        {
            g.SetActive(!g.activeSelf);
        }

        if (Death != null)
        {
            // The death effect spawns at the boss's position, rotated ang degrees about z.
            Instantiate(Death, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.AngleAxis(ang, Vector3.forward));
        }

        

        Destroy(gameObject);
        // Clearing BossRoom stops any further Receive calls from counting.
        Global.BossRoom = false;
        Global.BW = false;

        GameObject.FindGameObjectWithTag("Player").GetComponent<ActivateFinalImage>().ActivateFinal = true;
    }

    

    void Update()
    {
        
        if (Global.BossRoom)
        {
            
            try
            {
                // Setup runs once; if a bar is not found yet, Refresh throws, the catch clears
                // HealthSet, and the next frame retries and refills lives to maxlives.
                if (!HealthSet)
                {
                    Debug.Log("START");
                    

                    lives = maxlives;

                    livesbarboss = FindObjectOfType<LivesBarBoss>();
                    livesbarboss.Refresh();
                    livesbarbossempty = FindObjectOfType<LivesBarBossEmpty>();
                    livesbarbossempty.Refresh();
                


                    HealthSet = true;
                    Debug.Log("ea");
                }
            }
            catch
            {
                HealthSet = false;
            }
                
            
        }
    }
}
