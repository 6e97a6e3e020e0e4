/*
 * Drives a 2D boss that idles, steps about at random and charges at the player. On each physics
 * step FixedUpdate probes the ground, the platform edge, moving platforms and player contact with
 * overlap circles, and deals contact damage through Zark. It then either keeps charging while a
 * charge is armed and trigger contact holds, or runs the idle branch, which may take a random step
 * and arms the next charge. MoveLeft and MoveRight flip the sprite by negating its x scale and add
 * a moving platform's velocity so the boss rides it. The trigger callbacks set IsPlayer, which
 * gates both charging and arming.
 */
using UnityEngine;

public class Boss0 : MonoBehaviour
{
    /// <summary>
    /// Tracks which animation was last started, so Play is called only when the state changes.
    /// </summary>
    private enum MoveState
    {
        Idle,
        Attack,
        Walk
    }

    /// <summary>
    /// Facing, kept in step with the sign of the x scale from Start onward.
    /// </summary>
    private enum DirectionState
    {
        Right,
        Left
    }

    #region Variables

    public int Damage = 1;
    private bool IsPlayer = false;
    /// <summary>
    /// True while a PlayerDChecks circle overlaps the player; it drives the contact damage in
    /// FixedUpdate.
    /// </summary>
    private bool IsPlayerD = false;
    /// <summary>
    /// Set when a charge is armed; both arming and ending a charge require timerA to be at or below
    /// 0, and each resets it to 2.
    /// </summary>
    private bool attacked = false;
    private float timerA;
    

    #region Checks

    [SerializeField] private Transform[] PlayerDChecks;
    [SerializeField] private Transform[] GroundChecks;
    [SerializeField] private Transform[] GroundCornerChecks;

    #endregion

    #region Layers

    [SerializeField] private LayerMask whatIsGround;

    #endregion

    #region GroundAttributes

    /// <summary>
    /// Cached by isMovingPlatform, and read by the move methods only while IsMovingPlatform is
    /// true.
    /// </summary>
    private GameObject MovingPlatform;
    private Rigidbody2D MovingPlatform_rigidbody;
    private bool IsGrounded;
    private bool IsCornerGrounded;
    private bool IsMovingPlatform;
    #endregion

    private Transform _transform;
    private int ost;

    #region Speeds

    [Header( "Speeds" ), SerializeField] private float WalkSpeed = 5f;
    [SerializeField] private float AttackSpeed = 10f;
    

    #endregion

    #region Radiuses

    [SerializeField] private float PlayerDRadius = 0.25f;
    [SerializeField] private float groundRadius = 0.2f;
    [SerializeField] private float groundCornerRadius = 0.2f;
    [SerializeField] private float MovingPlatformRadius = 0.2f;

    #endregion

    private MoveState _moveStateEnemy;
    private DirectionState _directionState;
    private GameObject target;
    [SerializeField] private LayerMask whatIsPlayer;

    private Animator _animatorController;
    private Rigidbody2D _rigidbody;
    [SerializeField] private Collider2D AttackCollider;

    #region Armour

    /// <summary>
    /// Counted down on each physics step; whenever it is at or below zero, Idle is requested, which
    /// does nothing during an attack.
    /// </summary>
    private float _walkTime;

    #endregion

    #endregion

    #region UnityCalls
    #region MoveVoids::

    public void MoveRight()
    {
        // Turning only happens on a real change of direction, because negating the scale twice
        // would undo the flip.
        if ( _directionState == DirectionState.Left )
        {
            _transform.localScale = new Vector3( -_transform.localScale.x, _transform.localScale.y, _transform.localScale.z );
            _directionState = DirectionState.Right;
        }

        // The edge is probed again before moving, so the boss stops at a ledge: with no ground
        // under the corner checks it keeps only the platform's speed, or 0.
        IsCornerGrounded = isCornerGrounded();

        if ( IsMovingPlatform == true )
        {
            if ( IsCornerGrounded == true )
            {
                // Example: with WalkSpeed 5 on a platform moving at -2, the boss moves at 3 in
                // world space, which is 5 relative to the platform.
                _rigidbody.velocity = new Vector2( WalkSpeed + MovingPlatform_rigidbody.velocity.x, _rigidbody.velocity.y );
            }
            else
            {
                _rigidbody.velocity = new Vector2( MovingPlatform_rigidbody.velocity.x, _rigidbody.velocity.y );
            }
        }
        else
        {
            if ( IsCornerGrounded == true )
            {
                _rigidbody.velocity = new Vector2( WalkSpeed, _rigidbody.velocity.y );
            }
            else
            {
                _rigidbody.velocity = new Vector2( 0, _rigidbody.velocity.y );
            }
        }

        // An attack state is kept, so a random step taken during a charge does not relabel it as
        // Walk.
        if ( _moveStateEnemy != MoveState.Attack )
        {
            _moveStateEnemy = ( MoveState.Walk );
        }
    }

    public void MoveLeft()
    {
        if ( _directionState == DirectionState.Right )
        {
            _transform.localScale = new Vector3( -_transform.localScale.x, _transform.localScale.y, _transform.localScale.z );
            _directionState = DirectionState.Left;
        }

        IsCornerGrounded = isCornerGrounded();

        if ( IsMovingPlatform == true )
        {
            if ( IsCornerGrounded == true )
            {
                _rigidbody.velocity = new Vector2( WalkSpeed * -1 + MovingPlatform_rigidbody.velocity.x, _rigidbody.velocity.y );
            }
            else
            {
                _rigidbody.velocity = new Vector2( MovingPlatform_rigidbody.velocity.x, _rigidbody.velocity.y );
            }
        }
        else
        {
            if ( IsCornerGrounded == true )
            {
                _rigidbody.velocity = new Vector2( WalkSpeed * -1, _rigidbody.velocity.y );
            }
            else
            {
                _rigidbody.velocity = new Vector2( 0, _rigidbody.velocity.y );
            }
        }
        if ( _moveStateEnemy != MoveState.Attack )
        {
            _moveStateEnemy = ( MoveState.Walk );
        }
    }
    #endregion
    private void Start()
    {
        target = GameObject.FindGameObjectWithTag( "Player" );
        _animatorController = GetComponent<Animator>();
        _transform = GetComponent<Transform>();
        _rigidbody = GetComponent<Rigidbody2D>();

        // Facing is taken from the sign of the scale; a scale of exactly zero counts as Left.
        _directionState = transform.localScale.x > 0 ? DirectionState.Right : DirectionState.Left;
    }

    private bool isPlayerD()
    {
        foreach ( Transform PlayerDCheck in PlayerDChecks )
        {
            // Only colliders in whatIsPlayer that belong to the tagged Player object count; any
            // other object on that layer is ignored.
            Collider2D[] colliders = Physics2D.OverlapCircleAll( PlayerDCheck.position, PlayerDRadius, whatIsPlayer );
            for ( int i = 0; i < colliders.Length; i++ )
            {
                if ( colliders[i].gameObject == target )
                {
                    return true;
                }
            }
        }
        return false;
    }

    private void FixedUpdate()
    {
        // All probes run first, so the rest of the step uses fresh values.
        IsPlayerD = isPlayerD();

        IsCornerGrounded = isCornerGrounded();
        IsGrounded = isGrounded();
        IsMovingPlatform = isMovingPlatform();

        if ( IsPlayerD )
        {
            // Damage is sent on every physics step while the overlap lasts, not once per contact.
            Zark.RecieveDamage( Damage );
        }

        // Random.Range(0, 100) gives 0–99, and % 75 folds 75–99 onto 0–24, so ost is 1 for 1 and
        // 76 and is 2 for 2 and 77: each step direction has a 2% chance per physics step.
        ost = Random.Range( 0, 100 ) % 75;
        
        // The charge continues only while the player is inside one of the boss's triggers and a
        // charge is armed.
        if ( IsPlayer && attacked )
        {
            if ( _directionState == DirectionState.Right )
            {
                // The charge runs along the current facing; the move methods are not called in
                // this branch, so the facing cannot change mid-charge.
                _rigidbody.velocity = new Vector2( AttackSpeed, _rigidbody.velocity.y );
            }
            if ( _directionState == DirectionState.Left )
            {
                _rigidbody.velocity = new Vector2( -AttackSpeed, _rigidbody.velocity.y );
            }
            if ( _moveStateEnemy != MoveState.Attack )
            {
                // The animation starts only on entering Attack, so it is not restarted on every
                // step.
                _animatorController.Play( "Boss_0_Move" );
                _moveStateEnemy = MoveState.Attack;
            }
            if ( timerA <= 0 )
            {
                attacked = false;
                timerA = 2;
            }
        }
        else
        {
            // Setting Idle before calling Idle() lets Idle() pass its Attack guard.
            if ( _moveStateEnemy != MoveState.Idle )
            {
                _animatorController.Play( "Boss_0_Idle" );
                _moveStateEnemy = MoveState.Idle;
                Idle();
            }

            if ( ost == 1 )
            {
                MoveLeft();
            }
            if ( ost == 2 )
            {

                MoveRight();
            }

            // Standing past an edge on a moving platform, the boss still moves along with the
            // platform.
            if ( IsCornerGrounded == false )
            {
                if ( IsMovingPlatform == true )
                {
                    _rigidbody.velocity = new Vector2( MovingPlatform_rigidbody.velocity.x, _rigidbody.velocity.y );
                }
            }
            // Player contact with an expired timer arms a charge, and the charge branch takes over
            // on the next physics step.
            if ( IsPlayer && timerA <= 0 )
            {
                attacked = true;
                timerA = 2;
            }
            else if ( !IsPlayer && timerA > 0 )
            {
                // Losing contact clears the timer, so the next contact can arm a charge at once.
                timerA = 0;
            }
        }

        // Inside FixedUpdate, Time.deltaTime returns the fixed timestep.
        _walkTime -= Time.deltaTime;
        if ( _walkTime <= 0 )
        {
            Idle();
        }
    }

    /// <summary>
    /// Idle never interrupts an attack; only the idle branch of FixedUpdate leaves the Attack
    /// state.
    /// </summary>
    private void Idle()
    {
        if ( _moveStateEnemy != MoveState.Attack )
        {
            _moveStateEnemy = ( MoveState.Idle );
            _animatorController.Play( "Boss_0_Idle" );

        }
    }

    /// <summary>
    /// True when any GroundChecks circle touches a whatIsGround collider other than the boss
    /// itself; an empty array gives false.
    /// </summary>
    private bool isGrounded()
    {
        foreach ( Transform GroundCheck in GroundChecks )
        {
            Collider2D[] colliders = Physics2D.OverlapCircleAll( GroundCheck.position, groundRadius, whatIsGround );
            for ( int i = 0; i < colliders.Length; i++ )
            {
                if ( colliders[i].gameObject != gameObject )
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Same test with the corner checks, used as the ledge guard when walking.
    /// </summary>
    private bool isCornerGrounded()
    {
        foreach ( Transform GroundCornerCheck in GroundCornerChecks )
        {
            Collider2D[] colliders = Physics2D.OverlapCircleAll( GroundCornerCheck.position, groundCornerRadius, whatIsGround );
            for ( int i = 0; i < colliders.Length; i++ )
            {
                if ( colliders[i].gameObject != gameObject )
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Reuses the GroundChecks positions with MovingPlatformRadius and takes the first collider
    /// tagged MovingPlatform, caching it and its Rigidbody2D; on a false result the old cache is
    /// left as it is.
    /// </summary>
    private bool isMovingPlatform()
    {
        foreach ( Transform GroundCheck in GroundChecks )
        {
            Collider2D[] colliders = Physics2D.OverlapCircleAll( GroundCheck.position, MovingPlatformRadius, whatIsGround );
            for ( int i = 0; i < colliders.Length; i++ )
            {
                if ( colliders[i].gameObject.CompareTag( "MovingPlatform" ) == true )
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
    /// Any trigger collider on this object reports the player, not only AttackCollider.
    /// </summary>
    private void OnTriggerEnter2D( Collider2D collider )
    {
        // Only the tagged player object found in Start counts.
        if ( collider.gameObject == target )
        {
            IsPlayer = true;
        }
    }

    private void OnTriggerExit2D( Collider2D collider )
    {
        if ( collider.gameObject == target )
        {
            IsPlayer = false;
        }
    }

    #endregion
}
