/*
 * Moves the camera after each frame's movement to follow the object tagged Player, with its x
 * never below -9. For about the first second it snaps straight to the offset point while TimerZ
 * counts down, and only then does Global.CameraType choose the easing mode. Any exception, such as
 * a missing target, is logged and the frame is skipped.
 */
using System;
using UnityEngine;

public class CameraFollowScript : MonoBehaviour {
    [SerializeField] private float xMax;
    [SerializeField] private float yMax;
    [SerializeField] private float xFix;
    [SerializeField] private float xMin;
    [SerializeField] private float yMin;
    float Xfin;
    public Transform target;
    [SerializeField] public float yFix = 4f;
    public float yFixBase = 4f;
    float MovingSpeed = 15f;
    float MovingSpeed2 = 1f;
    float TimerZ = 1f;
    private void Start() {
        target = GameObject.FindGameObjectWithTag("Player").transform;
    }
    void LateUpdate()
    {
        try { 
        // Clamp example: a target at x = -12 gives Xfin = -9, so the camera stops panning left.
        if (target.position.x < -9f){
            Xfin = -9f;
        }
        else { 
        Xfin = target.position.x;
        }
        // TimerZ drops only in the snap branch below, so both easing modes start once it is below
        // zero.
        if (Global.CameraType == 1 && TimerZ < 0) {
        transform.position = Vector3.MoveTowards(transform.position, new Vector3(Xfin + xFix, target.position.y + yFix, transform.position.z), MovingSpeed * Time.deltaTime);
        }
        else if (Global.CameraType == 2 && TimerZ < 0)
        {
                // This mode ignores xFix and yFix; at 50 fps each frame covers 2% of the remaining
                // distance.
                transform.position = Vector3.Lerp(transform.position, new Vector3(Xfin, target.position.y, transform.position.z), MovingSpeed2 * Time.deltaTime);
        }
        else
        {
                // This branch also keeps running for any CameraType other than 1 or 2.
                transform.position = new Vector3(Xfin + xFix, target.position.y + yFix, transform.position.z);
                TimerZ -= Time.deltaTime;
        }
        }
        catch (System.Exception e) { Debug.Log(e.Message); }
    }
}
