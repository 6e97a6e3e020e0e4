using UnityEngine;
using UnityEngine.Serialization;

public class SawOnStick : MonoBehaviour
{
    [SerializeField] private float speed = 5;

    // Start is called before the first frame update
    void Start()
    {
    }

    /// <summary>
    /// Speed is degrees per physics step: 5 at 0.02 s gives 250°/s.
    /// </summary>
    void FixedUpdate()
    {
        transform.Rotate(new Vector3(0, 0, speed));
    }
}
