/*
 * Spins its object 0.5 degrees about z each rendered frame, so the speed follows frame rate.
 */
using UnityEngine;

public class BG1 : MonoBehaviour
{
    void Start()
    {
        
    }
    void Update()
    {
        transform.Rotate(new Vector3(0, 0, 0.5f));
    }
}
