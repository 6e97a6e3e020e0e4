/*
 * Pins the object to the fixed point xFix, yFix in LateUpdate, after other movement each frame,
 * keeping its own z, and plays the AncientPlatformSmall animation state every frame.
 */
using UnityEngine;
using UnityEngine.U2D;

public class FirstPlatform : MonoBehaviour
{
    [SerializeField] float xMax;
    [SerializeField] float yMax;
    [SerializeField] float xMin;
    [SerializeField] float yMin;
    [SerializeField] private float xFix = -54.64f;
    [SerializeField] private float yFix = 5.53f;
    private Animator _animatorController;


    void Start()
    {
        _animatorController = GetComponent<Animator>();
    }

    void LateUpdate()
    {
        transform.position = new Vector3(xFix, yFix, transform.position.z);
        _animatorController.Play("AncientPlatformSmall");
    }
}
