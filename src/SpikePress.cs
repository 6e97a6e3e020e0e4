/*
 * Moves a spike press up and down through an ordered list of target points, and switches a set of
 * BigSpike objects on while the press travels outward. Each physics step recomputes the direction
 * toward PressPoints[D] and uses isPressPoint to tell when that target has been reached. D then
 * steps up to the last point and back down to the first. The press waits TimerConst seconds at the
 * first point and 2 seconds at the last. While Active is false, the press returns to the first
 * point and stays there with the spikes off.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SpikePress : MonoBehaviour {

    private float MovingSpeed;
    [Header("Speeds")]
    public float MovingSpeedConst = 12.0f;
    [SerializeField] private float TimerConst = 8.0f;

    private float CoordX, CoordY, Fixer;

    [SerializeField] private Transform[] PressPointChecks;
    [SerializeField] private Transform[] PressPoints;

    [SerializeField] private float checkRadius = 0.2f;

    float TimerS, minusX, minusY;

    [SerializeField] private BigSpike[] BiSp;
    [SerializeField] LayerMask whatIsPoint;
    [SerializeField]
    bool IsPressPoint;

    Rigidbody2D _rigidbody;
    int N;
    [SerializeField]int D;

    bool SpeedChange;
    public bool Active;
    bool IsEnd;

    // Use this for initialization
    void Start () {
        _rigidbody = GetComponent<Rigidbody2D>();
        // N is the index of the last point. With three points N is 2, so D runs 0, 1, 2 and then
        // back to 0.
        N = PressPoints.Length - 1;
        D = 0;
        IsEnd = false;
        // MovingSpeed is still zero at this call, so CoordY starts at zero until the first
        // FixedUpdate.
        MovingS();
        MovingSpeed = MovingSpeedConst;
    }

    void FixedUpdate () {
        // The direction comes from D as it was before this step changes it, so the press follows a
        // new target from the next step on.
        MovingS();

        IsPressPoint = isPressPoint();

        // Inactive and already resting on the first point: the press holds still.
        if (!Active && IsPressPoint && D == 0)
        {
            _rigidbody.velocity = new Vector2(0, 0);
            foreach (BigSpike BiSpike in BiSp)
            {
                BiSpike.Active = false;
            }
        }
        else if (!Active)
        {
            // Inactive anywhere else: the cycle resets and the press heads back to the first point
            // at whatever MovingSpeed was last set.
            D = 0;
            IsEnd = false;
            MovingS();
            _rigidbody.velocity = new Vector2(0, CoordY);
            foreach (BigSpike BiSpike in BiSp)
            {
                BiSpike.Active = false;
            }
        }
        else
        {
            if (IsPressPoint)
            {
                if (!IsEnd)
                {
                    // TimerS is only set at the two ends, so it is already zero at an intermediate
                    // point. D then advances at once, and the press passes through that point
                    // without stopping.
                    if (D < N)
                    {
                        if (TimerS > 0)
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
                        // Reaching the last point starts a 2 second wait before the way back.
                        IsEnd = true;
                        TimerS = 2;
                    }
                }
                else
                {
                    if (D > 0)
                    {
                        if (TimerS > 0)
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
                        // Back at the first point, the outward cycle restarts after TimerConst
                        // seconds.
                        IsEnd = false;
                        TimerS = TimerConst;
                    }
                }
            }
            // The press moves only while no wait is running. During a wait it stands still and the
            // spikes are off.
            if (TimerS <= 0)
            {
                _rigidbody.velocity = new Vector2(0, CoordY);
                if (D > 0)
                {
                    MovingSpeed = MovingSpeedConst;
                    foreach (BigSpike BiSpike in BiSp)
                    {
                        BiSpike.Active = true;
                    }
                }
                else
                {
                    // Only the final leg back to the first point runs at a third of the speed,
                    // with the spikes off. For example, a MovingSpeedConst of 12 gives 4.
                    MovingSpeed = MovingSpeedConst / 3;
                    foreach (BigSpike BiSpike in BiSp)
                    {
                        BiSpike.Active = false;
                    }
                }
            }
            else
            {
                _rigidbody.velocity = new Vector2(0, 0);
                foreach (BigSpike BiSpike in BiSp)
                {
                    BiSpike.Active = false;
                }
            }
        }
    }

    /// <summary>
    /// Returns true when any check circle overlaps the current target PressPoints[D] on the
    /// whatIsPoint layers. Any other point it touches is ignored.
    /// </summary>
    bool isPressPoint()
    {
        foreach (Transform PressPointCheck in PressPointChecks)
        {
            Collider2D[] colliders = Physics2D.OverlapCircleAll(PressPointCheck.position, checkRadius, whatIsPoint);
            for (int i = 0; i < colliders.Length; i++)
            {
                if (colliders[i].gameObject == PressPoints[D].gameObject) return true;
            }

        }
        return false;
    }

    void MovingS()
    {
        // Only the sign of the difference is kept, measured from the first check transform. The y
        // velocity is then MovingSpeed toward the target, whatever the distance.
        CoordY = PressPoints[D].position.y - PressPointChecks[0].position.y; if (CoordY < 0) minusY = -1; else minusY = 1;
        CoordY = MovingSpeed * minusY;
    }
}
