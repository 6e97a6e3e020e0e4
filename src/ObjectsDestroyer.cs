using UnityEngine;

public class ObjectsDestroyer : MonoBehaviour
{
    [SerializeField]
    private GameObject[] GO;

    public static void DestroyGObjects0()
    {
        ObjectsDestroyer tester = GameObject.Find("ObjectsDestroyer").GetComponent<ObjectsDestroyer>();
        tester.DestroyGObjects();
    }

    public void DestroyGObjects()
    {
        foreach (var item in GO)
        {
            Destroy(item);
        }
    }
}
