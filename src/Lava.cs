/*
 * Acts on whatever enters its trigger. The player takes lava damage, and the objects named Zark
 * and Pone_0 are moved to the respawn point and damaged through Zark.RecieveDamage. Anything
 * tagged Enemy is destroyed.
 */
using UnityEngine;

public class Lava : MonoBehaviour
{
    public int Damage = 1;
    public Transform PitPoint;

    private void Update()
    {
        // Retried every frame until an object tagged ResPoint exists; while none does, reading
        // transform on the null result throws and the catch skips it.
        if (PitPoint == null)
        {
            try
            {
                PitPoint = GameObject.FindGameObjectWithTag("ResPoint").transform;
            } catch {}
        }
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {

        if (collider.gameObject == GameObject.Find("Player"))
        {
            Player.RecieveDamageFromLava();
        }

        if (collider.gameObject == GameObject.Find("Zark"))
        {
            collider.gameObject.transform.position = new Vector3(PitPoint.position.x, PitPoint.position.y, PitPoint.position.z);
            Zark.RecieveDamage(Damage);
        }
        if (collider.gameObject == GameObject.Find("Pone_0"))
        {
            collider.gameObject.transform.position = new Vector3(PitPoint.position.x, PitPoint.position.y, PitPoint.position.z);
            Zark.RecieveDamage(Damage);
        }

        if (collider.gameObject.CompareTag("Enemy"))
        {
            Debug.Log("ss");
            Destroy(collider.gameObject);
        }
    }
}
