/*
 * Teleports the named hero objects to the object tagged ResPoint and damages them when they enter
 * this trigger, and destroys enemies that fall in. The return point is looked up each frame until
 * one exists.
 */
using UnityEngine;

public class DeathPit : MonoBehaviour
{
    public Transform PitPoint; //Точка возврата персонажа
    public int Damage = 1;   //Урон от ямы
    void Update()
    {
        if (PitPoint == null) {
            try
            {
                // With no ResPoint, .transform throws, and the empty catch leaves PitPoint null so
                // the lookup runs again next frame.
                PitPoint = GameObject.FindGameObjectWithTag("ResPoint").transform;
            }
            catch {
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collider){  //Отловка урона персонажем шипованной яммы
        // Match by name through a scene search on every trigger entry, not by tag.
        if (collider.gameObject == GameObject.Find("Player"))
        {
            collider.gameObject.transform.position = new Vector3(PitPoint.position.x, PitPoint.position.y, PitPoint.position.z);
            Player.RecieveDamage(Damage); 
        }

        if (collider.gameObject == GameObject.Find("Zark"))
        {
            collider.gameObject.transform.position = new Vector3(PitPoint.position.x, PitPoint.position.y, PitPoint.position.z);
            Zark.RecieveDamage(Damage);
        }

        // This object also takes its damage through Zark.
        if (collider.gameObject == GameObject.Find("Pone_0"))
        {
            collider.gameObject.transform.position = new Vector3(PitPoint.position.x, PitPoint.position.y, PitPoint.position.z);
            Zark.RecieveDamage(Damage);
        }
        // Enemies are destroyed with no damage or teleport.
        if (collider.gameObject.CompareTag("Enemy")) {
            Debug.Log("ss");
            Destroy(collider.gameObject);
        }
    } 
}
