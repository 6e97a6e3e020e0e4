/*
 * Heals the player by one and removes itself when the player touches it below full lives; Res
 * blocks a second heal before destruction takes effect.
 */
using UnityEngine;

public class Heart : MonoBehaviour
{
    bool Res;

    private void OnTriggerEnter2D(Collider2D collider)
    {
        Player _player = collider.GetComponent<Player>();
        if ((collider.gameObject ==
             GameObject.Find("Player")) && (_player.Lives != _player.maxlives))
        {
            if (Res == false)
            {
                Res = true;
                Player.RecieveHP(1);
            }

            Destroy(gameObject);
        }
    }
}
