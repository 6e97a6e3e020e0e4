/*
 * Spawns room prefabs around the player from the room list in GlobalMap.MapInfGlobal, where the
 * outer index is a floor and each RoomInfo entry holds a position, a RoomType string, a prefab
 * index RoomInd and an IsExist flag. Start clears every IsExist flag. Each Update then
 * instantiates every unspawned entry near the player and marks it spawned. Each spawned object
 * gets a RoomsDestroyer that is given the entry's floor and list position.
 */
using UnityEngine;

public class RoomsUpdater : MonoBehaviour
{
    //Objects roomz
    public Transform target;
    /// <summary>
    /// Half-width of the square around the player in which rooms spawn. Start sets it to 100,
    /// whatever it held before.
    /// </summary>
    private float Range;
    /// <summary>
    /// Indexed by floor, like the outer index of MapInfGlobal, so it needs an entry for every floor
    /// below MapInfGlobalIndex.
    /// </summary>
    [SerializeField] private Rooms[] Roomz;
    /// <summary>
    /// While false, Update spawns nothing.
    /// </summary>
    public bool active = true;
    // Start is called before the first frame update
    void Start()
    {
        Range=100;
        // Any target assigned in the Inspector is replaced by the object tagged Player.
        target = GameObject.FindGameObjectWithTag("Player").transform;
        // A newly loaded level holds none of the stored rooms, so they all count as not spawned.
        for(int i =0; i<GlobalMap.MapInfGlobalIndex; i++){
            foreach(RoomInfo room in GlobalMap.MapInfGlobal[i]) room.IsExist = false;
        }

    }

    // Update is called once per frame
    void Update()
    {
        if(active){
            for(int i =0; i<GlobalMap.MapInfGlobalIndex; i++){
            for(int j=0; j<GlobalMap.MapInfGlobal[i].Count; j++){
                // This flag is what keeps a room from being instantiated again on every later
                // frame.
                if(!GlobalMap.MapInfGlobal[i][j].IsExist){
                    // Strict bounds: a room spawns only when less than Range away on both axes,
                    // e.g. player x=0 accepts coordX=99 but not 100.
                    if(GlobalMap.MapInfGlobal[i][j].coordX+Range>target.position.x && GlobalMap.MapInfGlobal[i][j].coordX-Range<target.position.x && GlobalMap.MapInfGlobal[i][j].coordY+Range>target.position.y && GlobalMap.MapInfGlobal[i][j].coordY-Range<target.position.y){

                        // The flag is set before the type is checked, so an entry whose RoomType
                        // matches none of the four strings below is marked spawned but never
                        // instantiated.
                        GlobalMap.MapInfGlobal[i][j].IsExist = true;
                        if(GlobalMap.MapInfGlobal[i][j].RoomType=="BlocksWithChallenge"){
                            // RoomInd selects the prefab within this floor's array for the type.
                            // The stored coordZ is used as the depth.
                            GameObject RoomObjInst = Instantiate(Roomz[i].BlocksWithChallenge[GlobalMap.MapInfGlobal[i][j].RoomInd], new Vector3(GlobalMap.MapInfGlobal[i][j].coordX, GlobalMap.MapInfGlobal[i][j].coordY, GlobalMap.MapInfGlobal[i][j].coordZ), Quaternion.identity);
                            RoomObjInst.AddComponent<RoomsDestroyer>();
                            // The pair (j, i) is the same list position and floor used here to
                            // look up this entry.
                            RoomObjInst.GetComponent<RoomsDestroyer>().RoomIndex = j;
                            RoomObjInst.GetComponent<RoomsDestroyer>().RoomFloor = i;
                        }
                        if(GlobalMap.MapInfGlobal[i][j].RoomType=="BlocksForConnect"){
                            GameObject RoomObjInst = Instantiate(Roomz[i].BlocksForConnect[GlobalMap.MapInfGlobal[i][j].RoomInd], new Vector3(GlobalMap.MapInfGlobal[i][j].coordX, GlobalMap.MapInfGlobal[i][j].coordY, GlobalMap.MapInfGlobal[i][j].coordZ), Quaternion.identity);
                            RoomObjInst.AddComponent<RoomsDestroyer>();
                            RoomObjInst.GetComponent<RoomsDestroyer>().RoomIndex = j;
                            RoomObjInst.GetComponent<RoomsDestroyer>().RoomFloor = i;
                        }
                        if(GlobalMap.MapInfGlobal[i][j].RoomType=="BossBlocks"){
                            GameObject RoomObjInst = Instantiate(Roomz[i].BossBlocks[GlobalMap.MapInfGlobal[i][j].RoomInd], new Vector3(GlobalMap.MapInfGlobal[i][j].coordX, GlobalMap.MapInfGlobal[i][j].coordY, GlobalMap.MapInfGlobal[i][j].coordZ), Quaternion.identity);
                            RoomObjInst.AddComponent<RoomsDestroyer>();
                            RoomObjInst.GetComponent<RoomsDestroyer>().RoomIndex = j;
                            RoomObjInst.GetComponent<RoomsDestroyer>().RoomFloor = i;
                        }
                        if(GlobalMap.MapInfGlobal[i][j].RoomType=="AugmentationBlocks"){
                            GameObject RoomObjInst = Instantiate(Roomz[i].AugmentationBlocks[GlobalMap.MapInfGlobal[i][j].RoomInd], new Vector3(GlobalMap.MapInfGlobal[i][j].coordX, GlobalMap.MapInfGlobal[i][j].coordY, GlobalMap.MapInfGlobal[i][j].coordZ), Quaternion.identity);
                            RoomObjInst.AddComponent<RoomsDestroyer>();
                            RoomObjInst.GetComponent<RoomsDestroyer>().RoomIndex = j;
                            RoomObjInst.GetComponent<RoomsDestroyer>().RoomFloor = i;
                        }
                    }
                }
            }
        }

        }
    }
}
