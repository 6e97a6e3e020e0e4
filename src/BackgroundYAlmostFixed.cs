/*
 * Places this background relative to the camera's follow target on every late frame. It is shifted
 * back by a fifth of the target's x and a tenth of its y, so it trails the target. With camera
 * type 1, outside a boss room and once the settle timer has run out, it glides toward that spot at
 * 15 units per second; otherwise it snaps there.
 */
using UnityEngine;

public class BackgroundYAlmostFixed : MonoBehaviour
{
    [SerializeField] private float xFix;
    [SerializeField] private float yFix = 1;
    [SerializeField] private float xMax;
    [SerializeField] private float xMin;
    [SerializeField] private float yMax;
    [SerializeField] private float yMin;

    private Transform target;
    private float MovingSpeed = 15f;
    private float TimerZ = 1f;

    // Start is called before the first frame update
    private void Start()
    {

    }

    private void LateUpdate()
    {
        // The target is read from the camera's follow script on every frame, so a change of target
        // takes effect at once.
        target = GameObject.Find( "Main Camera" ).GetComponent<CameraFollowScript>().target;

        try
        {
            // Example: a target at x = 50, y = 20 gives fixes of 10 and 2, so the background aims
            // at (40, 18).
            xFix = target.position.x / 5;
            yFix = target.position.y / 10;

            if ( Global.CameraType == 1 && TimerZ < 0 && !Global.BossRoom )
            {
                transform.position = Vector3.MoveTowards( transform.position, new Vector3( target.position.x - xFix, target.position.y - yFix, transform.position.z ), MovingSpeed * Time.deltaTime );
            }
            else
            {
                transform.position = new Vector3( target.position.x - xFix, target.position.y - yFix, transform.position.z );
                if ( Global.BossRoom )
                {
                    // While in a boss room the timer is held at 1 second, so after leaving the
                    // room there is one more second of snapping before gliding resumes.
                    TimerZ = 1f;
                }
                else
                {
                    TimerZ -= Time.deltaTime;
                }
            }

        }
        catch ( System.Exception e )
        {
            Debug.Log( e.Message );
        }
    }
}
