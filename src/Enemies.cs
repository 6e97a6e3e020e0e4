using UnityEngine;

/// <summary>
/// Holds the patrol fields and overlap checks for enemies, with public state.
/// </summary>
public class Enemies : MonoBehaviour{
    public Transform[] PlayerDChecks; //Точки обнаружения игрока
    public Transform[] GroundChecks; //Точки проверки земли
    public Transform[] GroundCornerChecks; //Точки проверки края платформы
    public LayerMask whatIsGround; //Слои земли
    public GameObject MovingPlatform; //Передвижная платформа
    public Rigidbody2D MovingPlatform_rigidbody; //Rigidbody передвижной платформы, чтобы энеми двигался вместе с ней
    public bool IsGrounded; //Стоит ли энеми на земле
    public bool IsCornerGrounded; //Есть ли земля перед энеми
    public bool IsMovingPlatform; //Стоит ли энеми на передвижной платформе
    public Transform _transform; //Для поворота спрайта
    public Animator _animatorController;  //Аниматор
    public GameObject target; //Объект задачи
    public Rigidbody2D _rigidbody; //Rigidbody энеми
    public LayerMask whatIsPlayer; //Слои игрока
    public float _walkTime;
    [Header("Speeds")]
    public float WalkSpeed = 5f; //Скорость бега
    public float AttackSpeed = 10f; //Скорость бега Агрессии
    public float JumpForce = 500f; //Сила прыжка
    public float PlayerDRadius = 0.25f; //Радиус обнаружения
    public float groundRadius = 0.2f; //Радиус проверки земли
    public float groundCornerRadius = 0.2f; //Радиус проверки края платформы
    public float MovingPlatformRadius = 0.2f; //Радиус проверки передвижной платформы
    public Enemies.MoveState _moveStateEnemy; //Состояние движения
    public Enemies.DirectionState _directionState; //Направление
    public enum MoveState {Idle,Attack, Walk}; //енумы состояния, через них обозначается переход анимации и работа скриптов
    public enum DirectionState { Right=0,Left};   //енумы направления

    void Start()
    {
        target = GameObject.Find("Player");
        _animatorController = GetComponent<Animator>();
        _transform = GetComponent<Transform>();
        _rigidbody = GetComponent<Rigidbody2D>();
        // A positive x scale means facing right, and the flipping code keeps this rule.
        _directionState = transform.localScale.x > 0 ? DirectionState.Right : DirectionState.Left; //направление берётся по знаку масштаба по оси x
    }
    public bool isPlayerD()
    {
        foreach (Transform point in PlayerDChecks)
        {
            Collider2D[] colliders = Physics2D.OverlapCircleAll(point.position, PlayerDRadius, whatIsPlayer);
            for (int i = 0; i < colliders.Length; i++)
            {
                // Counts a hit only when it is the exact object found by the name Player.
                if (colliders[i].gameObject == target)
                {
                    return true;
                }
            }
        }
        return false;
    }
    public bool isGrounded()
    {
        foreach (Transform point in GroundChecks)
        {
            Collider2D[] colliders = Physics2D.OverlapCircleAll(point.position, groundRadius, whatIsGround);
            for (int i = 0; i < colliders.Length; i++)
            {
                // Ignores the enemy's own collider if it is on the ground layers.
                if (colliders[i].gameObject != gameObject)
                {
                    return true;
                }
            }
        }
        return false;
    }
    public bool isCornerGrounded()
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
    /// Uses the ground check points but its own radius, and keeps the first collider tagged
    /// MovingPlatform.
    /// </summary>
    public bool isMovingPlatform()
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
