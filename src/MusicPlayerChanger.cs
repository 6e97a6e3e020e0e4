/*
 * Cross-fades between two MusicPlay_BW players when the player enters this trigger. Each Repeater
 * call raises MusicPlayer0's volume_adjuster toward 1 and lowers MusicPlayer1's toward 0 by the
 * frame time, so a full fade takes about one second. The change flag keeps Update calling Repeater
 * until both values hit their limits. Entering also clears the change flag of MusicPlayerChanger2,
 * so a second changer stops its own fade.
 */
using UnityEngine;

public class MusicPlayerChanger : MonoBehaviour
{
    [SerializeField]
    private GameObject MusicPlayer0;
    [SerializeField]
    private GameObject MusicPlayer1;
    [SerializeField]
    private GameObject MusicPlayerChanger2;

    public bool change;

    void OnTriggerEnter2D(Collider2D collider)
    {
        // Matches only the object named Player in the scene.
        if (collider.gameObject == GameObject.Find("Player"))
        {
            Repeater();
            if (MusicPlayerChanger2 != null)
            {
                MusicPlayerChanger2.GetComponent<MusicPlayerChanger>().change = false;
            }
        }
    }

    void Update()
    {
        // The exact checks against 0 and 1 work because Repeater clamps to those values.
        if (MusicPlayer1.GetComponent<MusicPlay_BW>().volume_adjuster != 0 || MusicPlayer0.GetComponent<MusicPlay_BW>().volume_adjuster != 1)
        {
            if (change)
            {
                Repeater();
            }
        }
        else
        {
            change = false;
        }
    }


    void Repeater()
    {
        if (MusicPlayer0.GetComponent<MusicPlay_BW>().volume_adjuster < 1)
        {
            // Can go just past 1 for one frame, for example 0.99 + 0.02 = 1.01. The next call sets
            // it to exactly 1.
            MusicPlayer0.GetComponent<MusicPlay_BW>().volume_adjuster += Time.deltaTime; 
        }
        else
        {
            MusicPlayer0.GetComponent<MusicPlay_BW>().volume_adjuster = 1;
        }
        if (MusicPlayer1.GetComponent<MusicPlay_BW>().volume_adjuster > 0)
        {
            MusicPlayer1.GetComponent<MusicPlay_BW>().volume_adjuster -= Time.deltaTime;
        }
        else
        {
            MusicPlayer1.GetComponent<MusicPlay_BW>().volume_adjuster = 0;
        }
        change = true;
    }
}
