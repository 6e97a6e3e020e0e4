/*
 * Moves a Rigidbody2D platform between the PlatformPoints transforms. D is the index of the
 * current target and N is the last index. Each physics step, MovingS works out a velocity toward
 * PlatformPoints[D], then isPlatformPoint checks whether any PlatformPointChecks transform touches
 * that point's collider. On arrival, _platformMode decides the next index, and IsEnd records
 * whether the platform is heading back toward index 0. TimerS pauses the platform at the ends in
 * WithTimer mode, and Active = false stops it for good.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

public class MovingPlatform : MonoBehaviour
{
    #region Enums

    /// <summary>
    /// Moving Mode of the Platform
    /// </summary>
    private enum PlatformMode
    {
        //Loops with changing accending and descending
        WithBack,
        //Loops with changing accending and descending with Timer in each checkpoint
        WithTimer,
        //Loop
        Loop,
        //Moves once on the way 
        Once
    }

    /// <summary>
    /// Opeartion with speed in Moving mode of the Platform
    /// </summary>
    private enum PlatformMovingMode
    {
        //Moves with stable speed in all ways
        Stable,
        //Changes it's speed in middle of checkpoint route
        Dynamic
    }

    #endregion

    #region Serialized Fields

    [SerializeField] private PlatformMode _platformMode;

    [SerializeField] private PlatformMovingMode _platformMovingMode;

    [Header("Speeds")]
    //Speed of the Platform
    public float MovingSpeed = 3f;

    //The time of stop in Checkpoints in Mode WithTimer
    [SerializeField] private float TimerConst = 5f;

    //Radius of Checkpoint Entry
    [SerializeField] private float checkRadius = 0.2f;

    [SerializeField]
    private bool Active = true;

    /// <summary>
    /// Probe transforms on the platform. Arrival counts when any of them overlaps the target point.
    /// </summary>
    [SerializeField] private Transform[] PlatformPointChecks;

    /// <summary>
    /// Waypoints in route order. Each one needs a collider on the whatIsPoint layer to be detected.
    /// </summary>
    [SerializeField] private Transform[] PlatformPoints;

    //Checkpoint layer
    [SerializeField] private LayerMask whatIsPoint;

    //Number of platform index to start from
    [SerializeField] private int StartFrom;
    #endregion

    #region Private Fields

    /// <summary>
    /// Starts at -1, which never equals an index, so the first MovingS call records OriginalPath.
    /// </summary>
    private float DSaver = -1;
    private bool IsPlatformPoint;
    private float MovingSpeedFixed;
    private float CoordX;
    private float CoordY;
    private float minusX;
    private float minusY;
    private float OriginalPath;
    private float Path;
    private float Fixer;
    private float TimerS;
    private Rigidbody2D _rigidbody;
    /// <summary>
    /// N is the last waypoint index. D is the waypoint being moved toward.
    /// </summary>
    private int N;
    private int D;
    private bool IsEnd;

    #endregion

    void Start()
    {
        _rigidbody = GetComponent<Rigidbody2D>();
        N = PlatformPoints.Length - 1;
        D = StartFrom;
        IsEnd = false;
        MovingS();
    }

    void FixedUpdate()
    {
        // Velocity is computed before the arrival check. So a change of D in this step takes
        // effect on the next physics step.
        MovingS();
        IsPlatformPoint = isPlatformPoint();

        if (IsPlatformPoint)
        {
            if (!IsEnd)
            {
                if (D < N)
                {
                    // TimerS is set only when a route end is reached. So in WithTimer mode it
                    // counts down at that end before the index moves on.
                    if (_platformMode == PlatformMode.WithTimer && TimerS > 0)
                    {
                        TimerS -= Time.deltaTime;
                    }
                    else
                    {
                        D++;
                    }
                }
                else if (_platformMode == PlatformMode.WithBack || _platformMode == PlatformMode.WithTimer || _platformMode == PlatformMode.Once)
                {
                    // For WithBack and Once, the index turns back at once. For WithTimer, the
                    // pause starts, and the next arrival frames count it down before D is
                    // decremented.
                    IsEnd = true;
                    if (_platformMode == PlatformMode.WithTimer)
                    {
                        TimerS = TimerConst;
                    }
                    else
                    {
                        D--;
                    }
                }
                else if (_platformMode == PlatformMode.Loop)
                {
                    // Loop jumps straight back to waypoint 0 and keeps going forward.
                    D = 0;
                }
            }
            else
            {
                if (D > 0)
                {
                    if (_platformMode == PlatformMode.WithTimer && TimerS > 0)
                    {
                        TimerS -= Time.deltaTime;
                    }
                    else
                    {
                        D--;
                    }
                }
                else if (_platformMode == PlatformMode.WithBack || _platformMode == PlatformMode.WithTimer)
                {
                    IsEnd = false;
                    if (_platformMode == PlatformMode.WithTimer)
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
                    if (_platformMode == PlatformMode.Loop)
                    {
                        D = N;
                    }
                    if (_platformMode == PlatformMode.Once)
                    {
                        // Once mode reaches this point only after returning to waypoint 0. Trace
                        // with three points: 0, 1, 2, then back to 1, then 0, then stop.
                        Active = false;
                    }
                }
            }
        }

        // The platform stands still while a timer is running or after Once has finished.
        if (TimerS <= 0 && Active)
        {
            _rigidbody.velocity = new Vector2(CoordX, CoordY);
        }
        else
        {
            _rigidbody.velocity = new Vector2(0, 0);
        }
    }

    //Tests whether the platform has reached the checkpoint or not
    private bool isPlatformPoint()
    {
        foreach (var item in PlatformPointChecks)
        {
            // Looks only for the target waypoint's object, so passing through other waypoints does
            // not count.
            Collider2D[] hitColliders = Physics2D.OverlapCircleAll(item.position, checkRadius, whatIsPoint);
 
            for (int i = 0; i < hitColliders.Length; i++)
            {
                if (hitColliders[i].gameObject == PlatformPoints[D].gameObject)
                {
                    return true;
                }
            }
        }
        return false;
    }

    //Calculates all components of movement direction vector
    private void MovingS()
    {
        // Starts from the offset to the target. Only its signs and its X:Y ratio are kept for the
        // velocity.
        CoordX = PlatformPoints[D].position.x - transform.position.x;
        CoordY = PlatformPoints[D].position.y - transform.position.y;

        if (CoordX < 0)
        {
            minusX = -1;
        }
        else
        {
            minusX = 1;
        }
        if (CoordY < 0)
        {
            minusY = -1;
        }
        else
        {
            minusY = 1;
        }

        // OriginalPath is the distance at the moment the target changed, which the Dynamic mode
        // uses as a scale.
        if (DSaver != D)
        {
            DSaver = D;
            OriginalPath = Mathf.Sqrt(CoordX*CoordX + CoordY*CoordY);
        }

        Path = Mathf.Sqrt(CoordX*CoordX + CoordY*CoordY);

        //calculates speed in Dynamic mode
        if (_platformMovingMode == PlatformMovingMode.Stable)
        {
            MovingSpeedFixed = MovingSpeed;
        }
        else if (Path > 1.25f * (0.5f * OriginalPath))
        {
            // Dynamic start: while more than 0.625 of OriginalPath remains, speed is scaled down.
            // For OriginalPath 10 and Path 10, speed is halved. At Path 8 it is 0.625 times
            // MovingSpeed.
            MovingSpeedFixed = MovingSpeed * (OriginalPath*0.5f/Path);
        }
        else if (Path < 0.25f * (0.5f * OriginalPath))
        {
            // Dynamic finish: below 0.125 of OriginalPath, speed falls with distance. For
            // OriginalPath 10 and Path 0.625, speed is halved.
            MovingSpeedFixed = MovingSpeed / (OriginalPath*0.25f*0.5f/Path);
        }
        else
        {
            MovingSpeedFixed = MovingSpeed;
        }

        if (CoordX != 0 && CoordY != 0)
        {
            Fixer = CoordX / CoordY;
            // The larger axis gets the full speed and the other keeps the offset ratio. For offset
            // (3, -1.5) at speed 3, Fixer is -2 and the velocity is (3, -1.5). So diagonal moves
            // are faster than MovingSpeed overall.
            if (CoordX*minusX > CoordY*minusY)
            {
                CoordX = MovingSpeedFixed*minusX;
                CoordY = CoordX / Fixer;
            }
            else
            {
                CoordY = MovingSpeedFixed*minusY;
                CoordX = CoordY * Fixer;
            }
        }
        else if (CoordX == 0)
        {
            // Straight vertical or horizontal offsets move only along one axis, since Fixer would
            // divide by zero.
            CoordY = MovingSpeedFixed*minusY;
        }
        else
        {
            CoordX = MovingSpeedFixed*minusX;
        }
    }
}
