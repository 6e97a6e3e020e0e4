/*
 * Places a background layer each LateUpdate relative to the camera's target to give a parallax
 * effect. The layer's offset from the target is the target's position divided by xFixRe or yFixRe,
 * plus xFixAdd or yFixAdd. It snaps to that point in a boss room, while the camera type is not 1,
 * or while TimerZ has not yet dropped below zero. Otherwise it glides toward the point at
 * MovingSpeed.
 */
using UnityEngine;

public class BackgroundFollowScript : MonoBehaviour {
    [SerializeField]
    private float xMax;
    [SerializeField]
    private float yMax;
    [SerializeField]
    private float xFix;
    public float xFixAdd;
    public float xFixAddOriginal;
    [SerializeField]
    private float xFixRe;
    [SerializeField]
    private float yFix;
    public float yFixAdd;
    public float yFixAddOriginal;
    [SerializeField]
    private float yFixRe;
    [SerializeField]
    private float xMin;
    [SerializeField]
    private float yMin;
    private float MovingSpeed = 15f;
    private Transform target;
    /// <summary>
    /// TimerZ counts down only while snapping outside a boss room, and a boss room resets it to 1,
    /// so about a second of snapping follows each boss room.
    /// </summary>
    private float TimerZ = 1f;
    private float Xfin;
    void Start()
    {
        xFixAddOriginal = xFixAdd;
        yFixAddOriginal = yFixAdd;
    }

    void LateUpdate()
    {
        // The target is fetched again every frame; if it is missing, the position reads below
        // throw and the exception is only logged.
        target = GameObject.Find("Main Camera").GetComponent<CameraFollowScript>().target;
        try{
            // The tracked x never goes below -9, so the layer stops following the target further
            // left.
            if(target.position.x < -9){
                Xfin = -9;
            }
            else{
                Xfin = target.position.x;
            }
            if(xFixRe != 0){
                // Example: Xfin 20, xFixRe 4 and xFixAdd 1 give xFix 6, so the layer sits at x 14.
                xFix = Xfin / xFixRe + xFixAdd;
            }
            else{
                xFix = xFixAdd;
            }
            if(yFixRe != 0){
                yFix = target.position.y / yFixRe + yFixAdd;
            }
            else{
                yFix = yFixAdd;
            }
            if(Global.CameraType == 1 && TimerZ < 0 && !Global.BossRoom)
            {
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(Xfin - xFix, target.position.y - yFix, transform.position.z), MovingSpeed * Time.deltaTime);
            }
            else
            {
                transform.position = new Vector3(Xfin - xFix, target.position.y - yFix, transform.position.z);
                if(Global.BossRoom)
                {
                    TimerZ = 1;
                }
                else
                {
                    TimerZ -= Time.deltaTime;
                }
            }

        }
        catch(System.Exception e){
            Debug.Log(e.Message);
        }
    }
}
