/*
 * Runs the main menu. Start reads settings.sv, or uses defaults when it is missing, into Global
 * and sets the three sliders. The buttons start a new game, switch the load and settings panels on
 * and off, save settings or quit. Global.music and Global.sound hold values already multiplied by
 * mastervolume, so the music and sound sliders show them divided by the master value, and
 * SetMaster rescales both whenever the master changes.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour
{
    public GameObject settings;
    public GameObject loadmenu;

    public Slider sliderMaster;
    public Slider sliderMusic;
    public Slider sliderSound;
    public AudioClip Accept, Decline;
    public AudioSource AudSour;

    /// <summary>
    /// The three settings values that SaveSettings writes and Start reads back through a
    /// BinaryFormatter.
    /// </summary>
    [Serializable]
    public class SaveSett
    {
        public float mastervolume;
        public float music;
        public float sound;
    }

    void Start()
    {   
        if (File.Exists(Application.dataPath + "/Saves/settings.sv"))
        {
            FileStream file = new FileStream(Application.dataPath + "/Saves/settings.sv", FileMode.Open);
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new SaveBinder(typeof(SaveSett));
            try
            {
                SaveSett saveSett = (SaveSett)formatter.Deserialize(file);
                Global.mastervolume = saveSett.mastervolume;
                Global.music = saveSett.music;
                Global.sound = saveSett.sound;
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }
            finally
            {
                file.Close();
            }
        }
        else
        {
            // Defaults: master 0.5, and music and sound at 0.5 as well, which is slider value 1
            // times the master.
            Global.mastervolume = 0.5f;
            Global.music = 1f*Global.mastervolume;
            Global.sound = 1f*Global.mastervolume;
        }
        Debug.Log(Global.mastervolume);
        sliderMaster.value = Global.mastervolume;
        Debug.Log(Global.music);
        // For master 0.5 and a stored music of 0.4, the slider shows 0.8.
        sliderMusic.value = Global.music/Global.mastervolume;
        Debug.Log(Global.sound);
        sliderSound.value = Global.sound/Global.mastervolume;
    }

    private void Update()
    {
        AudSour.volume = Global.sound;
    }

    public void NewGame()
    {
        // Asks LoaderHelper to go to level 2, then resets map and progress globals in the same
        // call. MapInfGlobal gets Floor+1 empty slots.
        LoaderHelper.HelpLoad0(2);
        AudSour.clip = Accept;
        AudSour.Play();
        Time.timeScale = 1f;
        Global.BW = false;
        GlobalMap.IsGenerated = false;
        Global.x = 0;
        Global.y = 0;
        Global.Floor = Global.FloorDefault;
        GlobalMap.MapInfGlobalIndex = 0;
        GlobalMap.MapInfGlobal = new List<RoomInfo>[Global.Floor+1];
    }

    public void LoadGame()
    {
        // LoadGame and XButton both switch the load panel, and differ only in the clip they play.
        // Settings and Cancel do the same for the settings panel.
        loadmenu.SetActive(!loadmenu.activeSelf);
        AudSour.clip = Accept;
        AudSour.Play();
    }

    public void XButton()
    {
        loadmenu.SetActive(!loadmenu.activeSelf);
        AudSour.clip = Decline;
        AudSour.Play();
    }

    public void Settings()
    {
        settings.SetActive(!settings.activeSelf);
        AudSour.clip = Accept;
        AudSour.Play();
    }

    public void Cancel()
    {
        settings.SetActive(!settings.activeSelf);
        AudSour.clip = Decline;
        AudSour.Play();
    }

    public void ExitGame()
    {
        AudSour.clip = Accept;
        AudSour.Play();
        Application.Quit();
    }

    public void SetMusic(float value)
    {
        // The slider value is a fraction of the master volume. With master 0.5 and a slider at
        // 0.6, music is 0.3.
        Global.music = value*Global.mastervolume;
    }

    public void SetSound(float value)
    {
        Global.sound = value*Global.mastervolume;
    }

    public void SetMaster(float value)
    {
        Debug.Log(Global.mastervolume);
        // Removes the old master factor first. For example, master 0.5 and music 0.25 give a ratio
        // of 0.5. With a new master of 0.8, music becomes 0.4.
        Global.music /= Global.mastervolume;
        Global.sound /= Global.mastervolume;
        Global.mastervolume = value;
        if (value == 0f)
        {
            // A master of exactly zero is replaced by a tiny value, so the next call's division in
            // this method and the slider divisions in Start never divide by zero.
            Global.mastervolume = 0.000000001f;
        }
        Global.music *= Global.mastervolume;
        Global.sound *= Global.mastervolume;
    }

    public void SaveSettings()
    {
        AudSour.clip = Accept;
        AudSour.Play();
        SaveSett saveSett = new SaveSett();
        saveSett.mastervolume = Global.mastervolume;
        saveSett.music = Global.music;
        saveSett.sound = Global.sound;
        if (!Directory.Exists(Application.dataPath + "/Saves"))
        {
            Directory.CreateDirectory(Application.dataPath + "/Saves");
        }
        // FileMode.Create overwrites any earlier settings file. The directory is created above if
        // it is missing.
        FileStream file = new FileStream(Application.dataPath + "/Saves/settings.sv", FileMode.Create);
        BinaryFormatter formatter = new BinaryFormatter();
        formatter.Serialize(file, saveSett);
        file.Close();
    }
}
