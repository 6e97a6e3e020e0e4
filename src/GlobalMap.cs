/*
 * Static room layouts shared by all LevelGenerator instances, with one list slot for each floor
 * from 0 to Global.Floor, a floor count and a flag that stops generation.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlobalMap : MonoBehaviour
{
    [SerializeField] public static List<RoomInfo>[] MapInfGlobal = new List<RoomInfo>[Global.Floor + 1];
    [SerializeField] public static int MapInfGlobalIndex = 0;
    public static bool IsGenerated = false; 
    public GlobalMap ()
    {

    }
    public void Starter ()
    {

    }

    void Start()
    {
       

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
