/*
 * Drives an enemy that wanders at random, fires a wave forward while the player is inside its
 * trigger, and rides moving platforms. FixedUpdate counts down the timers and refreshes the ground
 * and platform probes. It then attacks if IsPlayer is set, or else rolls a random step. MoveLeft
 * and MoveRight flip the sprite and pick a velocity from the corner probe and the platform
 * underfoot. They also open a short _walkTime window that keeps the Walk state until FixedUpdate
 * returns the enemy to Idle.
 */
using UnityEngine;

public class Enemy2 : MonoBehaviour
{
    [Header("Speeds")]
    [SerializeField] private float WalkSpeed = 5f;
    [SerializeField] private float AttackSpeed = 10f;
    [SerializeField] private float groundRadius = 0.2f;
    [SerializeField] private float groundCornerRadius = 0.2f;
    [SerializeField] private float MovingPlatformRadius = 0.2f;

    /// <summary>
    /// Chooses the attack branch in FixedUpdate; the trigger callbacks set and clear it when the
    /// object tagged Player enters or leaves.
    /// </summary>
    bool IsPlayer;
    /// <summary>
    /// Seconds before the next wave may fire; it is reset to 1 per shot, so at most one wave fires
    /// per second.
    /// </summary>
    [SerializeField] private float TimerC;
    [SerializeField] private float TimerA;
    /// <summary>
    /// While this runs and IsWalking is set, the rolled direction is reused every step. When it
    /// expires, a new window of 0 to 3 whole seconds starts and the roll repeats.
    /// </summary>
    [SerializeField] private float TimerW;
    private float ang;
    private float xfix;
    [SerializeField] private Transform Wave0;
    [SerializeField] private Transform Wave1;
    private bool IsWalking;


    [SerializeField] private Transform[] GroundChecks;
    /// <summary>
    /// Probes ahead of the feet: no hit means there is no floor to step onto, which stops walking.
    /// </summary>
    [SerializeField] private Transform[] GroundCornerChecks;
    [SerializeField] private LayerMask whatIsGround;
    private GameObject MovingPlatform;
    /// <summary>
    /// Body of the last platform isMovingPlatform found. It is not cleared when the enemy steps
    /// off, so it is read only while IsMovingPlatform is true.
    /// </summary>
    private Rigidbody2D MovingPlatform_rigidbody;
    private bool IsGrounded;
    private bool IsCornerGrounded;
    private bool IsMovingPlatform;

    private Transform _transform;

    /// <summary>
    /// Random.Range(0, 100) gives 0..99, so % 75 maps both 1 and 76 to 1 (walk left) and both 2 and
    /// 77 to 2 (walk right). Each direction has a 2 in 100 chance per roll; any other value means
    /// no step.
    /// </summary>
    private int ost;

    private MoveState _moveStateEnemy;
    private DirectionState _directionState;
    private GameObject target;
    [SerializeField] private LayerMask whatIsPlayer;
    private Animator _animatorController;
    private Rigidbody2D _rigidbody;
    [SerializeField] private Collider2D AttackCollider;

    private enum DirectionState
    {
        Right,
        Left
    }

    [SerializeField] private float _walkTime;

    private enum MoveState
    {
        Idle,
        Attack,
        AttackEnd,
        Walk
    }

    /// <summary>
    /// Seconds that Walk survives after the last step taken with floor ahead; FixedUpdate returns
    /// to Idle once _walkTime reaches zero.
    /// </summary>
    private float _walkCooldown = 0.2f;

    public void MoveRight()
    {
        // Facing lives in the sign of localScale.x; negating it mirrors the sprite, and the state
        // check stops a second flip on later calls.
        if (_directionState == DirectionState.Left)
        {
            _transform.localScale = new Vector3(-_transform.localScale.x, _transform.localScale.y,
                _transform.localScale.z);
            _directionState = DirectionState.Right;
        }

        IsCornerGrounded = isCornerGrounded();
        if (IsMovingPlatform == true)
        {
            if (IsCornerGrounded == true)
            {
                _moveStateEnemy = MoveState.Walk;
                _walkTime = _walkCooldown;
                _animatorController.Play("Enemy_2_WalkWhenSeeAPlayer");
                // Speed is relative to the platform, e.g. WalkSpeed 5 on a platform moving at 2
                // gives 7.
                _rigidbody.velocity = new Vector2(WalkSpeed + MovingPlatform_rigidbody.velocity.x,
                    _rigidbody.velocity.y);
            }
            else
            {
                // With no floor ahead the enemy stops walking but keeps the platform's speed, so
                // it is not left behind.
                _rigidbody.velocity =
                    new Vector2(MovingPlatform_rigidbody.velocity.x,
                        _rigidbody.velocity.y);
            }
        }
        else if (IsCornerGrounded == true)
        {
            _moveStateEnemy = MoveState.Walk;
            _walkTime = _walkCooldown;
            _animatorController.Play("Enemy_2_WalkWhenSeeAPlayer");
            _rigidbody.velocity = new Vector2(WalkSpeed,
                _rigidbody.velocity.y);
        }
        else
        {
            // No floor ahead on static ground: the enemy stops at the edge.
            _rigidbody.velocity = new Vector2(0, _rigidbody.velocity.y);
        }


        // Any state other than Attack, including AttackEnd, becomes Walk, even when the edge
        // stopped the step.
        if (_moveStateEnemy != MoveState.Attack)
        {
            _moveStateEnemy = MoveState.Walk;
        }
    }

    public void MoveLeft()
    {
        if (_directionState == DirectionState.Right)
        {
            _transform.localScale = new Vector3(-_transform.localScale.x, _transform.localScale.y,
                _transform.localScale.z);
            _directionState = DirectionState.Left;
        }

        IsCornerGrounded = isCornerGrounded();
        if (IsMovingPlatform == true)
        {
            if (IsCornerGrounded == true)
            {
                _moveStateEnemy = MoveState.Walk;
                _walkTime = _walkCooldown;
                _animatorController.Play("Enemy_2_WalkWhenSeeAPlayer");
                _rigidbody.velocity = new Vector2(WalkSpeed * -1f + MovingPlatform_rigidbody.velocity.x,
                    _rigidbody.velocity.y);
            }
            else
            {
                _rigidbody.velocity =
                    new Vector2(MovingPlatform_rigidbody.velocity.x,
                        _rigidbody.velocity.y);
            }
        }
        else if (IsCornerGrounded == true)
        {
            _moveStateEnemy = MoveState.Walk;
            _walkTime = _walkCooldown;
            _animatorController.Play("Enemy_2_WalkWhenSeeAPlayer");
            _rigidbody.velocity = new Vector2(WalkSpeed * -1f,
                _rigidbody.velocity.y);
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
        target = GameObject.FindGameObjectWithTag("Player");
        _animatorController = GetComponent<Animator>();
        _transform = GetComponent<Transform>();
        _rigidbody = GetComponent<Rigidbody2D>();
        // Facing is read from the sign of the initial x scale, so the first flip in MoveLeft or
        // MoveRight goes the right way.
        _directionState = this.transform.localScale.x > 0 ? DirectionState.Right : DirectionState.Left;
    }

    private void FixedUpdate()
    {
        if (TimerC > 0)
        {
            TimerC -= Time.deltaTime;
        }
        else if (TimerA > 0)
        {
            TimerA -= Time.deltaTime;
        }

        if (TimerW > 0)
        {
            TimerW -= Time.deltaTime;
        }
        else
        {
            IsWalking = false;
            TimerW = Random.Range(0, 100) % 4;
        }

        IsCornerGrounded = isCornerGrounded();
        IsGrounded = isGrounded();
        IsMovingPlatform = isMovingPlatform();



        if (IsWalking == false)
        {
            ost = Random.Range(0, 100) % 75;
        }    

        if (IsPlayer == true)
        {
            // Idle() leaves Attack and AttackEnd alone, so the attack clip is not cut off while
            // the player stays.
            Idle();
            if (TimerC <= 0)
            {
                Debug.Log("Ouch");
                TimerC = 1;
                // Facing left, the wave spawns 0.7 to the left and turned 180 degrees about z;
                // facing right, it spawns 0.7 to the right and unturned. In both cases it sits 1.8
                // above the pivot.
                if (_directionState == DirectionState.Left)
                {
                    ang = 180;
                    xfix = -0.7f;
                }
                else
                {
                    ang = 0;
                    xfix = 0.7f ;
                }

                Instantiate(Wave0,
                    new Vector3(this.transform.position.x + xfix, this.transform.position.y + 1.8f,
                        this.transform.position.z), Quaternion.AngleAxis(ang, Vector3.forward));
                {
                    if (_moveStateEnemy != MoveState.Attack)
                    {
                        _moveStateEnemy = MoveState.Attack;
                        _animatorController.Play("Enemy_2_Attack0");
                    }
                }

            }
        }
        else
        {
            if (_moveStateEnemy != MoveState.Idle && _walkTime <= 0)
            {
                Idle();
            }
   
            // A leftover Attack plays its closing clip once and becomes AttackEnd, which lasts
            // until a move call sets Walk.
            if (_moveStateEnemy == MoveState.Attack)
            {
                _animatorController.Play("Enemy_2_Attack2");
                _moveStateEnemy = MoveState.AttackEnd;
            }

            if (ost == 1)
            {
                MoveLeft();
                IsWalking = true;
            }
            if (ost == 2)
            {
                MoveRight();
                IsWalking = true;
            }

            // With no floor ahead on a platform, the enemy is pinned to the platform's x speed,
            // which overrides any walk velocity set this step.
            if (IsCornerGrounded == false && IsMovingPlatform == true)
            {
                _rigidbody.velocity =
                    new Vector2(MovingPlatform_rigidbody.velocity.x, _rigidbody.velocity.y);
            }
        }


        // MoveLeft and MoveRight reset this to _walkCooldown on each step taken with floor ahead.
        if (_walkTime > 0)
        {
            _walkTime -= Time.deltaTime;
        }
    }

    void Idle()
    {
        if (_moveStateEnemy != MoveState.Attack && _moveStateEnemy != MoveState.AttackEnd)
        {
            _moveStateEnemy = MoveState.Idle;
            _animatorController.Play("Enemy_2_Idle");
        }
    }

    /// <summary>
    /// Returns true on the first collider in whatIsGround, other than this object, inside
    /// groundRadius of any GroundChecks point; an empty array gives false.
    /// </summary>
    bool isGrounded()
    {
        foreach (Transform check in GroundChecks)
        {
            Collider2D[] col = Physics2D.OverlapCircleAll(check.position, groundRadius, whatIsGround);
            foreach (var collider in col)
            {
                if (collider.gameObject != gameObject)
                {
                    return true;
                }
            }
        }

        return false;
    }

    bool isCornerGrounded()
    {
        foreach (Transform check in GroundCornerChecks)
        {
            Collider2D[] col = Physics2D.OverlapCircleAll(check.position, groundCornerRadius, whatIsGround);
            foreach (var collider in col)
            {
                if (collider.gameObject != gameObject)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Returns true for the first collider tagged MovingPlatform near the GroundChecks points, and
    /// caches it with its Rigidbody2D for the move methods.
    /// </summary>
    bool isMovingPlatform()
    {
        foreach (Transform check in GroundChecks)
        {
            Collider2D[] col = Physics2D.OverlapCircleAll(check.position, MovingPlatformRadius, whatIsGround);
            foreach (var collider in col)
            {
                if (collider.gameObject.CompareTag("MovingPlatform"))
                {
                    MovingPlatform = collider.gameObject;
                    MovingPlatform_rigidbody = MovingPlatform.GetComponent<Rigidbody2D>();
                    return true;
                }
            }
        }

        return false;
    }
    /// <summary>
    /// Any trigger collider on this object reports the player, not only AttackCollider.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collider)
    {
        if ((collider.gameObject == target))
        {
            IsPlayer = true;
            TimerA = 1;
        }
    }
    /// <summary>
    /// TimerC keeps running after the player leaves, so coming back within a second does not fire a
    /// wave at once.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collider)
    {
        if ((collider.gameObject == target))
        {
            IsPlayer = false;
        }
    }

}
