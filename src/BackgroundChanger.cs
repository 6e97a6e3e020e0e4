/*
 * When the object named Player enters this trigger, activates every object in BackgroundChangerON
 * and deactivates every object in BackgroundChangerOFF.
 */
using UnityEngine;

public class BackgroundChanger : MonoBehaviour {
    [SerializeField]
    private GameObject[] BackgroundChangerON;
    [SerializeField]
    private GameObject[] BackgroundChangerOFF;
    private void OnTriggerEnter2D(Collider2D collider)
    {
        // Nothing latches after the first match, so the switch runs again on every entry.
        if (collider.gameObject == GameObject.Find("Player")){
            foreach (GameObject i in BackgroundChangerON)
            {
                i.SetActive(true);
            }
            foreach (GameObject i in BackgroundChangerOFF)
            {
                i.SetActive(false);
            }
        }
    }
}
