/*
 * Builds a floor one room per frame. Each room prefab is spawned at the object named "Out" plus
 * the floor number, and that marker is destroyed, so the next frame's lookup needs the new room to
 * carry a marker with that name. Challenge and connector rooms alternate until BlocksNumber rooms
 * exist, then one boss room and one augmentation room follow, each recorded as a RoomInfo. The
 * list is then copied into GlobalMap for this floor, and GlobalMap.IsGenerated is set, which stops
 * every generator.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;
using System.Linq;

public class LevelGenerator : MonoBehaviour
{
    [SerializeField] private Rooms Roomz;
    [SerializeField] private bool active = true;
    [SerializeField] private int BlocksNumber = 5;
    [SerializeField] private int CurrentFloor;
    [SerializeField] private bool ChallengeType = true;
    [SerializeField] private bool EndCreation;
    [SerializeField] private bool BossRoom;
    private bool AugmentationRoom;
    /// <summary>
    /// Indices of the challenge rooms used since the last reset, with -1 marking free slots; i
    /// counts the filled slots, so no challenge room repeats until all have been used.
    /// </summary>
    [SerializeField] private int[] N;
    private int i;
    private GameObject Out;
    private GameObject EnemySpawner;
    private float x;
    private float y;
    private float z;

    [SerializeField] public List<RoomInfo> MapInf;
    [SerializeField] public int MapInfIndex;
    /// <summary>
    /// Counts every room placed, the boss and augmentation rooms included.
    /// </summary>
    [SerializeField] public int FoundIn;

    private void Start()
    {
        MapInf = new List<RoomInfo>();
        MapInfIndex = 0;
        // One slot for each challenge prefab.
        N = new int[Roomz.BlocksWithChallenge.Length];
        for (int j = 0; j < N.Length; j++)
        {
            N[j] = -1;
        }
    }

    private void Update()
    {
        if (!GlobalMap.IsGenerated && active)
        {
            if (FoundIn < BlocksNumber)
            {
                if (ChallengeType)
                {
                    // Если надо бы генерировать блок с вызовом, то сделать следующее:
                    Out = GameObject.Find("Out" + CurrentFloor);
                    x = Out.transform.position.x;
                    y = Out.transform.position.y;
                    z = Out.transform.position.z;
                    // Destroy takes effect at the end of the frame, before the next frame's Find,
                    // so the next lookup returns the new room's marker.
                    Destroy(Out);

                    // Example with 3 prefabs, N = [2, 0, 1] and i = 3: every draw matches some
                    // slot and restarts the scan; once a match falls on slot 2, all slots are
                    // found filled, N is cleared, i becomes 0, and the current draw is used.
                    int j = Random.Range(0, Roomz.BlocksWithChallenge.Length);
                    for (int o = 0; o < i; o++)
                    {
                        if (N[o] == j)
                        {
                            j = Random.Range(0, Roomz.BlocksWithChallenge.Length);
                            if (o == Roomz.BlocksWithChallenge.Length-1)
                            {
                                for (int u = 0; u < i; u ++)
                                {
                                    if (N[u] != -1)
                                    {
                                        if (u == i-1)
                                        {
                                            for (int k = 0; k < N.Length; k++)
                                            {
                                                N[k] = -1;
                                            }
                                            i = 0;
                                        }
                                    }
                                    else
                                    {
                                        // A free slot ends the check early, so no reset happens.
                                        u = i;
                                    }
                                }
                            }
                            // Setting -1 makes the loop restart at slot 0, so the new draw is
                            // checked against every used index.
                            o = -1;
                        }
                    }
                    // After a reset i is 0, so the write lands in the first slot and i never
                    // passes N's length.
                    N[i] = j;
                    i++;
                    GameObject MyObject = Instantiate(Roomz.BlocksWithChallenge[j], new Vector3(x, y, z), Quaternion.identity);
                    // Every room prefab needs an OutRenamer; without one, GetComponent returns
                    // null and this line throws.
                    MyObject.GetComponent<OutRenamer>().CurrentFloor = CurrentFloor;

                    // Records the prefab group, the index within it, the spawn position and false.
                    MapInf.Add(new RoomInfo("BlocksWithChallenge", j, x, y, z, false));
                    MyObject.AddComponent<RoomsDestroyer>();
                    FoundIn++;
                    MapInfIndex++;
                }
                else
                {
                    Out = GameObject.Find("Out" + CurrentFloor);
                    x = Out.transform.position.x;
                    y = Out.transform.position.y;
                    z = Out.transform.position.z;
                    Destroy(Out);

                    int j = Random.Range(0, Roomz.BlocksForConnect.Length);
                    GameObject MyObject = Instantiate(Roomz.BlocksForConnect[j], new Vector3(x, y, z), Quaternion.identity);
                    MyObject.GetComponent<OutRenamer>().CurrentFloor = CurrentFloor;

                    MapInf.Add(new RoomInfo("BlocksForConnect", j, x, y, z, false));
                    MyObject.AddComponent<RoomsDestroyer>();
                    FoundIn++;
                    MapInfIndex++;
                }
                // The room type flips after each room; starting with challenge rooms and
                // BlocksNumber 5, the order is challenge, connector, challenge, connector,
                // challenge.
                ChallengeType = !ChallengeType;
            }
            else
            {
                if (!BossRoom)
                {
                    Out = GameObject.Find("Out" + CurrentFloor);
                    x = Out.transform.position.x;
                    y = Out.transform.position.y;
                    z = Out.transform.position.z;
                    Destroy(Out);

                    int j = Random.Range(0, Roomz.BossBlocks.Length);
                    GameObject MyObject = Instantiate(Roomz.BossBlocks[j], new Vector3(x, y, z), Quaternion.identity);
                    MyObject.GetComponent<OutRenamer>().CurrentFloor = CurrentFloor;

                    MapInf.Add(new RoomInfo("BossBlocks", j, x, y, z, false));
                    MyObject.AddComponent<RoomsDestroyer>();
                    FoundIn++;
                    MapInfIndex++;
                    // The flag flips once, so only one boss room is placed and the next frame
                    // moves on to the augmentation room.
                    BossRoom = !BossRoom;
                }
                else
                {
                    if (!AugmentationRoom)
                    {
                        Out = GameObject.Find("Out" + CurrentFloor);
                        x = Out.transform.position.x;
                        y = Out.transform.position.y;
                        z = Out.transform.position.z;
                        Destroy(Out);

                        int j = Random.Range(0, Roomz.AugmentationBlocks.Length);
                        GameObject MyObject = Instantiate(Roomz.AugmentationBlocks[j], new Vector3(x, y, z), Quaternion.identity);
                        MyObject.GetComponent<OutRenamer>().CurrentFloor = CurrentFloor;

                        MapInf.Add(new RoomInfo("AugmentationBlocks", j, x, y, z, false));
                        MyObject.AddComponent<RoomsDestroyer>();
                        FoundIn++;
                        MapInfIndex++;
                        AugmentationRoom = !AugmentationRoom;

                        // Turning active off stops this generator, and EndCreation triggers the
                        // copy below in the same frame.
                        active = false;
                        EndCreation = true;
                    }
                }

            }
        }

        if (EndCreation)
        {
            // Overwrites this floor's slot, so CurrentFloor must lie between 0 and Global.Floor.
            GlobalMap.MapInfGlobal[CurrentFloor] = new List<RoomInfo>();
            MapInfIndex = 0;
            while (MapInfIndex < MapInf.Count)
            {
                Debug.Log(MapInfIndex);
                // Each entry is rebuilt as a new RoomInfo, so the global list does not share entry
                // objects with MapInf.
                GlobalMap.MapInfGlobal[CurrentFloor].Add(new RoomInfo(MapInf[MapInfIndex].RoomType, MapInf[MapInfIndex].RoomInd, MapInf[MapInfIndex].coordX, MapInf[MapInfIndex].coordY, MapInf[MapInfIndex].coordZ, MapInf[MapInfIndex].IsExist));
                MapInfIndex++;
            }
            GlobalMap.MapInfGlobalIndex++;
            GlobalMap.IsGenerated = true;
            // Clearing the flag makes the copy run only once.
            EndCreation = false;
        }
    }
}
