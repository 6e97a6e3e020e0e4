/*
 * Moves a body at a velocity derived at start from its offsets to _transformEnemy and
 * _transformCheckStop. When a check point overlaps a whatIsPoint collider other than the player,
 * the body snaps back to its starting offset from _transformEnemy. Both the horizontal speed and
 * the snap offset are multiplied by that transform's localScale.x times 0.1.
 */
using UnityEngine;

public class PlayerCheckMoving : MonoBehaviour {
    [SerializeField]
    private Transform[] CheckStops;
    [SerializeField]
    private LayerMask whatIsPoint;
    [SerializeField]
    private float checkRadius = 0.2f;
    bool IsCheckStop, IsPlatformPoint;
    private Rigidbody2D _rigidbody;
    [SerializeField]
    Transform _transformEnemy, _transformCheckStop;
    GameObject target;
    float x, y;
    public float MovingSpeedX, MovingSpeedY;
    /// <summary>
    /// x and y hold the starting offset from _transformEnemy. Example: scale x 10 and the body 2
    /// units right of the check stop give MovingSpeedX = -10*0.1*2 = -2. FixedUpdate multiplies by
    /// 10*0.1 again, for -2 units/s toward the stop. With scale -10 the two signs cancel, so the
    /// direction is the same. MovingSpeedY covers the vertical gap in one second.
    /// </summary>
    private void Start() {
        target = GameObject.Find("Player");
        _rigidbody = GetComponent<Rigidbody2D>();
        x = transform.position.x - _transformEnemy.position.x;
        y = transform.position.y - _transformEnemy.position.y;
        MovingSpeedX = (-_transformEnemy.localScale.x)*0.1f*(transform.position.x - _transformCheckStop.position.x);
        MovingSpeedY = _transformCheckStop.position.y - transform.position.y;
    }
    /// <summary>
    /// Velocity is rewritten every step. The snap on a stop hit teleports the body back, mirrored
    /// by the enemy's facing, so the motion repeats.
    /// </summary>
    void FixedUpdate()
    {
        IsCheckStop = isCheckStop();
        _rigidbody.velocity = new Vector2(MovingSpeedX*_transformEnemy.localScale.x * 0.1f, MovingSpeedY);
        if (IsCheckStop)
        {
            transform.position = new Vector3(_transformEnemy.position.x + x * _transformEnemy.localScale.x * 0.1f, _transformEnemy.position.y + y, transform.position.z);
        }
    }
    /// <summary>
    /// target is the player object, so the player never counts as a stop.
    /// </summary>
    private bool isCheckStop()
    {
        foreach (var CheckStop in CheckStops)
        {
            var collider2Ds = Physics2D.OverlapCircleAll(CheckStop.position, checkRadius, whatIsPoint);
            for (var i = 0; i < collider2Ds.Length; i++)
            {
                if (collider2Ds[i].gameObject != target)
                {

                    return true;
                }
            }
        }
        return false;
    }

}
