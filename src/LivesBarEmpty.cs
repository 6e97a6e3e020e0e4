/*
 * Shows one empty heart slot per point of the player's maxlives, out of ten child objects. It
 * works the same way as LivesBar: Awake caches the Player and Zark components of the object tagged
 * Player and the first ten children, and Refresh shows or hides each child.
 */
using UnityEngine;

public class LivesBarEmpty : MonoBehaviour {
    public GameObject character;
    public Player characterP;
    public Zark characterZ;
    private Transform[] hearts = new Transform[10];

    private void Awake()
    {
        character = GameObject.FindGameObjectWithTag("Player");
        try {characterP = character.GetComponent<Player>();}
        catch {}
        try {characterZ = character.GetComponent<Zark>();}
        catch {}

        for (int i = 0; i < hearts.Length; i++)
        {
            hearts[i] = transform.GetChild(i);
        }
    }

    public void Refresh()
    {
        for (int i = 0; i < hearts.Length; i++)
        {
            // If reading characterP.maxlives throws, for example because no Player was cached, the
            // Zark value is used. A second failure leaves the slot unchanged.
            try
            {
                // With maxlives = 5, slots 0 to 4 are shown. Values above ten show all ten.
                if (i < characterP.maxlives)
                    hearts[i].gameObject.SetActive(true);
                else
                    hearts[i].gameObject.SetActive(false);
            }
            catch
            {
                try
                {
                    if (i < characterZ.maxlives)
                        hearts[i].gameObject.SetActive(true);
                    else
                        hearts[i].gameObject.SetActive(false);
                }
                catch {}
            }
        }
    }
}
