/*
 * Drives a 2D platform character. Input methods set a movement state and play animations.
 * FixedUpdate probes overlap circles for ground, walls, moving platforms and enemies, then writes
 * the Rigidbody2D velocity. A toggle flagged BM swaps the walk speed, jump force and animation
 * names, and enables an attack that removes every Enemy-tagged collider found in reach. Lives
 * change only through the Lives property, which refreshes both lives bars. A hit starts an
 * invulnerability countdown, and reaching zero lives calls Die. Static wrappers look up the object
 * named "Player" and forward to instance methods, so other scripts need no reference.
 */
using UnityEngine;

public class Player : MonoBehaviour {
    #region Public Variables

    [SerializeField]
    float SetTimer = 0.04f, SetInvTimer = 5;
    [SerializeField]
    Transform Bullet_Particle_Cluster;
    [SerializeField]
    AudioClip getHit;
    [SerializeField]
    AudioSource AudSour;
    /// <summary>
    /// Countdowns for the two windows above, decremented in FixedUpdate.
    /// </summary>
    float TimerS, TimerInv;
    /// <summary>
    /// Set by Die and cleared by Respawn; the keyboard controller ignores all input while it is
    /// true.
    /// </summary>
    public bool Death;
    public GameObject Dialogue;
    [SerializeField]
    public int maxlives = 4;
    [SerializeField]
    private GameObject deadMenu;
    bool invulnerable;
    [SerializeField]
    int lives;
    /// <summary>
    /// Both bars are found in Start, and every Lives assignment calls Refresh on them, so they must
    /// exist before any lives change.
    /// </summary>
    LivesBar livesbar;
    LivesBarEmpty livesbarempty;
    /// <summary>
    /// True while TimerS is positive; save points poll it to detect an interaction.
    /// </summary>
    public bool GetDialogue;
    #endregion

    #region Editor Variables

    [Header("Speeds")]
    [SerializeField]
    float WalkSpeed = 5.0f;
    [SerializeField]
    float WalkSpeedBM = 10.0f;
    [SerializeField]
    float JumpForce = 500.0f;
    [SerializeField]
    float JumpForceBM = 700.0f;
    [SerializeField]
    bool BM;
    /// <summary>
    /// BMAtt alternates the two attack animations. BMAttAlready blocks a new attack until
    /// BMIdleAfterAttack0 clears it.
    /// </summary>
    bool BMAtt = true;
    bool BMAttAlready = false;
    /// <summary>
    /// Gate that must be set before BMIdleA may toggle BM mode.
    /// </summary>
    [SerializeField]
    bool BMActivate;

    #endregion

    #region Private Variables

    /// <summary>
    /// Seconds after the last move call before FixedUpdate falls back to Idle. Move calls arrive
    /// every frame while a key is held, so this timer keeps being refilled.
    /// </summary>
    private float _walkCooldown = 0.2f;
    private MoveState _moveStatePlayer;
    private DirectionState _directionState;

    private Transform _transform;
    private Rigidbody2D _rigidbody;
    private Animator _animatorController;
    private float _walkTime;
    /// <summary>
    /// Last enemy found by isEnemy, consumed by BMAttack.
    /// </summary>
    private GameObject target;
    /// <summary>
    /// Platform cached by isMovingPlatform; FixedUpdate reads its Rigidbody2D only when the check
    /// succeeds.
    /// </summary>
    private GameObject MovingPlatform;
    private Rigidbody2D MovingPlatform_rigidbody;
    [SerializeField]
    private Transform[] GroundChecks, WallChecks, PlayerAttackChecks;
    [SerializeField]
    private float groundRadius = 0.2f, wallRadius = 0.2f, PlayerAttackRadius = 1f, MovingPlatformRadius = 0.2f;
    [SerializeField]
    private LayerMask whatIsGround, whatIsWall, whatIsEnemy;
    /// <summary>
    /// The contact flags are recomputed each physics step. jump is latched by Jump() and stays set
    /// until a grounded step consumes it.
    /// </summary>
    private bool IsGrounded, IsWall, IsEnemy, IsMovingPlatform, jump;

    #endregion

    #region Monobehaviors

    /// <summary>
    /// A value above maxlives is ignored, with no change and no bar refresh. With maxlives 4,
    /// setting 5 keeps the old count. There is no lower bound, so damage can push lives below zero,
    /// which RecieveDamage0 treats as death.
    /// </summary>
    public int Lives {
        get {
            return lives;
        }
        set {
            if (value < maxlives + 1) {
                lives = value;
                livesbar.Refresh();
                livesbarempty.Refresh();
            }
        }
    }
    /// <summary>
    /// Negates localScale.x only when the facing actually changes, so repeated calls do not flip
    /// back and forth. While jumping, only the facing changes. Otherwise the walk cooldown is
    /// refilled and the walk animation is picked by mode and invulnerability. In BM mode a running
    /// attack is not interrupted.
    /// </summary>
    public void MoveRight () {
        if (_directionState == DirectionState.Left) {
            
            _transform.localScale = new Vector3 (-_transform.localScale.x, _transform.localScale.y, _transform.localScale.z);
            _directionState = DirectionState.Right;
        }
            
            
        if (_moveStatePlayer != MoveState.Jump)    {
            _walkTime = _walkCooldown;
            if (!BM) {
                _moveStatePlayer = MoveState.Walk;
                
                if (invulnerable) {
                    _animatorController.Play("WalkInv");
                }
                else {
                    _animatorController.Play("Walk");
                }
            }
            else if (_moveStatePlayer != MoveState.Attack)
            {
                _moveStatePlayer = MoveState.Walk;

                if (invulnerable)
                {
                    _animatorController.Play("BMWalkInv");
                }
                else
                {
                    _animatorController.Play("BMWalk");
                }
            }
        }
    }
    /// <summary>
    /// Mirror of MoveRight. Horizontal velocity itself comes from the input axis in HandleMovement,
    /// not from here.
    /// </summary>
    public void MoveLeft () {
        if (_directionState == DirectionState.Right) {

            _transform.localScale = new Vector3 (-_transform.localScale.x, _transform.localScale.y, _transform.localScale.z);
            _directionState = DirectionState.Left;
        }
            
        if (_moveStatePlayer != MoveState.Jump)      {
            _walkTime = _walkCooldown;
            if (!BM) {      
                _moveStatePlayer = MoveState.Walk;
                if (invulnerable) {
                    _animatorController.Play("WalkInv");
                }
                else {
                    _animatorController.Play("Walk");
                }
            }
            else if (_moveStatePlayer != MoveState.Attack)
            {
                _moveStatePlayer = MoveState.Walk;
                if (invulnerable)
                {
                    _animatorController.Play("BMWalkInv");
                }
                else
                {
                    _animatorController.Play("BMWalk");
                }
            }
        }
    }
    /// <summary>
    /// Only records the request. HandleMovement applies the force on the next grounded physics
    /// step, so a press made in the air stays pending until landing.
    /// </summary>
    public void Jump () {
        jump = true;
    }
    /// <summary>
    /// Toggles BM mode only while grounded with BMActivate set, and plays the idle animation of the
    /// new mode at once.
    /// </summary>
    public void BMIdleA () {
        if (IsGrounded && BMActivate)
        {
            if (!BM)
            {
                BM = true;
                if (invulnerable) {
                    _animatorController.Play("BMIdleInv");
                }
                else {
                    _animatorController.Play("BMIdle");
                }
            }
            else
            {
                BM = false;
                if (invulnerable) {
                    _animatorController.Play("IdleInv");
                }
                else {
                    _animatorController.Play("Idle");
                }
            }
        }
    }
    /// <summary>
    /// Looks up the object named "Player" on every call and requires it to carry a Player
    /// component.
    /// </summary>
    public static void BMIdleAfterAttack()
    {
        Player CurPlayer = (GameObject.Find("Player")).GetComponent<Player>();
        CurPlayer.BMIdleAfterAttack0();
    }
    /// <summary>
    /// Ends an attack. State returns to Idle so idle and walk animations can play again, and the
    /// next BMAttack is allowed.
    /// </summary>
    public void BMIdleAfterAttack0()
    {
        _moveStatePlayer = MoveState.Idle;
        BMAttAlready = false;
    }
    /// <summary>
    /// Skips when already idle, so the animation is not restarted each frame. Also skips during an
    /// attack, so the attack animation is not cut off.
    /// </summary>
    private void Idle () {
        if (_moveStatePlayer != MoveState.Attack && _moveStatePlayer != MoveState.Idle) {
            _moveStatePlayer = MoveState.Idle;
            if (BM)
            {
                if (invulnerable)
                {
                    _animatorController.Play("BMIdleInv");
                }
                else
                {
                    _animatorController.Play("BMIdle");
                }
            }
            else
            {
                if (invulnerable)
                {
                    _animatorController.Play("IdleInv");
                }
                else
                {
                    _animatorController.Play("Idle");
                }
            }
        }
    }
    /// <summary>
    /// Successive calls alternate animations through BMAtt: the first plays BMAttack1, the next
    /// BMAttack2, and so on. Each branch then removes enemies one per loop pass until isEnemy finds
    /// none.
    /// </summary>
    public void BMAttack() {
        if (BM && !BMAttAlready)
        {
            if (BMAtt == true)
            {
                _moveStatePlayer = MoveState.Attack;
                if (invulnerable)
                {
                    _animatorController.Play("BMAttack1Inv");
                }
                else
                {
                    _animatorController.Play("BMAttack1");
                }
                BMAttAlready = true;
                BMAtt = false;
                IsEnemy = isEnemy();
                while (IsEnemy)
                {
                    AudSour.clip = getHit;
                    AudSour.Play();
                    Instantiate(Bullet_Particle_Cluster, new Vector3(target.transform.position.x, target.transform.position.y, target.transform.position.z), Quaternion.identity);
                    // Untagging before Destroy ends the loop. Destroy takes effect later, so the
                    // next overlap still returns this collider, and only the missing Enemy tag
                    // stops it from being picked again.
                    target.tag = "Untagged";
                    Destroy(target);
                    IsEnemy = isEnemy();
                }
            }
            else
            {
                _moveStatePlayer = MoveState.Attack;
                if (invulnerable)
                {
                    _animatorController.Play("BMAttack2Inv");
                }
                else
                {
                    _animatorController.Play("BMAttack2");
                }
                BMAttAlready = true;
                BMAtt = true;
                IsEnemy = isEnemy();
                while (IsEnemy)
                {
                    AudSour.clip = getHit;
                    AudSour.Play();
                    Instantiate(Bullet_Particle_Cluster, new Vector3(target.transform.position.x, target.transform.position.y, target.transform.position.z), Quaternion.identity);
                    target.tag = "Untagged";
                    Destroy(target);
                    IsEnemy = isEnemy();
                }
            }
        }
    }
    #endregion

    #region Unity Event Functions

    /// <summary>
    /// Lives start full, and the bars are looked up before their first refresh. Initial facing
    /// comes from the sign of localScale.x, so an object placed mirrored starts facing left.
    /// </summary>
    private void Start () {
        lives = maxlives;

        livesbar = (LivesBar)FindObjectOfType(typeof(LivesBar));
        livesbar.Refresh();

        livesbarempty = (LivesBarEmpty) FindObjectOfType(typeof(LivesBarEmpty));
        livesbarempty.Refresh();

        _transform = GetComponent<Transform> ();
        _rigidbody = GetComponent<Rigidbody2D> ();
        _animatorController = GetComponent<Animator> ();

        _directionState = transform.localScale.x > 0.0f ? DirectionState.Right : DirectionState.Left;
    }
    /// <summary>
    /// Volume follows the global setting every frame.
    /// </summary>
    private void Update()
    {
        AudSour.volume = Global.sound;
    }
    /// <summary>
    /// Contact checks run first so HandleMovement sees this step's state. On a moving platform, the
    /// platform's x velocity is added so the character rides along.
    /// </summary>
    private void FixedUpdate () {
        IsGrounded = isGrounded();
        IsWall = isWall();
        IsMovingPlatform = isMovingPlatform();
        float horizontal = Input.GetAxis ("Horizontal");
        if (IsMovingPlatform)
        {
            HandleMovement(horizontal, MovingPlatform_rigidbody.velocity.x);
        }
        else
        {
            HandleMovement(horizontal, 0);
        }
        // If no move call has refilled _walkTime in the last 0.2 s and the character is grounded,
        // it falls back to Idle.
        _walkTime -= Time.deltaTime;
        if (_walkTime <= 0.0f && IsGrounded) {
            Idle();
        }
        // GetDialogue stays true for SetTimer seconds (0.04 by default) after GetDialogueActivate.
        // This gives other objects a short window to notice the key press.
        if (TimerS > 0)
        {
            GetDialogue = true;
            TimerS -= Time.deltaTime;
        }
        else
        {
            GetDialogue = false;
        }
        // invulnerable clears only once TimerInv runs out, 5 seconds after a hit with the default
        // SetInvTimer.
        if (TimerInv > 0)
        {
            TimerInv -= Time.deltaTime;
        }
        else
        {
            invulnerable = false;
        }
    }

    #endregion

    /// <summary>
    /// Outside BM mode, velocity is written unless the character is grounded against a wall, so
    /// walls do not block input in the air. In BM mode any wall contact skips the write and keeps
    /// the previous x velocity. Vertical velocity is always carried over.
    /// </summary>
    private void HandleMovement(float horizontal, float horizontalMovingPlatform) {

        if (!BM)
        {
            if ((!IsWall && IsGrounded) || (!IsGrounded))
            {
                _rigidbody.velocity = new Vector2(horizontal * WalkSpeed + horizontalMovingPlatform, _rigidbody.velocity.y);
            }
        }
        else
        {
            if (!IsWall)
            {
                _rigidbody.velocity = new Vector2(horizontal * WalkSpeedBM + horizontalMovingPlatform, _rigidbody.velocity.y);
            }
        }

        // IsGrounded is cleared at once so the airborne animation branch below runs in this same
        // step.
        if (IsGrounded && jump) {
            IsGrounded = false;
            jump = false;
            if (!BM)
            {
                _rigidbody.AddForce(new Vector2(0, JumpForce));
            }
            else
            {
                _rigidbody.AddForce(new Vector2(0, JumpForceBM));
            }
        }
            
        // Zero input while grounded asks for Idle; Idle itself ignores the request during an
        // attack.
        if (IsGrounded && horizontal == 0) {
            Idle();
        }
        // Entering the air switches to the jump animation once. The Jump state then makes move
        // calls skip animation changes until Idle resets the state after landing.
        if(!IsGrounded && _moveStatePlayer != MoveState.Jump) {
            if (!BM)
            {
                _moveStatePlayer = MoveState.Jump;

                if (invulnerable)
                {
                    _animatorController.Play("JumpInv");
                }
                else
                {
                    _animatorController.Play("JumpStart");
                    _animatorController.Play("Jump");
                }   
            }
            else if (_moveStatePlayer != MoveState.Attack)
            {
                _moveStatePlayer = MoveState.Jump;
                if (invulnerable)
                {
                    _animatorController.Play("BMJumpInv");
                }
                else
                {
                    _animatorController.Play("BMJumpStart");
                    _animatorController.Play("BMJump");
                }
            }
            
        }
            
    }
    /// <summary>
    /// True when any ground check circle overlaps a ground-layer collider that is not the
    /// character's own.
    /// </summary>
    private bool isGrounded () {
        foreach (var groundCheck in GroundChecks) {
            var collider2Ds = Physics2D.OverlapCircleAll(groundCheck.position, groundRadius, whatIsGround);
            for (var i = 0; i < collider2Ds.Length; i++) {
                if (collider2Ds[i].gameObject != gameObject) {
                    
                    return true;
                }
                 
            }
        }
        return false;
    }
    private bool isWall () {
        foreach (var WallCheck in WallChecks) {
            var collider2Ds = Physics2D.OverlapCircleAll(WallCheck.position, wallRadius, whatIsWall);
            for (var i = 0; i < collider2Ds.Length; i++) {
                if (collider2Ds[i].gameObject != gameObject) {

                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Both the layer mask and the Enemy tag must match. The first match is stored in target for
    /// BMAttack.
    /// </summary>
    private bool isEnemy()
    {
        foreach (var PlayerAttackCheck in PlayerAttackChecks)
        {
            var collider2Ds = Physics2D.OverlapCircleAll(PlayerAttackCheck.position, PlayerAttackRadius, whatIsEnemy);
            for (var i = 0; i < collider2Ds.Length; i++)
            {
                if (collider2Ds[i].gameObject.CompareTag("Enemy"))
                {
                    target = collider2Ds[i].gameObject;
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Reuses the ground check points with a separate radius. A hit caches the platform and its
    /// Rigidbody2D for the velocity offset in FixedUpdate.
    /// </summary>
    private bool isMovingPlatform()
    {
        foreach (var groundCheck in GroundChecks)
        {
            var collider2Ds = Physics2D.OverlapCircleAll(groundCheck.position, MovingPlatformRadius, whatIsGround);
            for (var i = 0; i < collider2Ds.Length; i++)
            {
                if (collider2Ds[i].gameObject.CompareTag("MovingPlatform"))
                {
                    MovingPlatform = collider2Ds[i].gameObject;
                    MovingPlatform_rigidbody = MovingPlatform.GetComponent<Rigidbody2D>();
                    return true;
                }

            }
        }
        return false;
    }
    /// <summary>
    /// Static entry point for damage, forwarding to the instance found by name.
    /// </summary>
    public static void RecieveDamage (int dm) {
        Player CurPlayer = (GameObject.Find("Player")).GetComponent<Player>();
        CurPlayer.RecieveDamage0(dm);
    }
    /// <summary>
    /// Damage is ignored while invulnerable, but the death check below still runs. With 4 lives, a
    /// hit of 1 leaves 3 and starts 5 s of invulnerability. A hit of 4 leaves 0 and calls Die.
    /// </summary>
    public void RecieveDamage0(int dm)
    {
        if (!invulnerable)
        {
            AudSour.clip = getHit;
            AudSour.Play();
            Lives = Lives - dm;
            invulnerable = true;
            TimerInv = SetInvTimer;
                if (BM)
                {
                    _animatorController.Play("BMIdleInv");
                }
                else
                {
                    _animatorController.Play("IdleInv");
                }
        }
        if (Lives <= 0)
        {
            Die();
        }
    }
    public static void RecieveDamageFromLava()
    {
        Player CurPlayer = (GameObject.Find("Player")).GetComponent<Player>();
        CurPlayer.RecieveDamageFromLava0();
    }
    /// <summary>
    /// Ignores invulnerability: lives drop straight to 0 and Die runs in every case.
    /// </summary>
    public void RecieveDamageFromLava0()
    {
        AudSour.clip = getHit;
        AudSour.Play();
        Lives = 0;
        Die();
    }
    public static void RecieveHP(int l)
    {
        Player CurPlayer = (GameObject.Find("Player")).GetComponent<Player>();
        CurPlayer.RecieveHP0(l);
    }
    /// <summary>
    /// Healing past maxlives is rejected by the setter, not clamped. With maxlives 4 and 3 lives,
    /// adding 2 leaves 3.
    /// </summary>
    public void RecieveHP0(int l)
    {
            Lives = Lives + l;
    }
    public static void RecieveHPMax ()
    {
        Player CurPlayer = (GameObject.Find("Player")).GetComponent<Player>();
        CurPlayer.RecieveHPMax0();
    }
    public void RecieveHPMax0()
    {
            Lives = maxlives;
    }
    /// <summary>
    /// Toggles, rather than sets, the dead menu, the dialogue and the character's own active state.
    /// Each must therefore be in the opposite state beforehand. Deactivating the object stops its
    /// Update and FixedUpdate.
    /// </summary>
    private void Die () {
        deadMenu.SetActive(!deadMenu.activeSelf);
        Dialogue.SetActive(!Dialogue.activeSelf);
        _animatorController.Play("Death");
        Death = true;
        gameObject.SetActive(!gameObject.activeSelf);
    }
    public static void HPSet0 (int i)
    {
        Player CurPlayer = (GameObject.Find("Player")).GetComponent<Player>();
        
        CurPlayer.HPSet(i);
    }
    public void HPSet(int i)
    {
        Lives = i;
    }
    /// <summary>
    /// Opens the GetDialogue window that FixedUpdate counts down.
    /// </summary>
    public void GetDialogueActivate()
    {
        TimerS = SetTimer;
    }
    public static void Respawn0(bool tr)
    {
        Player CurPlayer = (GameObject.Find("Player")).GetComponent<Player>();
        CurPlayer.Respawn(tr);
    }
    /// <summary>
    /// Restores full lives and clears death, invulnerability and BM mode. The Dialogue object is
    /// toggled back only when tr is false.
    /// </summary>
    public void Respawn(bool tr)
    {
        Lives = maxlives;
        invulnerable = false;
        Death = false;
        BM = false;
        BMAttAlready = false;
        _animatorController.Play("Idle");
        if (!tr)
        {
            Dialogue.SetActive(!Dialogue.activeSelf);
        }
    }
    #region Monobehaviors

    /// <summary>
    /// Walk, Jump and Idle decide which calls may replace the current animation. Attack blocks BM
    /// movement animations until BMIdleAfterAttack0.
    /// </summary>
    private enum MoveState {
        Idle,
        Attack,
        Walk,
        Jump
    }

    /// <summary>
    /// Tracks facing so localScale.x is negated only on an actual turn.
    /// </summary>
    private enum DirectionState {
        Right,
        Left
    }

    #endregion
}
