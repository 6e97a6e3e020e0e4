/*
 * Turns on one of 41 child heart objects per boss life, reading the count from the first
 * BossDamageReceiver found in the scene.
 */
using UnityEngine;

public class LivesBarBoss : MonoBehaviour
{
    public BossDamageReceiver boss;
    private Transform[] hearts = new Transform[41];

    private void Update()
    {
        // While no boss is set, each frame searches for one and caches the first 41 children of
        // this object.
        if (boss == null)
        {
            boss = (BossDamageReceiver)FindObjectOfType(typeof(BossDamageReceiver));

            for (int i = 0; i < hearts.Length; i++)
            {
                hearts[i] = transform.GetChild(i);
            }
        }
    }

    public void Refresh()
    {
        for (int i = 0; i < hearts.Length; i++)
        {
            // Refresh reads boss.Lives, so it needs boss to be set. With Lives = 12, hearts 0 to
            // 11 are shown.
            if (i < boss.Lives)
                hearts[i].gameObject.SetActive(true);
            else
                hearts[i].gameObject.SetActive(false);
        }
    }
}
