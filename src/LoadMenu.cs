/*
 * Lets the player choose a save number and load it. LeftButton and RightButton change N_Save, and
 * Load reads Saves/save{N_Save}.sv under the data path. Load deserializes a SaveStat into the
 * static Global and GlobalMap state, rebuilds the room lists, then changes scene through
 * LoaderHelper, or through DDOL if that call throws. Any failure while reading or restoring plays
 * the Decline clip and shows a message in Info. The file is closed in every case.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadMenu : SaveDataSourse
{
    public Text N;
    public Text Info;
    public int N_Save;
    public int location;
    public AudioClip Accept, Decline;
    public AudioSource AudSour;

    void Start()
    {
        N.text = N_Save.ToString();
    }

    private void Update() 
    {
        AudSour.volume = Global.sound;
    }
    
    public void LeftButton()
    {
        // Keeps the save number at zero or above. RightButton has no upper limit, so a missing
        // file is only found when Load checks for it.
        if (N_Save != 0)
        {
            AudSour.clip = Accept;
            AudSour.Play();
            N_Save--;
            N.text = N_Save.ToString();
        }
        else
        {
            AudSour.clip = Decline;
            AudSour.Play();
        }
    }

    public void RightButton()
    {
        AudSour.clip = Accept;
        AudSour.Play();
        N_Save++;
        N.text = N_Save.ToString();
    }

    public void Load()
    {
        // For N_Save = 3 the path is the data path followed by /Saves/save3.sv.
        if (File.Exists(Application.dataPath + "/Saves/save" + N_Save + ".sv"))
        {
            Debug.Log(N_Save);
            FileStream file = new FileStream(Application.dataPath + "/Saves/save" + N_Save + ".sv", FileMode.Open);
            BinaryFormatter formatter = new BinaryFormatter();
            // The binder is given only the SaveStat, List<RoomInfo> and RoomInfo types.
            formatter.Binder = new SaveBinder(typeof(SaveStat), typeof(List<RoomInfo>), typeof(RoomInfo));
            try
            {
                SaveStat saveStat = (SaveStat)formatter.Deserialize(file);
                try
                {
                    // Turns off the RoomsUpdater before the globals are overwritten. If no object
                    // has that tag, the exception is ignored.
                    RoomsUpdater roomsUpdater = GameObject.FindWithTag("RoomsUpdater").GetComponent<RoomsUpdater>();
                    roomsUpdater.active = false;
                }
                catch {}
                GlobalMap.IsGenerated = true;
                Global.x = saveStat.x;
                Global.y = saveStat.y;
                Global.location = saveStat.location;
                Global.health = saveStat.health;
                Global.BW = saveStat.BW;
                Global.Floor = saveStat.floors;
                GlobalMap.MapInfGlobalIndex = saveStat.MapInfGlobalIndex;

                // Makes floors+1 slots, but fills only the first MapInfGlobalIndex of them. An
                // index larger than the array throws and lands in the corrupted-file message
                // below. Each room is copied into a new RoomInfo whose last argument is false.
                GlobalMap.MapInfGlobal = new List<RoomInfo>[saveStat.floors+1];

                for (int i = 0; i < saveStat.MapInfGlobalIndex; i++)
                {
                    GlobalMap.MapInfGlobal[i] = new List<RoomInfo>();
                    for (int j = 0; j < saveStat.MapInfGlobal[i].Count; j++)
                    {
                        GlobalMap.MapInfGlobal[i].Add(new RoomInfo(saveStat.MapInfGlobal[i][j].RoomType, saveStat.MapInfGlobal[i][j].RoomInd, saveStat.MapInfGlobal[i][j].coordX, saveStat.MapInfGlobal[i][j].coordY, saveStat.MapInfGlobal[i][j].coordZ, false));
                    }
                }
                // LoaderHelper.HelpLoad0 throws when no object named LoaderHelper exists. In that
                // case DDOL loads the level directly.
                try
                {
                    Info.text = "";
                    LoaderHelper.HelpLoad0(Global.location);
                }
                catch
                {
                    Info.text = "";
                    DDOL.LoadLVL0(Global.location);
                }
            }
            catch (Exception e)
            {
                // Also catches errors thrown after deserialization, such as a map list that does
                // not match the saved counts.
                AudSour.clip = Decline;
                AudSour.Play();
                Info.text = "Your save file is corrupted or outdated";
                Debug.Log(e.Message);
            }
            finally
            {
                file.Close();
            }
        }
        else
        {
            AudSour.clip = Decline;
            AudSour.Play();
            Info.text = "Save file doesn't exist";
        }
    }
}
