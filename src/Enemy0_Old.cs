/*
 * Drives a ground enemy on physics steps: each FixedUpdate refreshes overlap-circle flags for the
 * player, ground, ground ahead and moving platforms. It then either dashes at AttackSpeed in its
 * facing direction while the player is in its front probes, or wanders at random through MoveLeft
 * and MoveRight. Facing is held both in _directionState and in the sign of localScale.x, and the
 * move methods flip both together. The move methods read the platform flag and Rigidbody2D cached
 * by the most recent FixedUpdate.
 */
using UnityEngine;

public class Enemy0_Old : MonoBehaviour
{
    private enum DirectionState { Right, Left };
    private enum MoveState{ Idle, Attack, Walk}

    [Header("Speeds")]
    [SerializeField] private float WalkSpeed = 5f, AttackSpeed = 10f;


    private bool IsPlayer;
    private bool IsPlayerD;
    [SerializeField] private Transform[] PlayerChecks;
    [SerializeField] private Transform[] PlayerDChecks;
    [SerializeField] private float PlayerRadius = 0.25f, PlayerDRadius = 0.25f;

    [SerializeField] private Transform[] GroundChecks;
    [SerializeField] private Transform[] GroundCornerChecks;
    [SerializeField] private float groundRadius = 0.2f;
    [SerializeField] private float groundCornerRadius = 0.2f;
    [SerializeField] private LayerMask whatIsGround;
    /// <summary>
    /// Set by isMovingPlatform on a tagged hit and kept after the enemy leaves the platform, so it
    /// is meaningful only while IsMovingPlatform is true.
    /// </summary>
    private GameObject MovingPlatform;
    private Rigidbody2D MovingPlatform_rigidbody;
    [SerializeField] private float MovingPlatformRadius = 0.2f;
    private bool IsGrounded;
    private bool IsCornerGrounded;
    private bool IsMovingPlatform;

    private Transform _transform;
    int ost;

    MoveState _moveStateEnemy = MoveState.Idle;
    DirectionState _directionState = DirectionState.Right;

    private GameObject target;

    [SerializeField] private LayerMask whatIsPlayer;

    private Animator _animatorController;
    private Rigidbody2D _rigidbody;

    private float _walkTime;



    /// <summary>
    /// Turns right if needed, re-samples the corner probes, then sets only the horizontal velocity
    /// so the vertical speed is kept. With WalkSpeed 5 on a platform moving at 2 with ground ahead,
    /// x becomes 7. On that platform with no ground ahead, x becomes 2, so the enemy rides the
    /// platform. Off platforms with no ground ahead, x becomes 0.
    /// </summary>
    public void MoveRight()
    {
        if(_directionState == DirectionState.Left)
        {
            // Negating scale.x mirrors the object, and the enum is changed in the same step so the
            // two records of facing stay in agreement.
            _transform.localScale = new Vector3(-_transform.localScale.x, _transform.localScale.y, _transform.localScale.z);
                _directionState = DirectionState.Right;
        }

        IsCornerGrounded = isCornerGrounded();

            if(IsMovingPlatform){
                if (IsCornerGrounded)
                {
                    _rigidbody.velocity = new Vector2(WalkSpeed + MovingPlatform_rigidbody.velocity.x, _rigidbody.velocity.y);
                }
                else
                {
                    _rigidbody.velocity = new Vector2(MovingPlatform_rigidbody.velocity.x, _rigidbody.velocity.y);
                }
            }
            else if (IsCornerGrounded)
            {
                _rigidbody.velocity = new Vector2(WalkSpeed, _rigidbody.velocity.y);
            }
            else
            {
                _rigidbody.velocity = new Vector2(0, _rigidbody.velocity.y);
            }
        

        if (_moveStateEnemy != MoveState.Attack)
        {
            _moveStateEnemy = MoveState.Walk;
        }
    }

    /// <summary>
    /// Mirror of MoveRight with WalkSpeed negated: with WalkSpeed 5 on a platform moving at 2 and
    /// ground ahead, x velocity becomes -3.
    /// </summary>
    public void MoveLeft()
    {
        if (_directionState == DirectionState.Right)
        {
            _transform.localScale = new Vector3(-_transform.localScale.x, _transform.localScale.y, _transform.localScale.z);
            _directionState = DirectionState.Left;
        }


        IsCornerGrounded = isCornerGrounded();

            if(IsMovingPlatform){
                if (IsCornerGrounded)
                {
                    _rigidbody.velocity = new Vector2(WalkSpeed*(-1f) + MovingPlatform_rigidbody.velocity.x, _rigidbody.velocity.y);
                }
                else
                {
                    _rigidbody.velocity = new Vector2(MovingPlatform_rigidbody.velocity.x, _rigidbody.velocity.y);
                }
            }
            else if (IsCornerGrounded)
            {
                _rigidbody.velocity = new Vector2(WalkSpeed*(-1f), _rigidbody.velocity.y);
            }
            else
            {
                _rigidbody.velocity = new Vector2(0, _rigidbody.velocity.y);
            }
        


        if (_moveStateEnemy != MoveState.Attack)
        {
            _moveStateEnemy = MoveState.Walk;
        }
    }

    void Start()
    {
        target = GameObject.Find("Player");
        _animatorController = GetComponent<Animator>();
        _transform = GetComponent<Transform>();
        _rigidbody = GetComponent<Rigidbody2D>();
        // Initial facing comes from the scale sign, so an enemy placed with negative scale.x
        // starts facing left, and its first MoveLeft does not flip it again.
        _directionState = transform.localScale.x > 0 ? DirectionState.Right : DirectionState.Left;
    }
    /// <summary>
    /// True as soon as any PlayerChecks circle overlaps the exact target object on the whatIsPlayer
    /// layers. Other colliders on those layers are ignored, and an empty PlayerChecks array gives
    /// false.
    /// </summary>
    private bool isPlayer()
    {
        foreach (Transform point in PlayerChecks)
        {
            Collider2D[] colliders = Physics2D.OverlapCircleAll(point.position, PlayerRadius, whatIsPlayer);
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

    private bool isPlayerD()
    {
        foreach (Transform point in PlayerDChecks)
        {
            Collider2D[] colliders = Physics2D.OverlapCircleAll(point.position, PlayerDRadius, whatIsPlayer);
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



    void FixedUpdate()
    {
        IsPlayer = isPlayer();
        IsPlayerD = isPlayerD();
        IsCornerGrounded = isCornerGrounded();
        IsGrounded = isGrounded();
        IsMovingPlatform = isMovingPlatform();
        if(IsPlayerD){
            // Damage is dealt on every physics step the PlayerD probes overlap the target, with no
            // cooldown in this class.
            Player.RecieveDamage(1);
        }

        // Random.Range(0, 100) yields 0 to 99, so the remainder runs from 0 to 74. ost is 1 for
        // rolls 1 and 76 and 2 for rolls 2 and 77, giving each move about a 2 percent chance per
        // step.
        ost = Random.Range(0, 100) % 75;

        // The dash overwrites horizontal velocity on every step the player stays in the probes, in
        // whatever direction the enemy faces. The attack animation starts only on entry, so it is
        // not restarted each step.
        if (IsPlayer)
        {
            if(_directionState == DirectionState.Right)
            {
                _rigidbody.velocity = new Vector2(AttackSpeed, _rigidbody.velocity.y);
            }
            if(_directionState == DirectionState.Left)
            {
                _rigidbody.velocity = new Vector2(-AttackSpeed, _rigidbody.velocity.y);
            }
            if (_moveStateEnemy != MoveState.Attack)
            {
                _animatorController.Play("Enemy_0_Attack");
                _moveStateEnemy = MoveState.Attack;
            }
        }
        else
        {
            // Leaving a non-idle state sets Idle first, so the following Idle() call passes its
            // Attack check and plays the idle animation.
            if (_moveStateEnemy != MoveState.Idle)
            {
                _animatorController.Play("Enemy_0_Attack2");
                _moveStateEnemy = MoveState.Idle;
                Idle();
            }



            if (ost == 1)
            {
                MoveLeft();
            }
            if (ost == 2)
            {
                MoveRight();
            }

            // Without ground ahead on a platform, the enemy is carried at the platform's speed
            // even on steps where no move was rolled.
            if (!IsCornerGrounded && IsMovingPlatform)
            {
                _rigidbody.velocity = new Vector2(MovingPlatform_rigidbody.velocity.x, _rigidbody.velocity.y);
            }

        }

        _walkTime -= Time.deltaTime;

        if(_walkTime <= 0)
        {
            Idle();
        }
    }

    private void Idle()
    {
        if (_moveStateEnemy != MoveState.Attack)
        {
            _moveStateEnemy = MoveState.Idle;
            _animatorController.Play("Enemy_0_Idle");
        }
    }




    /// <summary>
    /// Returns true on the first collider on whatIsGround near any GroundChecks point that belongs
    /// to another object, so the enemy's own collider never counts as ground.
    /// </summary>
    private bool isGrounded()
    {
        foreach (Transform point in GroundChecks)
        {
            Collider2D[] colliders = Physics2D.OverlapCircleAll(point.position, groundRadius, whatIsGround);
            for (int i = 0; i < colliders.Length; i++)
            {
                if (colliders[i].gameObject != gameObject)
                {
                    return true;
                }
            }
        }
        return false;
    }

    private bool isCornerGrounded()
    {
        foreach (Transform point in GroundCornerChecks)
        {
            Collider2D[] colliders = Physics2D.OverlapCircleAll(point.position, groundCornerRadius, whatIsGround);
            for (int i = 0; i < colliders.Length; i++)
            {
                if (colliders[i].gameObject != gameObject)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Reuses the GroundChecks points with its own radius and matches by the MovingPlatform tag. As
    /// a side effect of a hit, it caches the platform and its Rigidbody2D for the velocity code.
    /// </summary>
    private bool isMovingPlatform()
    {
        foreach (Transform point in GroundChecks)
        {
            Collider2D[] colliders = Physics2D.OverlapCircleAll(point.position, MovingPlatformRadius, whatIsGround);
            for (int i = 0; i < colliders.Length; i++)
            {
                if (colliders[i].gameObject.CompareTag("MovingPlatform"))
                {
                    MovingPlatform = colliders[i].gameObject;
                    MovingPlatform_rigidbody = MovingPlatform.GetComponent<Rigidbody2D>();
                    return true;
                }
            }
        }
        return false;
    }
}
