/*
 * Rewrites the assigned Rigidbody2D's velocity to (VelSpeedX, VelSpeedY) every physics step,
 * holding it at that constant.
 */
using UnityEngine;

public class ObjectMovingVelocity : MonoBehaviour
{
    public Rigidbody2D nrig;
    public float VelSpeedX = 1f;
    public float VelSpeedY = 1f;
    void Start()
    {
    }
    void FixedUpdate()
    {
        nrig.velocity = new Vector2(VelSpeedX, VelSpeedY);
    }
}
