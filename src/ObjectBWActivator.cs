/*
 * Switches two groups of objects when Global.BW changes. Each object's active state is flipped on
 * every change, so the groups show their opposite states only if they start in opposite states.
 */
using UnityEngine;

public class ObjectBWActivator : MonoBehaviour
{
    [SerializeField]
    private GameObject[] BWObjects;

    [SerializeField]
    private GameObject[] NotBWObjects;

    /// <summary>
    /// The BW state last applied. Without it, the objects would be flipped on every frame.
    /// </summary>
    private bool BW;

    void Start()
    {

    }

    void Update()
    {
        if (Global.BW)
        {
            if (!BW)
            {
                foreach (var item in BWObjects)
                {
                    item.SetActive(!item.activeSelf);
                }
                foreach (var item in NotBWObjects)
                {
                    item.SetActive(!item.activeSelf);
                }
                BW = true;
            }
        }
        else
        {
            if (BW)
            {
                foreach (var item in BWObjects)
                {
                    item.SetActive(!item.activeSelf);
                }
                foreach (var item in NotBWObjects)
                {
                    item.SetActive(!item.activeSelf);
                }
                BW = false;
            }
        }
    }
}
