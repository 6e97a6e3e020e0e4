using UnityEngine;

/// <summary>
/// Pushes the first body found at the check points along the belt while Active.
/// </summary>
public class Conveyor : MonoBehaviour
{
    [SerializeField] Transform[] ConveyorChecks; //Точки проверки на ленте
    [SerializeField] private LayerMask whatIsPoint; //Слои информации
    private bool IsPlatformPoint;   //Есть ли объект на ленте
    [SerializeField] private ConveyorDir _convdir;  //Направление Конвеера
    private enum ConveyorDir { Left, Right };   //Перечисление Направлений
    [Header("Speeds")]
    public float MovingSpeed = 3f;  //Скорость передвижения
    [SerializeField] private float checkRadius = 0.2f;  //проверка
    private GameObject ObjectOnBelt;
    private Rigidbody2D _rigidbody; //Rigidbody объекта на ленте
    public bool Active = true;  //Переключатель
    bool IsEnd;
    bool sA = false;
    Animator _animatorController;  //Переменная для доступа к аниматору
    void Start()
    {
        _animatorController = GetComponent<Animator>();
    }
    void FixedUpdate()
    {
        if (Active)
        {
            IsPlatformPoint = isPlatformPoint();    //Проверка объектов в точках ленты
            if (IsPlatformPoint)    //Если на ленте, то
            {
                if (_convdir == ConveyorDir.Right)  //Если направление вправо
                {
                    // The player keeps its own velocity with MovingSpeed added each physics step,
                    // while other bodies are set to exactly MovingSpeed.
                    if (ObjectOnBelt.CompareTag("Player"))
                    {
                        // This addition builds up every FixedUpdate unless the player's own
                        // movement code resets velocity.
                        _rigidbody.velocity = new Vector2(_rigidbody.velocity.x + MovingSpeed, _rigidbody.velocity.y);
                    }
                    else
                    {
                        _rigidbody.velocity = new Vector2(MovingSpeed, _rigidbody.velocity.y);
                    }
                }
                else
                {
                    if (ObjectOnBelt.CompareTag("Player"))//если  лево, то влево так же
                    {
                        _rigidbody.velocity = new Vector2(_rigidbody.velocity.x - MovingSpeed, _rigidbody.velocity.y);
                    }
                    else
                    {
                        _rigidbody.velocity = new Vector2(-MovingSpeed, _rigidbody.velocity.y);
                    }
                }
            }
            // sA stops the animation from being restarted every step, so Play runs only on a
            // change of Active.
            if (sA == false)
            {
                _animatorController.Play("ConveyorWork");
                sA = true;
            }
        }
        else
        {
            if (sA == true)
            {
                _animatorController.Play("ConveyorIdle");
                sA = false;
            }
        }
    }
    /// <summary>
    /// Returns on the first collider that is not the belt itself and stores its body in
    /// ObjectOnBelt and _rigidbody.
    /// </summary>
    private bool isPlatformPoint()
    {  //Проверяется, какой объект нужного слоя касается точек ленты, чтобы конвеер хватал его
        foreach (Transform point in ConveyorChecks)
        {
            Collider2D[] colliders = Physics2D.OverlapCircleAll(point.position, checkRadius, whatIsPoint);
            for (int i = 0; i < colliders.Length; i++)
            {
                if (colliders[i].gameObject != gameObject)
                {
                    ObjectOnBelt = colliders[i].gameObject;
                    // _rigidbody is null if the found object has no Rigidbody2D, and FixedUpdate
                    // then throws.
                    _rigidbody = ObjectOnBelt.GetComponent<Rigidbody2D>();
                    return true;
                }
            }
        }
        return false;
    }
}
