/*
 * Destroys the GameObjects listed in GO when the static DestroyGObjects0 is called. LoaderHelper
 * calls it before changing scene.
 */
using UnityEngine;

public class ObjectsDestroyer : MonoBehaviour
{
    [SerializeField]
    private GameObject[] GO;

    public static void DestroyGObjects0()
    {
        // Needs an object named ObjectsDestroyer. Otherwise Find returns null and the call throws.
        GameObject.Find("ObjectsDestroyer").GetComponent<ObjectsDestroyer>().DestroyGObjects();
    }

    public void DestroyGObjects()
    {
        foreach (var item in GO)
        {
            Destroy(item);
        }
    }
}
