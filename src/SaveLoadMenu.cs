/*
 * Writes a save file for slot N_Save. It gathers the player position, the loaded level index,
 * Global.BW, the floor count, a copy of each floor's room list from GlobalMap and the Zark
 * component's Lives. It then serializes the SaveStat with BinaryFormatter to Saves/save<N>.sv
 * under the data path. N, N_Save, AudSour, Accept and Decline come from LoadMenu.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.SceneManagement;

public class SaveLoadMenu : LoadMenu
{
    public GameObject player;
    public SLManager slM;
    private void Start()
    {
        player = GameObject.FindWithTag("Player");
        // Shows the slot number in the menu label.
        N.text = N_Save.ToString();
    }
    public void XButton()
    {
        AudSour.clip = Decline;
        AudSour.Play();
        // Closing goes through SLManager, which also restores the time scale.
        slM.EndSL();
    }
    public void Save()
    {
        AudSour.clip = Accept;
        AudSour.Play();
        SaveDataSourse.SaveStat sv = new SaveDataSourse.SaveStat();
        sv.x = player.transform.position.x;
        sv.y = player.transform.position.y;
        sv.location = Application.loadedLevel;
        sv.BW = Global.BW;

        sv.floors = Global.Floor;
        // The array has floors + 1 entries, but only indices below MapInfGlobalIndex are filled;
        // the rest stay null.
        sv.MapInfGlobal = new List<RoomInfo>[sv.floors + 1];
        sv.MapInfGlobalIndex = GlobalMap.MapInfGlobalIndex;
        for (int i = 0; i < GlobalMap.MapInfGlobalIndex; i++)
        {
            sv.MapInfGlobal[i] = new List<RoomInfo>();
            for (int j = 0; j < GlobalMap.MapInfGlobal[i].Count; j++)
            {
                Debug.Log(i + " " + j);
                // Each room is rebuilt as a new RoomInfo from its fields, with the last argument
                // false, instead of storing the live objects.
                sv.MapInfGlobal[i].Add(new RoomInfo(GlobalMap.MapInfGlobal[i][j].RoomType, GlobalMap.MapInfGlobal[i][j].RoomInd, GlobalMap.MapInfGlobal[i][j].coordX, GlobalMap.MapInfGlobal[i][j].coordY, GlobalMap.MapInfGlobal[i][j].coordZ, false));
            }
        }
        Zark playerScript = GameObject.FindWithTag("Player").GetComponent<Zark>();
        sv.health = playerScript.Lives;
        Debug.Log(sv.health);
        if (!Directory.Exists(Application.dataPath + "/Saves"))
        {
            Directory.CreateDirectory(Application.dataPath + "/Saves");
        }
            
        // FileMode.Create overwrites an existing file for the same slot.
        FileStream file = new FileStream(Application.dataPath + "/Saves/save" + N_Save + ".sv", FileMode.Create);
        
        BinaryFormatter bf = new BinaryFormatter();
        bf.Serialize(file, sv);
        file.Close();
}
}
