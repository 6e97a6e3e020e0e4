/*
 * Damages the player while any of several check points overlaps them. Each physics step it casts a
 * circle of PlayerDRadius on whatIsPlayer at every PlayerDChecks transform. If the Player-tagged
 * object is among the hits and Active is set, it deals Damage.
 */
using UnityEngine;

public class BigSpike : MonoBehaviour {
    [SerializeField]
    private int Damage = 2;
    [SerializeField]
    private Transform[] PlayerDChecks;
    [SerializeField]
    private LayerMask whatIsPlayer;

    private bool IsPlayerD;
    [SerializeField]
    private float PlayerDRadius = 0.25f;
    public bool Active = true;
    private GameObject target;
    private void Start() {
        // The target is looked up once, so a Player-tagged object created after Start is not
        // matched.
        target = GameObject.FindGameObjectWithTag("Player");
    }
    private void FixedUpdate()
    {
        IsPlayerD = isPlayerD();
        if(IsPlayerD && Active)
        {
            try
            {
                // This runs on every physics step while the overlap lasts. If Player.RecieveDamage
                // throws, Zark.RecieveDamage is tried instead, and a second failure is ignored.
                Player.RecieveDamage(Damage);
            }
            catch 
            {
                try
                {
                    Zark.RecieveDamage(Damage);
                }
                catch
                {

                }
            }
        }
    }
    private bool isPlayerD()
    {
        foreach (Transform PlayerDCheck in PlayerDChecks)
        {
            Collider2D[] colliders = Physics2D.OverlapCircleAll(PlayerDCheck.position, PlayerDRadius, whatIsPlayer);
            for (int i = 0; i < colliders.Length; i++)
            {
                if (colliders[i].gameObject == target)
                {
                    return true;
                }
            }
        }
        return false;
    }
}
