using UnityEngine;

/// <summary>
/// Generic breakable: loses lives by damage and on death toggles linked objects and spawns a death
/// effect.
/// </summary>
public class DamageReceiver : MonoBehaviour
{
    [SerializeField] private int maxlives = 1;
    [SerializeField] private int point = 1;
    [SerializeField] private GameObject Death = null;
    [SerializeField] private float ang;
    [SerializeField] private GameObject[] act = null;
    [SerializeField] private int lives;

    public int Lives
    {
        set
        {
            // Values above maxlives are ignored, so lives can't be raised past the start.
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
        // A hit after the one that emptied the lives comes before the deferred Destroy; it is ignored.
        if (Lives <= 0) return;
        Lives = Lives - dmg;
        if (Lives <= 0)
        {
            Die();
        }
        else
        {

        }
    }

    // Start is called before the first frame update
    void Start()
    {
        lives = maxlives;
    }

    private void Die()
    {
        // Toggling means each linked object ends opposite to its starting state.
        foreach(GameObject g in act)
            g.SetActive(!g.activeSelf);

        if (Death != null)
        {
            Instantiate(Death, new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.AngleAxis (ang, Vector3.forward));
        }

        // Destroyed at the end of the frame; Receive skips Die for later hits in that frame.
        Destroy(gameObject);
    }
}
