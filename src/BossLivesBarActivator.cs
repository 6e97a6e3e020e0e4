/*
 * Toggles every LivesBarBoss object once when Global.BossRoom turns on and again when it turns
 * off, with Active recording which change was last handled.
 */
using UnityEngine;

public class BossLivesBarActivator : MonoBehaviour {
    [SerializeField]
    private GameObject[] LivesBarBoss;
    private bool Active;
    void Start()
    {
    }

    void Update()
    {
        if(Global.BossRoom && Active == false)
        {
            Active = true;
            foreach (GameObject i in LivesBarBoss)
            {
                // Each object's own state is inverted, so one that starts inactive shows during
                // boss rooms and one that starts active hides.
                i.SetActive(!i.activeSelf);
            }
        }
        else
        {
            if(!Global.BossRoom && Active == true)
            {
                Active = false;
                foreach (GameObject i in LivesBarBoss)
                {
                    i.SetActive(!i.activeSelf);
                }
            }
        }
    }
}
