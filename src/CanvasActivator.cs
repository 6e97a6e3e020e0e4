/*
 * Toggles CanvasA each time an object tagged CanvasReactivator appears or disappears, with i
 * recording which state was last handled.
 */
using UnityEngine;

public class CanvasActivator : MonoBehaviour
{
    [SerializeField] private GameObject CanvasA;
    int i;
    void Start()
    {
        
    }

    void Update()
    {
        if (GameObject.FindWithTag("CanvasReactivator") != null)
        {
            if (i == 1)
            {
                i=0;
                CanvasA.SetActive(!CanvasA.activeSelf);
            }
        }
        else {
            // Since i starts at 0, the canvas also toggles on the first frame if no reactivator
            // exists.
            if (i == 0)
            { 
                i=1;
                CanvasA.SetActive(!CanvasA.activeSelf); 
            }
        }
    }
}
