/*
 * Forwards open and close requests to the first SLManager found in the scene, so callers need no
 * reference to it.
 */
using UnityEngine;

public class SLTrigger : MonoBehaviour
{
    public void TriggerSL()
    {
        FindObjectOfType<SLManager>().StartSL();
    }
    public void UnTriggerSL()
    {
        FindObjectOfType<SLManager>().EndSL();
    }
}
