/*
 * At Start, renames the assigned Out object to Out followed by CurrentFloor, for example Out2 for
 * floor 2.
 */
using UnityEngine;

public class OutRenamer : MonoBehaviour
{
    [SerializeField]
    private GameObject Out;
    public int CurrentFloor;
    void Start()
    {
        Out.name = "Out"+CurrentFloor;
    }
    void Update()
    {
        
    }
}
