using UnityEngine;
/// <summary>
/// An enemy that wanders at random, deals damage while Player is near its detection points, and
/// charges while the player is in its trigger.
/// </summary>
public class Enemy0 : MonoBehaviour
{
    private bool IsPlayer; //При Триггер входе/выходе
    private bool IsPlayerD; //Обнаружен ли игрок
    [SerializeField] Transform[] PlayerDChecks; //Точки обнаружения игрока
    [SerializeField] Transform[] GroundChecks; //Точки проверки земли
    [SerializeField] Transform[] GroundCornerChecks; //Точки проверки края платформы
    [SerializeField] private LayerMask whatIsGround; //Слои земли
    private GameObject MovingPlatform; //Передвижная платформа
    private Rigidbody2D MovingPlatform_rigidbody; //Rigidbody передвижной платформы, чтобы энеми двигался вместе с ней
    private bool IsGrounded; //Стоит ли энеми на земле
    private bool IsCornerGrounded; //Есть ли земля перед энеми
    private bool IsMovingPlatform; //Стоит ли энеми на передвижной платформе
    private Transform _transform; //Для поворота спрайта
    private enum MoveState {Idle,Attack, Walk}; //енумы состояния, через них обозначается переход анимации и работа скриптов
    int ost; //Для рандома
    private enum DirectionState { Right=0, Left};   //енумы направления
    private MoveState _moveStateEnemy;  //Состояние движения
    private DirectionState _directionState; //Направление
    private GameObject target; //Игрок
    [SerializeField] private LayerMask whatIsPlayer; //Слои игрока
    Animator _animatorController;  //Аниматор
    private Rigidbody2D _rigidbody; //Rigidbody энеми
    [SerializeField] private Collider2D AttackCollider;
    private float _walkTime;
    public int Damage = 1;
    [Header("Speeds")]
    [SerializeField] private float WalkSpeed = 5f; //Скорость бега
    [SerializeField] private float AttackSpeed = 10f; //Скорость бега Агрессии
    [SerializeField] private float PlayerDRadius = 0.25f; //Радиус обнаружения
    [SerializeField] private float groundRadius = 0.2f; //Радиус проверки земли
    [SerializeField] private float groundCornerRadius = 0.2f; //Радиус проверки края платформы
    [SerializeField] private float MovingPlatformRadius = 0.2f; //Радиус проверки передвижной платформы

    public void MoveRight()
    {
        if (_directionState == DirectionState.Left) //Проверка направления
        {
            // Flipping the sign of the x scale mirrors the sprite and keeps the sign rule used in
            // Start.
            _transform.localScale = new Vector3(-_transform.localScale.x, _transform.localScale.y, _transform.localScale.z); //Отражение спрайта по оси X
            _directionState = DirectionState.Right;
        }
        IsCornerGrounded = isCornerGrounded(); //Проверка земли перед энеми
        if (IsMovingPlatform)       //Если на платформе
        {
            if (IsCornerGrounded)   //Если впереди есть земля
            {
                // On a platform, walking speed is added to the platform's speed; at an edge it
                // only rides along.
                _rigidbody.velocity = new Vector2(WalkSpeed + MovingPlatform_rigidbody.velocity.x, _rigidbody.velocity.y); //Бег с учётом скорости платформы
            }
            else
            {
                _rigidbody.velocity = new Vector2(MovingPlatform_rigidbody.velocity.x, _rigidbody.velocity.y); //Движение вместе с платформой
            }
        }
        else //иначе
        {
            // Off a platform at an edge, the enemy stops.
            if (IsCornerGrounded)  //Если впереди есть земля
            {
                _rigidbody.velocity = new Vector2(WalkSpeed, _rigidbody.velocity.y); //То на бег
            }
            else
            {
                _rigidbody.velocity = new Vector2(0, _rigidbody.velocity.y); //Иначе стоп у края
            }
        }
        // A walk never overrides the attack state.
        if (_moveStateEnemy != MoveState.Attack) { _moveStateEnemy = MoveState.Walk; }

    }
    public void MoveLeft()
    {
        if (_directionState == DirectionState.Right) //Проверка направления
        {
            _transform.localScale = new Vector3(-_transform.localScale.x, _transform.localScale.y, _transform.localScale.z); //Отражение спрайта по оси X
            _directionState = DirectionState.Left;
        }
        IsCornerGrounded = isCornerGrounded(); //Проверка земли перед энеми
        if (IsMovingPlatform)       //Если на платформе
        {
            if (IsCornerGrounded)   //Если впереди есть земля
            {
                _rigidbody.velocity = new Vector2(WalkSpeed * -1 + MovingPlatform_rigidbody.velocity.x, _rigidbody.velocity.y); //Бег с учётом скорости платформы
            }
            else
            {
                _rigidbody.velocity = new Vector2(MovingPlatform_rigidbody.velocity.x, _rigidbody.velocity.y); //Движение вместе с платформой
            }
        }
        else //иначе
        {
            if (IsCornerGrounded)  //Если впереди есть земля
            {
                _rigidbody.velocity = new Vector2(WalkSpeed * -1, _rigidbody.velocity.y); //То на бег
            }
            else
            {
                _rigidbody.velocity = new Vector2(0, _rigidbody.velocity.y); //Иначе стоп у края
            }
        }	
        if (_moveStateEnemy != MoveState.Attack) { _moveStateEnemy = MoveState.Walk; }
    }
    void Start()
    {
        target = GameObject.FindGameObjectWithTag("Player");
        _animatorController = GetComponent<Animator>();
        _transform = GetComponent<Transform>();
        _rigidbody = GetComponent<Rigidbody2D>();
        _directionState = transform.localScale.x > 0 ? DirectionState.Right : DirectionState.Left; //направление берётся по знаку масштаба по оси x
    }
    private bool isPlayerD()
    {  //Проверяется, касается ли игрок точек обнаружения
        foreach (Transform point in PlayerDChecks)
        {
            Collider2D[] colliders = Physics2D.OverlapCircleAll(point.position, PlayerDRadius, whatIsPlayer);
            for (int i = 0; i < colliders.Length; i++)
            {
                // target is found by tag in Start, and a null target throws here.
                if (colliders[i].gameObject == target.gameObject)
                {
                    return true;
                }
            }
        }
        return false;
    }
    void FixedUpdate()
    {
        // The checks run before any movement this step, so edge and platform data are fresh.
        IsPlayerD = isPlayerD();    //Проверка обнаружения игрока
        IsCornerGrounded = isCornerGrounded();  //Проверка земли перед энеми
        IsGrounded = isGrounded();      //Проверка земли под энеми
        IsMovingPlatform = isMovingPlatform();  //Проверка передвижной платформы

        if (IsPlayerD)
        {
            // Damage goes to Zark on every physics step while detection holds, without any
            // cooldown.
            Zark.RecieveDamage(Damage);
        }

        // Range(0,100) % 75 gives 0 to 74, so 1 and 2 each come up with a chance of 2 in 100, left
        // or right.
        ost = Random.Range(0, 100) % 75; //Случайный выбор движения
        if (IsPlayer)   //Если игрок в триггере
        {
            if (_directionState == DirectionState.Right) //Если туда
            {
                // A charge keeps the current facing and never turns toward the player.
                _rigidbody.velocity = new Vector2(AttackSpeed, _rigidbody.velocity.y);
            }
            if (_directionState == DirectionState.Left) //И туда
            {
                    _rigidbody.velocity = new Vector2(-AttackSpeed, _rigidbody.velocity.y);
            }

            if (_moveStateEnemy != MoveState.Attack) //Если не в атаке, то
            {
                _animatorController.Play("Enemy_0_Attack"); //Анимация атаки
                _moveStateEnemy = MoveState.Attack; //Режим атаки
            }

        }
        else {  //Если игрока нет, то
                // On leaving attack, Attack2 is played and then Idle replays Enemy_0_Idle at once
                // in the same step.
                if (_moveStateEnemy != MoveState.Idle) //Если не режим Idle, то
            {
                _animatorController.Play("Enemy_0_Attack2");
                _moveStateEnemy = MoveState.Idle; //Снова режим покоя выставим
                Idle();
            }
            if (ost == 1)
            {
                MoveLeft(); //Влево
            }
            if (ost == 2)
            {
                
                MoveRight(); //Вправо
                
            }
            // With no ground ahead on a platform, velocity matches the platform so the enemy stays
            // on it.
            if (!IsCornerGrounded && IsMovingPlatform) {  //Без земли впереди на платформе энеми движется вместе с ней
                    _rigidbody.velocity = new Vector2(MovingPlatform_rigidbody.velocity.x, _rigidbody.velocity.y);
                }
            }
        // _walkTime is never set above 0, so Idle runs every step, and only the attack state keeps
        // its animation.
        _walkTime -= Time.deltaTime;
        if (_walkTime <= 0)
        {
            Idle();
        }
    }
    /// <summary>
    /// Does nothing while attacking, so only the trigger exit branch ends an attack.
    /// </summary>
    void Idle() //Переход в покой, если энеми не атакует
        {
        if (_moveStateEnemy != MoveState.Attack)
        {
            _moveStateEnemy = MoveState.Idle;
            _animatorController.Play("Enemy_0_Idle");
        }
    }
    private bool isGrounded()
    {   //Проверяется, касается ли земля точек под энеми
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
    {  //Проверяется, есть ли земля у края перед энеми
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

    private bool isMovingPlatform()
    {  //Проверяется, стоит ли энеми на передвижной платформе, чтобы двигаться вместе с ней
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
    /// Any trigger collider on this object reports the player, not only AttackCollider.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject == target) //Если в триггер вошёл игрок
        {
            IsPlayer = true;
        }
    }
    void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.gameObject == target)  //Если игрок вышел
        {
            IsPlayer = false;
        }
    }
}
