/*
 * Checks the main menu's volume settings: the starting values, the setters for master, music and
 * sound, and saving to settings.sv in the test's folder, which is read back on the next load of
 * scene 0.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : World
{
    static Menu MainMenu()
    {
        Scenes.Register();
        Engine.LoadScene(0);
        Engine.Frame();
        return GameObject.Find("Menu").GetComponent<Menu>();
    }

    [Fact]
    public void MenuStartsFromDefaultsThenFromTheSavedFile()
    {
        Menu menu = MainMenu();
        Assert.Equal(0.5f, Global.mastervolume);
        Assert.Equal(1f, menu.sliderMusic.value);

        Program.Run("click Menu Settings");
        Assert.NotNull(GameObject.Find("Settings"));
        menu.SetMaster(1f);
        menu.SetMusic(0.4f);
        menu.SetSound(0.6f);
        Engine.Frame();
        Assert.Equal(0.6f, menu.AudSour.volume, 3);
        menu.SaveSettings();
        Program.Run("click Menu Cancel");
        Assert.Null(GameObject.Find("Settings"));
        Assert.True(File.Exists(Path.Combine(Saves, "Saves", "settings.sv")));

        // Resetting the globals before reloading shows that the values come from the file, not
        // from memory.
        Global.mastervolume = Global.music = 0.5f;
        menu = MainMenu();
        Assert.Equal(1f, Global.mastervolume);
        Assert.Equal(0.4f, Global.music, 3);
        Assert.Equal(0.4f, menu.sliderMusic.value, 3);
    }

    [Fact]
    public void MasterAtZeroKeepsTheOtherVolumesForItsReturn()
    {
        Menu menu = MainMenu();
        menu.SetMusic(0.8f);
        // Master at 0 silences music, yet music of 0.8 and sound of 1 come back once master
        // returns to 1.
        menu.SetMaster(0f);
        Assert.Equal(0f, Global.music, 6);
        menu.SetMaster(1f);
        Assert.Equal(0.8f, Global.music, 4);
        Assert.Equal(1f, Global.sound, 4);
    }
}
