using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : World
{
    [Fact]
    public void MenuStartsFromDefaultsThenFromTheSavedFile()
    {
        Scenes.Register();
        Engine.LoadScene(0);
        Engine.Frame();
        Assert.Equal(0.5f, Global.mastervolume);
        Assert.Equal(1f, GameObject.Find("Menu").GetComponent<Menu>().sliderMusic.value);

        Menu menu = GameObject.Find("Menu").GetComponent<Menu>();
        menu.SetMaster(1f);
        menu.SetMusic(0.4f);
        menu.SaveSettings();
        Assert.True(File.Exists(Path.Combine(Saves, "Saves", "settings.sv")));

        Engine.LoadScene(0);
        Global.mastervolume = Global.music = 0.5f;
        Engine.Frame();
        Assert.Equal(1f, Global.mastervolume);
        Assert.Equal(0.4f, Global.music, 3);
        Assert.Equal(0.4f, GameObject.Find("Menu").GetComponent<Menu>().sliderMusic.value, 3);
    }
}
