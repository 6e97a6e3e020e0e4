/*
 * Drives a ranged ground enemy. Trigger callbacks set IsPlayer when the player object enters or
 * leaves, and FixedUpdate then fires an Enemy1_Bullet on a two-stage cooldown while the player
 * stays inside, or wanders otherwise. Wandering rolls a direction and keeps it for a random 0 to 3
 * seconds through IsWalking and TimerW, rolling again only when that timer runs out. _walkTime
 * holds the walk state briefly after the last step before the enemy falls back to idle.
 */
using UnityEngine;

public class Enemy1 : MonoBehaviour
{
    private enum DirectionState { Right, Left };
    private enum MoveState{ Idle, Attack, Walk}

    [Header("Speeds")]
    [SerializeField] private float WalkSpeed = 5f, AttackSpeed = 10f;
    /// <summary>
    /// Each walking step resets _walkTime to this value, so the enemy drops to idle about 0.2
    /// seconds after it stops moving.
    /// </summary>
    private float _walkCooldown = .2f;

    private bool IsPlayer;
    /// <summary>
    /// TimerC and TimerA count down one after the other: TimerA runs only once TimerC is spent, and
    /// a shot needs both at zero.
    /// </summary>
    [SerializeField] private float TimerC, TimerA;

    [SerializeField] private Transform Bullet;
    /// <summary>
    /// While this is true, ost is not re-rolled, so a rolled direction repeats on every step of the
    /// burst.
    /// </summary>
    private bool IsWalking;

    [SerializeField] private Transform[] GroundChecks;
    [SerializeField] private Transform[] GroundCornerChecks;
    [SerializeField] private float groundRadius = 0.2f;
    [SerializeField] private float groundCornerRadius = 0.2f;
    [SerializeField] private LayerMask whatIsGround;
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
    /// <summary>
    /// Length of the current wander burst; on expiry it is re-rolled to a whole number of seconds
    /// from 0 to 3.
    /// </summary>
    [SerializeField] private float TimerW;

    private Animator _animatorController;
    private Rigidbody2D _rigidbody;
    [SerializeField] private Collider2D AttackCollider;

    [SerializeField] private float _walkTime;

    /// <summary>
    /// Uses the same velocity rules as the corner-aware move: with ground ahead it adds WalkSpeed
    /// to any platform speed, and without ground ahead it rides the platform or stops. Only a step
    /// with ground ahead writes Walk unconditionally and replays the walk animation. That is the
    /// one path that takes the enemy out of the Attack state.
    /// </summary>
    public void MoveRight()
    {
        if(_directionState == DirectionState.Left)
        {
            _transform.localScale = new Vector3(-_transform.localScale.x, _transform.localScale.y, _transform.localScale.z);
            _directionState = DirectionState.Right;
        }

        IsCornerGrounded = isCornerGrounded();

            if(IsMovingPlatform){
                if (IsCornerGrounded)
                {
                    _moveStateEnemy = MoveState.Walk;
                    _walkTime = _walkCooldown;
                    _animatorController.Play("Enemy_1_Walk");
                    _rigidbody.velocity = new Vector2(WalkSpeed + MovingPlatform_rigidbody.velocity.x, _rigidbody.velocity.y);
                }
                else
                {
                    _rigidbody.velocity = new Vector2(MovingPlatform_rigidbody.velocity.x, _rigidbody.velocity.y);
                }
            }
            else if (IsCornerGrounded)
            {
                _moveStateEnemy = MoveState.Walk;
                _walkTime = _walkCooldown;
                _animatorController.Play("Enemy_1_Walk");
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
    /// Mirror of MoveRight with WalkSpeed negated.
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
                    _moveStateEnemy = MoveState.Walk;
                    _walkTime = _walkCooldown;
                    _animatorController.Play("Enemy_1_Walk");
                    _rigidbody.velocity = new Vector2(WalkSpeed*(-1f) + MovingPlatform_rigidbody.velocity.x, _rigidbody.velocity.y);
                }
                else
                {
                    _rigidbody.velocity = new Vector2(MovingPlatform_rigidbody.velocity.x, _rigidbody.velocity.y);
                }
            }
            else if (IsCornerGrounded)
            {
                _moveStateEnemy = MoveState.Walk;
                _walkTime = _walkCooldown;
                _animatorController.Play("Enemy_1_Walk");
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
        // Found by tag once; both trigger callbacks compare against this exact object.
        target = GameObject.FindGameObjectWithTag("Player");
        _animatorController = GetComponent<Animator>();
        _transform = GetComponent<Transform>();
        _rigidbody = GetComponent<Rigidbody2D>();
        _directionState = transform.localScale.x > 0 ? DirectionState.Right : DirectionState.Left;
    }

    void FixedUpdate()
    {
        // Example: after a shot, TimerC is 2 and TimerA is 1, so TimerC drains for 2 seconds and
        // TimerA for 1 more, leaving about 3 seconds between shots. Inside FixedUpdate,
        // Time.deltaTime is the fixed step length.
        if(TimerC > 0)
        {
            TimerC -= Time.deltaTime;
        }
        else if(TimerA > 0)
        {
            TimerA -= Time.deltaTime;
        }

        if(TimerW > 0)
        {
            TimerW -= Time.deltaTime;
        }
        else
        {
            IsWalking = false;
            // Random.Range(0, 100) % 4 gives 0 to 3, converted to seconds; a roll of 0 expires on
            // the next step and rolls again.
            TimerW = Random.Range(0, 100) % 4;
        }

        IsCornerGrounded = isCornerGrounded();
        IsGrounded = isGrounded();
        IsMovingPlatform = isMovingPlatform();

        // ost is rolled only between bursts. The values 1 and 2 start a left or right burst, each
        // with about a 2 percent chance per step.
        if (!IsWalking)
        {
            ost = Random.Range(0, 100) % 75;
        }

        if (IsPlayer)
        {
            // Idle() stops any walk before the first shot; once the state is Attack, the call no
            // longer changes anything.
            Idle();

            if(TimerC <= 0 && TimerA <= 0)
            {
                Debug.Log("Ouch");
                TimerC = 2f;
                TimerA = 1f;
                // The flag is set on the referenced object before cloning, so the spawned copy
                // carries it and begins with its upward phase. The copy appears one unit above the
                // enemy.
                Bullet.GetComponent<Enemy1_Bullet>().StartVertical = true;
                Instantiate(Bullet, new Vector3(this.transform.position.x, this.transform.position.y + 1, this.transform.position.z), Quaternion.identity);
                _animatorController.Play("Enemy_1_Attack");
                if(_moveStateEnemy != MoveState.Attack)
                {
                    _moveStateEnemy = MoveState.Attack;
                }
            }
        }
        else
        {
            // Falls back to idle only after the walk grace time has run out; Idle() itself leaves
            // Attack untouched.
            if (_moveStateEnemy != MoveState.Idle && _walkTime <= 0)
            {
                Idle();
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

            // With no ground ahead on a platform, the enemy keeps the platform's speed even on
            // steps without a move.
            if (!IsCornerGrounded && IsMovingPlatform)
            {
                _rigidbody.velocity = new Vector2(MovingPlatform_rigidbody.velocity.x, _rigidbody.velocity.y);
            }
        }

        // The guard stops _walkTime once it reaches zero, so a later walk always restarts it from
        // exactly 0.2.
        if(_walkTime > 0)
        {
            _walkTime -= Time.deltaTime;
        }
    }

    private void Idle()
    {
        if (_moveStateEnemy != MoveState.Attack)
        {
            _moveStateEnemy = MoveState.Idle;
            _animatorController.Play("Enemy_1_Idle");
        }
    }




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
    /// Matches the MovingPlatform tag near the GroundChecks points and caches the platform's
    /// Rigidbody2D, which the move methods add to their speed.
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

    /// <summary>
    /// Entry sets TimerA to 1, so the first shot comes at least a second after the player arrives,
    /// or later if TimerC is still running from the last shot.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collider)
    {
        if(collider.gameObject == target)
        {
            IsPlayer = true;
            TimerA = 1f;
        }
    }

    /// <summary>
    /// Leaving stops further shots; bullets already fired keep flying on their own timers.
    /// </summary>
    void OnTriggerExit2D(Collider2D collider)
    {
        if(collider.gameObject == target)
        {
            IsPlayer = false;
        }
    }
}
