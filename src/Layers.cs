/*
 * Three parallax background layers that follow the camera's current follow target, differing only
 * in divisor (10, 15, 20) and default vertical offset (1, -2, 2). Each LateUpdate places the layer
 * at the target's x minus that x divided by the divisor, so a larger divisor tracks the target
 * more closely. At target x = 100 the layers sit at 90, about 93.3 and 95. With camera mode 1
 * outside the boss room, and after a one-second delay, a layer eases toward that spot at 15 units
 * per second instead of snapping.
 */
using UnityEngine;

public class Layer1 : MonoBehaviour
{
    [SerializeField] float xMax;
    [SerializeField] float yMax;
    [SerializeField] float xFix;
    [SerializeField] float xMin;
    [SerializeField] float yMin;
    [SerializeField] private float yFix = 1f;
    private Transform target;
    float MovingSpeed = 15f;
    float TimerZ =1f;
    void Start()
    {

    }

    void LateUpdate()
    {
        // The target is read from the main camera every frame, so the layer follows whatever
        // CameraFollowScript is tracking, including the boss's Target2 during the fight.
        target = GameObject.Find("Main Camera").GetComponent<CameraFollowScript>().target;
        try
        {
            xFix = target.position.x / 10;
            // TimerZ must be below zero to ease. It is reset to 1 while the boss room is active
            // and counts down otherwise, so for about a second after leaving the room the layer
            // keeps snapping.
            if ((Global.CameraType == 1) && (TimerZ < 0) && (Global.BossRoom == false))
            {
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(target.position.x - xFix, target.position.y + yFix, transform.position.z), MovingSpeed * Time.deltaTime);

            }

            else
            {
                transform.position = new Vector3(target.position.x - xFix, target.position.y + yFix, transform.position.z);
                if (Global.BossRoom == true)
                {
                    TimerZ = 1f;
                }
                else
                {
                    TimerZ -= Time.deltaTime;
                }
            }
        }
        catch (System.Exception ex)
        {
            // Any exception in the block, such as a missing target, is printed and the layer stays
            // where it was for this frame.
            print(ex.Message);
        }
    }
}

/// <summary>
/// Same behaviour as Layer1, with divisor 15 and default offset -2.
/// </summary>
public class Layer2 : MonoBehaviour
{
    [SerializeField] float xMax;
    [SerializeField] float yMax;
    [SerializeField] float xFix;
    [SerializeField] float xMin;
    [SerializeField] float yMin;
    [SerializeField] private float yFix = -2f;
    private Transform target;
    float MovingSpeed = 15f;
    float TimerZ =1f;
    void Start()
    {

    }

    void LateUpdate()
    {
        target = GameObject.Find("Main Camera").GetComponent<CameraFollowScript>().target;
        try
        {
            xFix = target.position.x / 15;
            if ((Global.CameraType == 1) && (TimerZ < 0) && (Global.BossRoom == false))
            {
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(target.position.x - xFix, target.position.y + yFix, transform.position.z), MovingSpeed * Time.deltaTime);

            }

            else
            {
                transform.position = new Vector3(target.position.x - xFix, target.position.y + yFix, transform.position.z);
                if (Global.BossRoom == true)
                {
                    TimerZ = 1f;
                }
                else
                {
                    TimerZ -= Time.deltaTime;
                }
            }
        }
        catch (System.Exception ex)
        {
            print(ex.Message);
        }
    }
}

/// <summary>
/// Same behaviour as Layer1, with divisor 20 and default offset 2.
/// </summary>
public class Layer3 : MonoBehaviour
{
    [SerializeField] float xMax;
    [SerializeField] float yMax;
    [SerializeField] float xFix;
    [SerializeField] float xMin;
    [SerializeField] float yMin;
    [SerializeField] private float yFix = 2f;
    private Transform target;
    float MovingSpeed = 15f;
    float TimerZ =1f;

    void Start()
    {

    }

    void LateUpdate()
    {
        target = GameObject.Find("Main Camera").GetComponent<CameraFollowScript>().target;
        try
        {
            xFix = target.position.x / 20;
            if ((Global.CameraType == 1) && (TimerZ < 0) && (Global.BossRoom == false))
            {
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(target.position.x - xFix, target.position.y + yFix, transform.position.z), MovingSpeed * Time.deltaTime);

            }

            else
            {
                transform.position = new Vector3(target.position.x - xFix, target.position.y + yFix, transform.position.z);
                if (Global.BossRoom == true)
                {
                    TimerZ = 1f;
                }
                else
                {
                    TimerZ -= Time.deltaTime;
                }
            }
        }
        catch (System.Exception ex)
        {
            print(ex.Message);
        }
    }
}
