/*
 * A switch that counts down its lives as it is shot, showing one sprite per remaining life. Each
 * hit takes one life whatever the damage and delays regeneration by TimerInactiveLong; between
 * hits Update restores one life every TimerInactive. At zero lives the switch activates: the act
 * objects toggle, and with globalSwitchActivator the boss-room flags turn on. With
 * FullDeactivation, it toggles the act objects back after TimerFullInactive and resumes.
 */
using UnityEngine;

public class BulletReceiver : MonoBehaviour
{
    private SpriteRenderer MainSprite;
    [SerializeField] private int maxlives = 5;
    [SerializeField] private int point = 1;
    [SerializeField] private GameObject Death = null;
    [SerializeField] private float TimerS;

    [SerializeField] private bool FullDeactivation;
    [SerializeField] private bool FullActivation;
    [SerializeField] private Sprite[] SpriteS = null;
    [SerializeField] private GameObject[] act = null;
    [SerializeField] private float TimerInactiveLong = 1f;
    [SerializeField] private float TimerInactive = 0.5f;
    [SerializeField] private float TimerFullInactive = 5f;
    [SerializeField] private float ang;
    [SerializeField] private int lives;
    [SerializeField] private bool globalSwitchActivator;

    public int Lives
    {
        set
        {
            // Caps regeneration: at maxlives 5, adding 1 to a full 5 is ignored.
            if (value < maxlives+1)
            {
                lives = value;
            }
        }
        get
        {
            return lives;
        }
    }

    public void Receive(int dmg)
    {
        // Once activated, the switch ignores hits until it resets.
        if (FullActivation) return;
        // The dmg argument is not used; every hit removes exactly one life.
        Lives = Lives - 1;
        ImageChanger();

        if (Lives <= 0)
        {
            Activate();
        }
        else
        {
            // Example: a hit at 3 lives leaves 2, waits 1 second, then restores one life every 0.5
            // seconds.
            TimerS = TimerInactiveLong;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Lives begin full.
        lives = maxlives;
        MainSprite = GetComponent<SpriteRenderer>();
        ImageChanger();
    }

    private void Activate()
    {
        FullActivation = true;
        foreach(GameObject g in act)
        {
            g.SetActive(!g.activeSelf);
        }
        TimerS = TimerFullInactive;
        if (globalSwitchActivator == true)
        {
            Global.BossRoom = true;
            Global.BW = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!FullActivation)
        {
            if (TimerS > 0)
            {
                TimerS -= Time.deltaTime;
            }
            else
            {
                Lives+=1;
                ImageChanger();
                TimerS = TimerInactive;
            }
        }
        else
        {
            // Without FullDeactivation, an activated switch stays on and Update does nothing more.
            if (FullDeactivation)
            {
                if (TimerS > 0)
                {
                    TimerS -= Time.deltaTime;
                }
                else
                {
                    FullActivation = false;
                    foreach (GameObject g in act)
                    {
                        g.SetActive(!g.activeSelf);
                    }
                    // The reset gives back a single life, from 0 to 1, and the normal regeneration
                    // refills the rest.
                    Lives += 1;
                    ImageChanger();
                    TimerS = TimerInactive;
                }
            }
            
        }
    }

    private void ImageChanger()
    {
        // Sprite index is 5 - Lives % 6: 5 lives show sprite 0 and 0 lives show sprite 5, so six
        // sprites cover lives 0 to 5.
        int g = 5 - Lives % 6;
        MainSprite.sprite = SpriteS[g];
        
    }
}
