/*
 * Controls the player in one of two forms, chosen by Pone, which differ in animation names and in
 * attack. Other code sets horizontal and jump and calls the movement, jump, teleport and attack
 * methods. FixedUpdate then applies teleport motion, ground, wall and platform checks, velocity,
 * timers, damage tint, fall shaping and respawn point tracking. Static wrappers find the object
 * tagged Player and forward to its instance methods. Damage lowers Health, an empty Health costs
 * one of Lives, and running out of Lives calls Die.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Zark : MonoBehaviour
{
    #region States

    /// <summary>
    /// Attack keeps the plain form out of Idle, and Jump stops the walk methods from changing state
    /// while airborne.
    /// </summary>
    private enum MoveState
    {
        Idle,
        Attack,
        Walk,
        Jump
    }

    private enum DirectionState
    {
        Right,
        Left
    }

    #endregion
    #region FieldsAndSerialization

    [SerializeField] float fallmultiplier = 2.5f;
    [SerializeField] float lowjumpmultiplier = 2f;
    [SerializeField] float JumpAdjustConst = 0.25f;
    [SerializeField] float TeleLenght = 5;
    /// <summary>
    /// The number of extra air jumps and teleports allowed before landing again.
    /// </summary>
    [SerializeField] int AddJumpCount = 2, AddTeleportCount = 2;
    public float horizontal;

    [SerializeField]bool Pone;
    [SerializeField]GameObject[] PoneHead;
    [SerializeField]Animator[] PoneHeadAnimator;
    [SerializeField]SpriteRenderer[] PoneHeadSpriteRenderer;

    public float teleX, teleY;
    bool TeleSet;
    public float TeleTimer;
    [SerializeField] int JumpCount, TeleportCount;

    [Header("Speeds")]
    [SerializeField]private float WalkSpeed = 10.0f;
    [SerializeField]private float JumpForce = 700f; 

    private bool Att = true;

    [SerializeField]Transform Bullet_Particle_Cluster;

    [SerializeField] AudioClip Attack0;
    [SerializeField] AudioClip Attack1;
    [SerializeField] AudioClip getHit;
    [SerializeField] AudioSource AudSour;

    public GameObject Wave0;
    public float Wave0MovingSpeed = 4.0f;
    float ang;
    float ang2;
    /// <summary>
    /// How many seconds one MoveRight or MoveLeft call keeps the walk state before FixedUpdate may
    /// fall back to Idle.
    /// </summary>
    private float _walkCooldown = 0.2f;

    [SerializeField] CameraFollowScript CameraFollow;

    [SerializeField] private float groundRadius = 0.2f;
    [SerializeField] private float wallRadius = 0.2f;
    [SerializeField] private float PlayerAttackRadius = 1;
    [SerializeField] private float MovingPlatformRadius = 0.2f;

    private MoveState _moveStatePlayer;
    private DirectionState _directionState;
    public GameObject ShotSpawn;

    private Transform _transform;
    private Rigidbody2D _rigidbody;
    private SpriteRenderer _spriterenderer;
    private Animator _animatorController;

    private float _walkTime;

    [SerializeField] private Transform[] GroundChecks;
    [SerializeField] private Transform[] WallChecks;

    [SerializeField] private LayerMask whatIsGround;
    [SerializeField] private LayerMask whatIsWall;
    [SerializeField] private LayerMask whatIsEnemy;

    bool IsGrounded = true;

    public bool Death;
    private float TimerS;

    public GameObject Dialogue;

    [SerializeField] GameObject deadMenu;

    /// <summary>
    /// How long one GetDialogueActivate call keeps GetDialogue true. At the default 0.02 s fixed
    /// step this is about two physics steps.
    /// </summary>
    [SerializeField] float SetTimer = 0.04f;
    [SerializeField] float SetInvTimer = 1.0f;
    private float TimerInv, TimerAt;
    bool invulnerable;
    GameObject target;

    public bool MovingLock;
    bool IsWall, IsMovingPlatform;
    GameObject MovingPlatform;
    Rigidbody2D MovingPlatform_rigidbody;

    public GameObject HealthSliderObject;
    public Slider HealthSlider;
    [SerializeField] public int maxlives = 4;
    [SerializeField] int lives;
    [SerializeField] public float Health = 100;
    public float HealthMax = 100;

    LivesBar livesbar;
    LivesBarEmpty livesbarempty;

    public bool GetDialogue;
    public bool jump;

    bool AttAlready;

    public bool unsafezone;
    public float TimerResPoint;
    public GameObject ResPoint;

    #endregion

    #region Properties
    public int Lives
    {
        get
        {
            return lives;
        }
        set
        {
            // Values above maxlives are dropped without touching the bars. Any lower value, zero
            // or negative included, is stored and both bars refresh.
            if (value < maxlives+1)
            {
                lives = value;
                livesbar.Refresh();
                livesbarempty.Refresh();
            }
        }
    }
    #endregion

    #region AnimationsSetters

    #region MovementAnimations
    public void MoveRight()
    {
        if (_directionState == DirectionState.Left)
        {
            // Facing is mirrored by negating the x scale, so _directionState must stay in step
            // with the sign read in Start.
            _transform.localScale = new Vector3(-_transform.localScale.x, _transform.localScale.y, _transform.localScale.z);
            _directionState = DirectionState.Right;
        }

        if (_moveStatePlayer != MoveState.Jump)
        {
            // The walk lasts 0.2 s after the last call, so input has to keep calling this to keep
            // walking.
            _walkTime = _walkCooldown;
            _moveStatePlayer = MoveState.Walk;
            if (!Pone)
            {
                _animatorController.Play("Zark_Walk");
            }
            else
            {
                _animatorController.Play("PoneWalk");
            }
        }

    }

    public void MoveLeft()
    {
        if (_directionState == DirectionState.Right)
        {
            _transform.localScale = new Vector3(-_transform.localScale.x, _transform.localScale.y, _transform.localScale.z);
            _directionState = DirectionState.Left;
        }

        if (_moveStatePlayer != MoveState.Jump)
        {
            _walkTime = _walkCooldown;
            _moveStatePlayer = MoveState.Walk;
            if (!Pone)
            {
                _animatorController.Play("Zark_Walk");
            }
            else
            {
                _animatorController.Play("PoneWalk");
            }
        }
    }

    public void Jump()
    {

        // A jump from the ground clears the jump flag, so the air jump branch below cannot also
        // fire in the same call.
        if (!MovingLock && (IsGrounded && jump))
        {
            IsGrounded = false;
            jump = false;
            _rigidbody.AddForce(new Vector2(0, JumpForce));
        }

        // Air jumps are allowed up to AddJumpCount. JumpCount resets only when FixedUpdate sees a
        // landing while a jump or fall animation is showing.
        if (!MovingLock && !IsGrounded && jump && JumpCount != AddJumpCount)
        {
            jump = false;
            JumpCount++;
            _rigidbody.AddForce(new Vector2(0, JumpForce));
            
        }
    }

    public void TeleJump()
    {
        // The direction comes from the input axes. Diagonals move TeleLenght on both axes,
        // straight moves two thirds of it. With TeleLenght 5, up and right aims 5 right and 5 up,
        // while right alone aims about 3.33 right.
        if (!MovingLock && TeleportCount != AddTeleportCount)
        {
            if (Input.GetAxis("Horizontal") > 0)
            {
                if (Input.GetAxis("Vertical") > 0)
                {
                    teleX = _transform.position.x + TeleLenght;
                    teleY = _transform.position.y + TeleLenght;
                    TeleSet = true;
                }
                else if (Input.GetAxis("Vertical") < 0)
                {
                    teleX = _transform.position.x + TeleLenght;
                    teleY = _transform.position.y - TeleLenght;
                    TeleSet = true;
                }
                else
                {
                    teleX = _transform.position.x + TeleLenght * 2 / 3;
                    teleY = _transform.position.y;
                    TeleSet = true;
                }
            }
            else if (Input.GetAxis("Horizontal") < 0)
            {
                if (Input.GetAxis("Vertical") > 0)
                {
                    teleX = _transform.position.x - TeleLenght;
                    teleY = _transform.position.y + TeleLenght;
                    TeleSet = true;
                }
                else if (Input.GetAxis("Vertical") < 0)
                {
                    teleX = _transform.position.x - TeleLenght;
                    teleY = _transform.position.y - TeleLenght;
                    TeleSet = true;
                }
                else
                {
                    teleX = _transform.position.x - TeleLenght * 2 / 3;
                    teleY = _transform.position.y;
                    TeleSet = true;
                }
            }
            else
            {
                if (Input.GetAxis("Vertical") > 0)
                {
                    teleX = _transform.position.x;
                    teleY = _transform.position.y + TeleLenght * 2 / 3;
                    TeleSet = true;
                }
                else if (Input.GetAxis("Vertical") < 0)
                {
                    teleX = _transform.position.x;
                    teleY = _transform.position.y - TeleLenght * 2 / 3;
                    TeleSet = true;
                }
                else TeleSet = false;
            }
        }

        if (TeleSet)
        {
            TeleportCount++;
            TeleSet = false;
            // For one second FixedUpdate slides toward teleX and teleY at WalkSpeed. At 10 that
            // covers up to 10 units, more than the roughly 7.07 of a 5 by 5 diagonal.
            TeleTimer = 1;
        }
    }

    public void ShotAttack()
    {
        // AttAlready blocks a new attack until FixedUpdate sees TimerAt run out or
        // BMIdleAfterAttack0 clears it.
        if (!AttAlready)
        {
            // Att alternates, so back-to-back attacks switch between the two hand animations, or
            // between the two sounds for the Pone form.
            if (Att)
            {
                _moveStatePlayer = MoveState.Attack;
                if (!Pone)
                {
                    _animatorController.Play("Zark_Hand_Attack_0");
                    TimerAt = 0.2f;
                }
                else
                {
                    // The clip, playback and timer are set again for each head, so the last head's
                    // pass decides them.
                    foreach (Animator PoneAnimator in PoneHeadAnimator)
                    {
                        PoneAnimator.Play("PoneHeadAttack");
                        AudSour.clip = Attack0;
                        AudSour.Play();
                        TimerAt = 0.4f;
                    }
                }
                AttAlready = true;
                Att = false;
               
            }
            else
            {
                _moveStatePlayer = MoveState.Attack;
                if (!Pone)
                {
                    _animatorController.Play("Zark_Hand_Attack_1");
                    TimerAt = 0.2f;
                }
                else
                {
                    foreach (Animator PoneAnimator in PoneHeadAnimator)
                    {
                        PoneAnimator.Play("PoneHeadAttack");
                        AudSour.clip = Attack1;
                        AudSour.Play();
                        TimerAt = 0.4f;
                    }
                }
                AttAlready = true;
                Att = true;
            }

            
            // Facing left rotates the shot 180 degrees around z and negates its y scale, so the
            // rotation does not leave it drawn upside down.
            if (_directionState == DirectionState.Left)
            {
                ang = 180;
                ang2 = -1;
            }
            else
            {
                ang = 0;
                ang2 = 1;
            }

            if (!Pone)
            {
                // The plain form spawns at the player's own height, the Pone form at the spawn
                // point's height. Each sets MovingSpeed on a different projectile component, so
                // Wave0 must carry the matching one.
                GameObject shot = Instantiate(Wave0, new Vector3(ShotSpawn.transform.position.x, _transform.position.y, ShotSpawn.transform.position.z), Quaternion.AngleAxis(ang, Vector3.forward));
                shot.GetComponent<Zark_Wave>().MovingSpeed = Wave0MovingSpeed; shot.transform.localScale = new Vector3(shot.transform.localScale.x, shot.transform.localScale.y * ang2, shot.transform.localScale.z);
            }
            else
            {
                GameObject shot = Instantiate(Wave0, new Vector3(ShotSpawn.transform.position.x, ShotSpawn.transform.position.y, ShotSpawn.transform.position.z), Quaternion.AngleAxis(ang, Vector3.forward));
                shot.GetComponent<Zark_Bullet>().MovingSpeed = Wave0MovingSpeed; shot.transform.localScale = new Vector3(shot.transform.localScale.x, shot.transform.localScale.y * ang2, shot.transform.localScale.z);
            }
        }
    }

    public static void BMIdleAfterAttack()
    {
        var player = GameObject.FindGameObjectWithTag("Player").GetComponent<Zark>();
        player.BMIdleAfterAttack0();
    }

    public void BMIdleAfterAttack0()
    {
        // Ends the attack state so Idle can take over, and allows the next attack right away.
        _moveStatePlayer = MoveState.Idle;
        AttAlready = false;
    }

    private void Idle()
    {
        // The plain form is not sent to Idle during an attack. The Pone form is, because its
        // attack plays on the head animators and not on this one.
        if (_moveStatePlayer != MoveState.Attack || Pone)
        {
            if (_moveStatePlayer != MoveState.Idle)
            {
                _moveStatePlayer = MoveState.Idle;
                if (!Pone)
                {
                    _animatorController.Play("Zark_Idle");
                }
                else
                {
                    _animatorController.Play("PoneIdle");
                }
            }
        }
    }
    #endregion
    #endregion


    // Use this for initialization
    void Start()
    {
        #region Initialization

        _transform = GetComponent<Transform>();
        _rigidbody = GetComponent<Rigidbody2D>();
        _animatorController = GetComponent<Animator>();
        // The starting facing comes from the sign of the x scale, which MoveRight and MoveLeft
        // rely on.
        _directionState = transform.localScale.x > 0 ? DirectionState.Right : DirectionState.Left;
        _spriterenderer = GetComponent<SpriteRenderer>();
        lives = maxlives;

        livesbar = FindObjectOfType<LivesBar>();
        livesbar.Refresh();
        livesbarempty = FindObjectOfType<LivesBarEmpty>();
        livesbarempty.Refresh();

        // This flips the slider's saved active state rather than setting it, so one saved active
        // in the scene ends up hidden.
        HealthSliderObject.SetActive(!HealthSliderObject.activeSelf);

        // The serialized reference is replaced by a tag lookup. FindGameObjectWithTag only finds
        // active objects, so the menu has to be active in the scene; the toggle then hides it.
        deadMenu = GameObject.FindGameObjectWithTag("DeadMenu");
        deadMenu.SetActive(!deadMenu.activeSelf);
        Dialogue = GameObject.FindGameObjectWithTag("Dialogue");

        TimerResPoint = 0;

        if (Pone)
        {
            // In the Pone form, the head arrays are rebuilt from PoneHead, replacing the
            // serialized ones. The plain form keeps the serialized PoneHeadSpriteRenderer, which
            // FixedUpdate still tints.
            PoneHeadAnimator = new Animator[PoneHead.Length];
            PoneHeadSpriteRenderer = new SpriteRenderer[PoneHead.Length];
            for (int i = 0; PoneHead.Length > i; i++)
            {
                PoneHeadAnimator[i] = PoneHead[i].GetComponent<Animator>();
                PoneHeadSpriteRenderer[i] = PoneHead[i].GetComponent<SpriteRenderer>();
            }
        }
        #endregion
    }

    void Update()
    { 
        #region Sound

        // The sound volume follows the global setting every frame.
        AudSour.volume = Global.sound;

        #endregion
    }

    void FixedUpdate()
    {
        if(TeleTimer > 0)
        {
            // The teleport moves the transform directly, not the velocity, so physics still runs
            // alongside it.
            gameObject.transform.position = Vector3.MoveTowards(_transform.position, new Vector3(teleX, teleY, gameObject.transform.position.z), WalkSpeed * Time.deltaTime);
            TeleTimer -= Time.deltaTime;
        }

        // This works out to Health divided by HealthMax. For example, 50 of 100 gives 0.5.
        HealthSlider.value = 0.01f * (Health / (HealthMax / 100f));

        IsGrounded = isGrounded();
        if (IsGrounded)
        {
            // A landing counts only while a jump or fall animation is playing, and only then do
            // the air jump and teleport counts reset.
            if (_animatorController.GetCurrentAnimatorStateInfo(0).IsName("Zark_Jump") || (_animatorController.GetCurrentAnimatorStateInfo(0).IsName("PoneJump") || _animatorController.GetCurrentAnimatorStateInfo(0).IsName("PoneFall")))
            {
                if (!Pone)
                {
                    _animatorController.Play("Zark_Idle");
                }
                else
                {
                    _animatorController.Play("PoneIdle");
                }

                JumpCount = 0;
                TeleportCount = 0;
            }
        }

        IsWall = isWall();
        IsMovingPlatform = isMovingPlatform();

        // MovingLock removes player input but keeps the player carried by a moving platform.
        if (!MovingLock)
        {
            if (IsMovingPlatform)
            {
                HandleMovement(horizontal, MovingPlatform_rigidbody.velocity.x);
            }
            else
            {
                HandleMovement(horizontal, 0.0f);
            }
        }
        else
        {
            if (IsMovingPlatform)
            {
                HandleMovement(0.0f, MovingPlatform_rigidbody.velocity.x);
            }
            else
            {
                HandleMovement(0.0f, 0.0f);
            }
        }

        _walkTime -= Time.deltaTime;

        // Once the walk cooldown runs out on the ground, the player falls back to Idle.
        if (_walkTime <= 0 && IsGrounded)
        {
            Idle();
        }

        // The attack lock clears as soon as TimerAt runs out.
        if (TimerAt > 0) TimerAt -= Time.deltaTime;
        else
        {
            AttAlready = false;
        }

        // GetDialogue stays true only while the time set by GetDialogueActivate is running.
        if (TimerS > 0)
        {
            GetDialogue = true;
            TimerS -= Time.deltaTime;
        }
        else
        {
            GetDialogue = false;
        }

        if(TimerInv > 0)
        {
            TimerInv -= Time.deltaTime;
        }
        else
        {
            invulnerable = false;
        }
        // The body and every head are tinted red while invulnerable, and back to white afterward.
        if (invulnerable)
        {
            _spriterenderer.color = new Color(1f, 0.5f, 0.5f, 1f);
            foreach (SpriteRenderer PoneSpriteRenderer in PoneHeadSpriteRenderer)
            {
                PoneSpriteRenderer.color = new Color(1f, 0.5f, 0.5f, 1f);
            }
        }
        else
        {
            _spriterenderer.color = new Color(1f, 1f, 1f, 1f);
            foreach (SpriteRenderer PoneSpriteRenderer in PoneHeadSpriteRenderer)
            {
                PoneSpriteRenderer.color = new Color(1f, 1f, 1f, 1f);
            }
        }

        // The Pone air animation is chosen by vertical speed: faster than 5 downward falls, faster
        // than 5 upward starts a jump, anything between plays the plain jump.
        if (Pone && !IsGrounded)
        {
            if (_rigidbody.velocity.y < -5.0f) 
            {
                _animatorController.Play("PoneFall");
            }
            else if (_rigidbody.velocity.y > 5.0f)
            {
                _animatorController.Play("PoneJumpStart");
            }
            else
            {
                _animatorController.Play("PoneJump");
            }
        }

        // Falls are capped at 25 units per second downward. Below that, each falling step adds
        // (fallmultiplier − 1) times gravity, which is 1.5 extra with 2.5.
        if (_rigidbody.velocity.y < -25)
        {
            _rigidbody.velocity = new Vector2(_rigidbody.velocity.x, -25);
        }
        else if (_rigidbody.velocity.y < 0)
        {
            _rigidbody.velocity = new  Vector2(_rigidbody.velocity.x, _rigidbody.velocity.y + Physics2D.gravity.y * (fallmultiplier - 1) * Time.deltaTime);
        }
        else if (_rigidbody.velocity.y > 0 && !Input.GetButton("Jump"))
        {
            // Rising without Jump held adds drag that grows with upward speed. At 10 up, gravity
            // −9.81, multiplier 2 and a 0.02 step, this step removes about 1.96.
            _rigidbody.velocity = new Vector2(_rigidbody.velocity.x, _rigidbody.velocity.y + _rigidbody.velocity.y * Physics2D.gravity.y * (lowjumpmultiplier - 1) * Time.deltaTime);
        }

        // The respawn point is looked up by tag until one exists.
        if (ResPoint == null)
        {
            try
            {
                ResPoint = GameObject.FindGameObjectWithTag("ResPoint");
            }
            catch
            {
                
            }
        }
        else if (TimerResPoint > 0) TimerResPoint -= Time.deltaTime;
        else
        {
            // Inside an unsafe zone, the point stays put and the check runs again in a second.
            // Otherwise, once per second, it moves to 0.5 above a grounded player, as long as
            // timeScale is 1.
            if (unsafezone) TimerResPoint = 1;
            if (!unsafezone)
            {
                if (Time.timeScale == 1)
                {
                    if (IsGrounded)
                    {
                        ResPoint.transform.position = new Vector3(_transform.position.x, _transform.position.y + 0.5f, _transform.position.z);
                        TimerResPoint = 1;
                    }
                }
            }
        }
    }

    private void HandleMovement(float horizontal, float horizontalMovingPlatform)
    {
            // Against a wall, the horizontal velocity is left as it was instead of being set.
            if (!IsWall)
            {
                _rigidbody.velocity = new Vector2(horizontal * WalkSpeed + horizontalMovingPlatform, _rigidbody.velocity.y);
            }
            
        if (IsGrounded && horizontal == 0)
        {
            Idle();
        }

        // Once airborne, the state switches to Jump. The Pone form gets its air animation from
        // FixedUpdate instead.
        if (!IsGrounded && _moveStatePlayer != MoveState.Jump)
        {
            _moveStatePlayer = MoveState.Jump;
            if (!Pone)
            {
                _animatorController.Play("Zark_Jump");
            }
        }
    }

    bool isGrounded()
    {
        foreach (Transform GroundCheck in GroundChecks)
        {
            Collider2D[] colliders = Physics2D.OverlapCircleAll(GroundCheck.position, groundRadius, whatIsGround);
            for (int i = 0; i < colliders.Length; i++)
            {
                // The player's own collider is skipped, and any other collider on the ground
                // layers counts as ground.
                if (colliders[i].gameObject != gameObject) return true;
            }
                    
        }
        return false;
    }

    bool isWall()
    {
        foreach (Transform WallCheck in WallChecks)
        {
            Collider2D[] colliders = Physics2D.OverlapCircleAll(WallCheck.position, wallRadius, whatIsWall);
            for (int i = 0; i < colliders.Length; i++)
            {
                if (colliders[i].gameObject != gameObject) return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Checks the ground layers with its own radius. It stores the first collider tagged
    /// MovingPlatform, and its Rigidbody2D, for FixedUpdate to read the platform's x velocity.
    /// </summary>
    bool isMovingPlatform()
    {
        foreach (Transform GroundCheck in GroundChecks)
        {
            Collider2D[] colliders = Physics2D.OverlapCircleAll(GroundCheck.position, MovingPlatformRadius, whatIsGround);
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

    //Player Health
    
    public static void RecieveDamage(int dm)
    {
        var player = GameObject.FindGameObjectWithTag("Player").GetComponent<Zark>();
        player.RecieveDamage0(dm);
    }

    public void RecieveDamage0(int dm)
    {
        // A hit during invulnerability is ignored, but the health and lives checks below still
        // run.
        if (!invulnerable)
        {
            AudSour.clip = getHit;
            AudSour.Play();
            Health -= dm;
            invulnerable = true;
            TimerInv = SetInvTimer;
        }
        // Empty health is refilled at the cost of one life. For example, 10 health and 30 damage
        // gives −20, which resets to HealthMax with one fewer life.
        if (Health <= 0)
        {
            Health = HealthMax;
            Lives--;
        }
        if (Lives <= 0)
        {
            Die();
        }
    }

    public static void RecieveDamageFromLava()
    {
        var player = GameObject.FindGameObjectWithTag("Player").GetComponent<Zark>();
        player.RecieveDamageFromLava0();
    }

    public void RecieveDamageFromLava0()
    {
        AudSour.clip = getHit;
        AudSour.Play();
        // Lava skips health and invulnerability entirely and goes straight to zero lives.
        Lives = 0;
        Die();
    }

    public static void RecieveHP(int l)
    {
        var player = GameObject.FindGameObjectWithTag("Player").GetComponent<Zark>();
        player.RecieveHP0(l);
    }

    public void RecieveHP0(int l)
    {
        // Adds l to Health without clamping it to HealthMax.
        Health += l;
    }

    public static void RecieveHPMax()
    {
        var player = GameObject.FindGameObjectWithTag("Player").GetComponent<Zark>();
        player.RecieveHPMax0();
    }

    public void RecieveHPMax0()
    {
        // Goes through the Lives setter, so both bars refresh.
        Lives = maxlives;
        Health = HealthMax;
    }

    private void Die()
    {
        // Die flips the dead menu, the dialogue and this object. Respawn with tr false flips the
        // dialogue back.
        deadMenu.SetActive(!deadMenu.activeSelf);
        Dialogue.SetActive(!Dialogue.activeSelf);
        _animatorController.Play("Death");
        Death = true;
        // Deactivating the player stops its Update and FixedUpdate until something turns it on
        // again.
        gameObject.SetActive(!gameObject.activeSelf);
    }

    public static void HPSet0(int i)
    {
        var player = GameObject.FindGameObjectWithTag("Player").GetComponent<Zark>();
        player.HPSet(i);
    }

    public void HPSet(int i)
    {
        // Goes through the setter, so values above maxlives are ignored.
        Lives = i;
    }

    public void GetDialogueActivate()
    {
        // Each call restarts the short window, so a caller must keep calling to hold GetDialogue
        // true.
        TimerS = SetTimer;
    }

    public static void Respawn0(bool tr)
    {
        var player = GameObject.FindGameObjectWithTag("Player").GetComponent<Zark>();
        player.Respawn(tr);
    }

    public void Respawn(bool tr)
    {   
        // Respawn restores Lives and clears the state flags, but leaves Health as it was.
        Lives = maxlives;
        invulnerable = false;
        Death = false;
        AttAlready = false;
        if (!Pone)
        {
            _animatorController.Play("Zark_Idle");
        }
        else
        {
            _animatorController.Play("PoneIdle");
        }
        if (!tr) Dialogue.SetActive(!Dialogue.activeSelf);
    }

}
