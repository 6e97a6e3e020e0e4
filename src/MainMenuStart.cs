/*
 * Moves its Rigidbody2D through Points, giving the larger axis a constant MovingSpeed. It uses the
 * same arrival test and end-of-list modes as MainMenuSides. Once its target index D is 1, it sets
 * Active on every MainMenuSides in Sides, which starts their motion. Unlike the sides, it starts
 * Active by default and has no distance-based speed profile.
 */
using UnityEngine;

public class MainMenuStart : MonoBehaviour {
    [HeaderAttribute("Speeds")]
    public float MovingSpeed = 3f;
    private float CoordX;
    private float CoordY;
    private float Fixer;
    /// <summary>
    /// TimerS is the pause left at an end in WithTimer mode; velocity is zero while it is positive.
    /// </summary>
    private float TimerS;
    [SerializeField]
    private int StartFrom;
    /// <summary>
    /// minusX and minusY are the ±1 signs of the offset to the target, with 1 for zero.
    /// </summary>
    private float minusX;
    private float minusY;
    private enum PlatformMode {WithBack, WithTimer, Loop, Once};
    [SerializeField]
    private float TimerConst = 5f;
    [SerializeField]
    private float checkRadius = 0.2f;
    [SerializeField]
    private Transform[] PointChecks;
    [SerializeField]
    private Transform[] Points;
    [SerializeField]
    private LayerMask whatIsPoint;
    private bool IsPlatformPoint;
    [SerializeField]
    private PlatformMode _platformMode;
    [SerializeField]
    private MainMenuSides[] Sides;
    [SerializeField]
    private bool Active = true;
    private Rigidbody2D _rigidbody;
    private int N;
    /// <summary>
    /// N is the last index in Points, and D is the current target index, starting at StartFrom.
    /// </summary>
    private int D;
    private bool IsEnd;
    private void Start() {
        _rigidbody = GetComponent<Rigidbody2D>();
        N = Points.Length-1;
        D = StartFrom;
        IsEnd = false;
        MovingS();
    }
    private void FixedUpdate() {
        MovingS();
        IsPlatformPoint = isPlatformPoint();
        if(IsPlatformPoint)
        {
            if(!IsEnd)
            {
                // Moving forward, D advances on arrival; in WithTimer mode this waits until TimerS
                // reaches zero.
                if(D < N)
                {
                    if(_platformMode == PlatformMode.WithTimer && TimerS > 0)
                    {
                        TimerS -= Time.deltaTime;
                    }
                    else
                    {
                        D++;
                    }
                }
                else
                {
                    // At the last point, WithBack steps D back at once. WithTimer sets IsEnd and
                    // starts the pause, and D is stepped back below once the pause ends.
                    if(_platformMode == PlatformMode.WithBack || _platformMode == PlatformMode.WithTimer)
                    {
                        IsEnd = true;
                        if(_platformMode == PlatformMode.WithTimer)
                        {
                            TimerS = TimerConst;
                        }
                        else
                        {
                            D--;
                        }
                    }
                    else
                    {
                        if(_platformMode == PlatformMode.Loop)
                        {
                            D = 0;
                        }
                        if(_platformMode == PlatformMode.Once)
                        {
                            // Clearing Active stops the body while D stays at N.
                            Active = false;
                        }
                    }
                }
            }
            else
            {
                // The return trip mirrors the forward branch, stepping D down toward 0.
                if(D > 0)
                {
                    if(_platformMode == PlatformMode.WithTimer && TimerS > 0)
                    {
                        TimerS -= Time.deltaTime;
                    }
                    else
                    {
                        D--;
                    }
                }
                else
                {
                    if(_platformMode == PlatformMode.WithBack || _platformMode == PlatformMode.WithTimer)
                    {
                        IsEnd = false;
                        if(_platformMode == PlatformMode.WithTimer)
                        {
                            TimerS = TimerConst;
                        }
                        else
                        {
                            D++;
                        }
                    }
                    else
                    {
                        if(_platformMode == PlatformMode.Loop)
                        {
                            D = N;
                        }
                    }
                }
            }
        }
        // While D equals 1, Active is set on each side every step. With StartFrom 0, the sides
        // therefore start once the first point is reached.
        if(D == 1)
        {
            foreach (var item in Sides)
            {
                item.Active = true;
            }
        }
        // Velocity is applied only with no pause pending and Active set.
        if(TimerS <= 0 && Active)
        {
            _rigidbody.velocity = new Vector2(CoordX ,CoordY);
        }
        else
        {
            _rigidbody.velocity = new Vector2(0, 0);
        }
    }
    private bool isPlatformPoint()
    {
        foreach (Transform pointCheck in PointChecks)
        {
            Collider2D[] colliders = Physics2D.OverlapCircleAll(pointCheck.position, checkRadius, whatIsPoint);
            for (int i = 0; i < colliders.Length; i++)
            {
                // Only the current target's object counts as an arrival.
                if (colliders[i].gameObject == Points[D].gameObject)
                {
                    return true;
                }
            }
        }
        return false;
    }
    private void MovingS()
    {
        // The offset to the target is computed here and later replaced by the velocity.
        CoordX = Points[D].position.x - transform.position.x;
        CoordY = Points[D].position.y - transform.position.y;
        if(CoordX < 0)
        {
            minusX = -1;
        }
        else
        {
            minusX = 1;
        }
        if(CoordY < 0)
        {
            minusY = -1;
        }
        else
        {
            minusY = 1;
        }
        // Example: offset (-1, -5) at speed 3 gives |x| < |y|, so CoordY is -3 and CoordX is -3 *
        // 0.2 = -0.6.
        if(CoordX != 0 && CoordY != 0)
        {
            Fixer = CoordX/CoordY;
            if(CoordX*minusX > CoordY*minusY)
            {
                CoordX = MovingSpeed*minusX;
                CoordY = CoordX/Fixer;
            }
            else
            {
                CoordY = MovingSpeed*minusY;
                CoordX = CoordY*Fixer;
            }
        }
        else
        {
            // When only one axis of the offset is zero, the other gets the full speed.
            if(CoordX == 0)
            {
                CoordY = MovingSpeed*minusY;
            }
            else
            {
                CoordX = MovingSpeed*minusX;
            }
        }
    }
}
