/*
 * Runs the first boss fight while the player is inside its trigger and the boss is alive. During
 * the fight it switches on conveyors and object generators, and the spike presses one every four
 * seconds. It also zooms the camera out to CamSizeChange, scales the backgrounds to match and
 * points the camera at Target2. When the player leaves or the boss dies, everything is switched
 * off and the camera size, target and background scales ease back. getDamage lowers lives,
 * refreshes both bars, bursts explosions around Eye and speeds up the conveyors; reaching zero
 * sets Global.FirstBossDeath.
 */
using UnityEngine;

public class FirstBoss : MonoBehaviour
{
    [SerializeField] private GameObject MainCamera;
    private Camera MainCamera_Camera;
    [SerializeField] private int lives;
    [SerializeField] public int maxlives = 6;
    private LivesBarBoss livesbarboss;
    private LivesBarBossEmpty livesbarbossempty;
    [SerializeField] private GameObject Target2;
    /// <summary>
    /// Zoom to return to after the fight; it starts at 6 and is lowered to the camera's size if
    /// that is smaller.
    /// </summary>
    private float CamSize = 6;
    [SerializeField] private float CamSizeChange = 12f;
    /// <summary>
    /// Set when the player enters the trigger and cleared only when a living player leaves, so a
    /// dead player keeps the fight on.
    /// </summary>
    bool change = false;
    bool BackChange = false;
    bool HealthSet = false;
    /// <summary>
    /// Camera mode saved before the fight sets Global.CameraType to 1; it is written back every
    /// frame outside the fight.
    /// </summary>
    private int CamMode;
    private float SizeDifference;
    [SerializeField] private GameObject[] Background;
    [SerializeField] private Conveyor[] Conveyors;
    [SerializeField] private ObjectsGenerator[] ObjectsGenerators;
    [SerializeField] private SpikePress[] SpikePresss;
    [SerializeField] private float[] BackXSize;
    [SerializeField] private float[] BackYSize;
    private int N;
    private int N_Spike;
    private float TimerSpike;
    [SerializeField] private GameObject Eye;
    [SerializeField] private GameObject Explosion;

    public int Lives
    {
        get { return lives; }
        set
        {
            // Values above maxlives are ignored; any lower value is accepted.
            if (value < maxlives + 1)
            {
                lives = value;
                livesbarboss.Refresh();
                livesbarbossempty.Refresh();
            }
        }
    }


    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject == GameObject.Find("Player"))
        {
            change = true;
        }
    }

    void Start()
    {
        // Stored background scales start at 0.1, so the first fight frame replaces them with each
        // background's real scale.
        BackXSize = new float[Background.Length];
        BackYSize = new float[Background.Length];
        for (int i = 0; i < Background.Length; i++)
        {
            BackXSize[i] = 0.1f;
            BackYSize[i] = 0.1f;
        }

        N_Spike = 0;
    }

    void Update()
    {
        MainCamera_Camera = MainCamera.GetComponent<Camera>();
        if ((change == true) && (Global.FirstBossDeath == false))
        {
            foreach (Conveyor c in Conveyors)
            {
                c.Active = true;
            }

            foreach (ObjectsGenerator c in ObjectsGenerators)
            {
                c.Active = true;
            }

            // TimerSpike starts at 0, so the first press turns on at once and each next one 4
            // seconds later; with three presses they start at about 0, 4 and 8 s.
            if (N_Spike != SpikePresss.Length && TimerSpike <= 0)
            {
                (SpikePresss[N_Spike]).Active = true;
                TimerSpike = 4f;
                N_Spike++;
            }
            else
            {
                TimerSpike -= Time.deltaTime;
            }

            Global.BossRoom = true;
            // If a bar is not found, calling Refresh on null throws; the catch then leaves
            // HealthSet false and the setup is retried next frame.
            try
            {
                if (HealthSet == false)
                {
                    lives = maxlives;
                    livesbarboss = FindObjectOfType<LivesBarBoss>();
                    livesbarboss.Refresh();
                    livesbarbossempty = FindObjectOfType<LivesBarBossEmpty>();
                    livesbarbossempty.Refresh();
                    HealthSet = true;
                }
            }

            catch
            {
                HealthSet = false;
            }

            if (MainCamera_Camera.orthographicSize < CamSize)
            {
                CamSize = MainCamera_Camera.orthographicSize;
            }

            // Ratio of the normal zoom to the fight zoom, e.g. 6 / 12 = 0.5; dividing the stored
            // scales by it doubles each background so it fills the wider view.
            SizeDifference = CamSize / CamSizeChange;
            if (BackChange == false)
            {
                N = 0;
                foreach (GameObject background in Background)
                {
                    if (BackXSize[N] < background.transform.localScale.x)
                    {
                        BackXSize[N] = background.transform.localScale.x;
                    }

                    if (BackYSize[N] < background.transform.localScale.y)
                    {
                        BackYSize[N] = background.transform.localScale.y;
                    }

                    background.transform.localScale = new Vector3(BackXSize[N] / SizeDifference, BackYSize[N] / SizeDifference,
                        background.transform.localScale.z);
                    N++;
                }

                BackChange = true;
                // This runs only on the first fight frame, so CamMode keeps the mode from before
                // the fight rather than the 1 set here.
                CamMode = Global.CameraType;
                Global.CameraType = 1;
                MainCamera.GetComponent<CameraFollowScript>().target = Target2.transform;
            }

            // Grows by 5 units per second, e.g. from 6 to 12 in 1.2 s, then clamps.
            if (MainCamera_Camera.orthographicSize < CamSizeChange)
            {
                MainCamera_Camera.orthographicSize = MainCamera_Camera.orthographicSize + Time.deltaTime * 5f;
            }
            else
            {
                MainCamera_Camera.orthographicSize = CamSizeChange;
            }
        }
        else
        {
            foreach (Conveyor c in Conveyors)
            {
                c.Active = false;
            }

            foreach (ObjectsGenerator c in ObjectsGenerators)
            {
                c.Active = false;
            }

            foreach (SpikePress c in SpikePresss)
            {
                c.Active = false;
            }
            // The presses switch on again from the first one when the hero comes back.
            N_Spike = 0;

            Global.BossRoom = false;
            Global.CameraType = CamMode;
            if (BackChange == true)
            {
                N = 0;
                // Stays false only once every background is back to its stored size.
                BackChange = false;
                foreach (GameObject background in Background)
                {
                    // Only x is compared; once x falls below its stored value, both axes snap back
                    // together.
                    background.transform.localScale = new Vector3(background.transform.localScale.x - Time.deltaTime, background.transform.localScale.y - Time.deltaTime,
                        background.transform.localScale.z);
                    if (background.transform.localScale.x < BackXSize[N])
                    {
                        background.transform.localScale = new Vector3(BackXSize[N], BackYSize[N], background.transform.localScale.z);
                    }
                    else
                    {
                        BackChange = true;
                    }

                    N++;
                }

                MainCamera.GetComponent<CameraFollowScript>().target = GameObject.Find("Player").transform;
            }

            // Shrinks back at the same 5 units per second and clamps at CamSize.
            if (MainCamera_Camera.orthographicSize > CamSize)
            {
                MainCamera_Camera.orthographicSize = MainCamera_Camera.orthographicSize - Time.deltaTime * 5f;
            }
            else
            {
                MainCamera_Camera.orthographicSize = CamSize;
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collider)
    {
        if ((collider.gameObject == GameObject.Find("Player")
             && GameObject.Find("Player").GetComponent<Player>().Death == false))
        {
            change = false;
        }
    }

    /// <summary>
    /// Decrements lives directly rather than through the Lives setter, then refreshes the bars
    /// found during fight setup.
    /// </summary>
    public void getDamage()
    {
        lives--;
        livesbarboss.Refresh();
        livesbarbossempty.Refresh();
        // Five explosions are placed at fixed offsets around Eye, each one unit lower in z.
        Instantiate(Explosion, 
            new Vector3(Eye.transform.position.x + 0.1f, Eye.transform.position.y, Eye.transform.position.z - 1), 
            Quaternion.identity);
        Instantiate(Explosion, 
            new Vector3(Eye.transform.position.x - 1, Eye.transform.position.y + 0.7f, Eye.transform.position.z -1), 
            Quaternion.identity);
        Instantiate(Explosion, 
            new Vector3(Eye.transform.position.x + 1, Eye.transform.position.y - 1, Eye.transform.position.z -1), 
            Quaternion.identity);
        Instantiate(Explosion, 
            new Vector3(Eye.transform.position.x - 0.7f, Eye.transform.position.y - 1, Eye.transform.position.z -1), 
            Quaternion.identity);
        Instantiate(Explosion, 
            new Vector3(Eye.transform.position.x + 1, Eye.transform.position.y + 1.5f, Eye.transform.position.z -1), 
            Quaternion.identity);
        // Each hit makes every conveyor 1 faster, so the fight speeds up as the boss weakens.
        foreach (Conveyor c in Conveyors)
        {
            c.MovingSpeed +=1;
        }

        // At 0 the death flag is set, which sends the next Update into the shutdown branch.
        if (lives == 0)
        {
            Global.FirstBossDeath = true;
        }
    }
}
