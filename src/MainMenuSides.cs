/*
 * Drives a Rigidbody2D along a chain of Points by setting its velocity toward Points[D] each
 * physics step. A point counts as reached when a circle of checkRadius around any PointChecks
 * transform overlaps that point's object on whatIsPoint, and D then moves on. At the end of the
 * list, PlatformMode picks the next step: reverse (WithBack), pause for TimerConst then reverse
 * (WithTimer), jump to the first point (Loop), or stop (Once). MovingS recomputes the velocity
 * every step and, in Dynamic mode, scales speed by the remaining distance. Motion stays off until
 * Active is set, which MainMenuStart does for its Sides.
 */
using UnityEngine;

public class MainMenuSides : MonoBehaviour {
    private float MovingSpeedFixed;
    private float CoordX;
    private float CoordY;
    /// <summary>
    /// OriginalPath is the distance to the target measured when D last changed; Dynamic speed is
    /// scaled against half of it.
    /// </summary>
    private float OriginalPath;
    private float Path;
    private float Fixer;
    /// <summary>
    /// TimerS is the pause left at an end in WithTimer mode, and velocity is zero while it is
    /// positive.
    /// </summary>
    private float TimerS;
    [Header("Speeds")]
    public float MovingSpeed = 3f;
    [SerializeField]
    private int StartFrom;
    /// <summary>
    /// minusX and minusY hold the sign of the offset to the target as ±1, with 1 for zero.
    /// </summary>
    private float minusX;
    private float minusY;
    /// <summary>
    /// DSaver starts at -1, which is never a valid index, so the first MovingS call always records
    /// OriginalPath.
    /// </summary>
    private float DSaver = -1f;
    private enum PlatformMode {WithBack, WithTimer, Loop, Once};
    private enum PlatformMovingMode {Stable, Dynamic};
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
    private PlatformMode _platformMode = PlatformMode.Once;
    [SerializeField]
    private PlatformMovingMode _platformMovingMode = PlatformMovingMode.Dynamic;
    private Rigidbody2D _rigidbody;
    /// <summary>
    /// N is the last index in Points; D is the index of the current target, starting at StartFrom.
    /// </summary>
    private int N;
    private int D;
    public bool Active;
    /// <summary>
    /// IsEnd is true while walking back down the list.
    /// </summary>
    private bool IsEnd;
    private void Start() {
        _rigidbody = GetComponent<Rigidbody2D>();
        N = Points.Length-1;
        D = StartFrom;
        IsEnd = false;
        // Running MovingS here sets OriginalPath for the starting target before the first physics
        // step.
        MovingS();
    }
    private void FixedUpdate() {
        MovingS();
        IsPlatformPoint = isPlatformPoint();
        if(IsPlatformPoint)
        {
            if(!IsEnd)
            {
                // Moving forward, D advances on arrival; in WithTimer mode it advances only once
                // TimerS has run down to zero.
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
                    // At the last point, WithBack turns round at once by stepping D back.
                    // WithTimer sets IsEnd and starts the pause instead, and the branch below
                    // steps D back once TimerS runs out.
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
                            // Loop jumps to index 0, so the body travels straight from the last
                            // point to the first.
                            D = 0;
                        }
                        if(_platformMode == PlatformMode.Once)
                        {
                            // Clearing Active zeroes the velocity below, and D stays at N.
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
        // Velocity is applied only when no pause is pending and Active is set; otherwise the body
        // is held still.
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
                // Only the current target's own object counts, so passing near other points does
                // not advance D.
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
        // CoordX and CoordY first hold the offset to the target and are then overwritten with the
        // velocity.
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
        if(DSaver != D)
        {
            DSaver = D;
            OriginalPath = Mathf.Sqrt(CoordX*CoordX+CoordY*CoordY);
        }
        Path = Mathf.Sqrt(CoordX*CoordX+CoordY*CoordY);
        if(_platformMovingMode == PlatformMovingMode.Stable)
        {
            MovingSpeedFixed = MovingSpeed;
        }
        else
        {
            // With h = OriginalPath/2, the speed is MovingSpeed*h/Path beyond 1.25h from the
            // target, MovingSpeed*Path/(0.25h) within 0.25h, and MovingSpeed in between. Example
            // with OriginalPath 8 and MovingSpeed 3: Path 8 gives 1.5, Path 4 gives 3, and Path
            // 0.5 gives 1.5.
            if(Path > 1.25f*(0.5f*OriginalPath))
            {
                MovingSpeedFixed = MovingSpeed*(OriginalPath/2/Path);
            }
            else
            {
                if(Path < 0.25f*(0.5f*OriginalPath))
                {
                    MovingSpeedFixed = MovingSpeed/(OriginalPath*0.25f*0.5f/Path);
                }
                else
                {
                    MovingSpeedFixed = MovingSpeed;
                }
            }
        }
        // The larger axis of the offset gets the full speed and the other is scaled to keep the
        // direction. Example: offset (4, 2) at speed 3 gives Fixer 2 and velocity (3, 1.5).
        if(CoordX != 0 && CoordY != 0)
        {
            Fixer = CoordX/CoordY;
            if(CoordX*minusX > CoordY*minusY)
            {
                CoordX = MovingSpeedFixed*minusX;
                CoordY = CoordX/Fixer;
            }
            else
            {
                CoordY = MovingSpeedFixed*minusY;
                CoordX = CoordY*Fixer;
            }
        }
        else
        {
            // When only one axis of the offset is zero, the other axis gets the full speed and the
            // zero axis stays 0.
            if(CoordX == 0)
            {
                CoordY = MovingSpeedFixed*minusY;
            }
            else
            {
                CoordX = MovingSpeedFixed*minusX;
            }
        }
    }
}
