/*
 * Runs the game through its real scene flow: MainMenu registers the scenes and opens scene 0, and
 * Program.Run plays text commands such as clicks, keys and waits against the menus. Tests then
 * check the loaded level, Global and GlobalMap state, save files under Saves and the menu line
 * from Program.Status.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameFlowTests : World
{
    static void MainMenu()
    {
        Scenes.Register();
        Engine.LoadScene(0);
        Engine.Frame();
    }

    static Zark NewGame()
    {
        MainMenu();
        Program.Run("click Menu NewGame");
        Engine.Frames(10);
        // The Player-tagged object's Zark is the hero that has reached the generated level after
        // 10 frames.
        return GameObject.FindWithTag("Player").GetComponent<Zark>();
    }

    [Fact]
    public void NewGameGoesThroughTheLoaderToAGeneratedLevelWithTheLoadersHero()
    {
        MainMenu();
        Global.BW = true;
        Global.Floor = 3;
        Program.Run("click Menu NewGame");
        // The click loads level 1 at once; the hero and HUD found there are the same objects that
        // level 2 holds 10 frames later.
        Assert.Equal(1, Application.loadedLevel);
        GameObject hero = GameObject.Find("Zark"), hud = GameObject.Find("HUD");

        Engine.Frames(10);
        Assert.Equal(2, Application.loadedLevel);
        Assert.Same(hero, GameObject.FindWithTag("Player"));
        Assert.Same(hud, GameObject.Find("HUD"));
        // Values set before the click are reset: BW to false, Floor from 3 to 9, and the first map
        // list filled with 7 rooms.
        Assert.False(Global.BW);
        Assert.Equal(9, Global.Floor);
        Assert.Equal(1, GlobalMap.MapInfGlobalIndex);
        Assert.Equal(7, GlobalMap.MapInfGlobal[0].Count);
        Assert.Null(GameObject.Find("Menu"));
    }

    [Fact]
    public void LoadMenuDeclinesMissingAndBrokenSlotsAndLoadsASavedOne()
    {
        MainMenu();
        Program.Run("click Menu LoadGame");
        LoadMenu load = GameObject.Find("LoadMenu").GetComponent<LoadMenu>();
        Program.Run("click LoadMenu LeftButton");
        // Left at slot 0 stays at 0 and plays the Decline clip.
        Assert.Equal(0, load.N_Save);
        Assert.Equal("Decline", load.AudSour.clip.name);
        Program.Run("click LoadMenu Load");
        Assert.Equal("Save file doesn't exist", load.Info.text);

        Directory.CreateDirectory(Path.Combine(Saves, "Saves"));
        // Four arbitrary bytes in save1.sv are not a readable save, so loading slot 1 reports it
        // as corrupted or outdated.
        File.WriteAllBytes(Path.Combine(Saves, "Saves", "save1.sv"), new byte[] { 1, 2, 3, 4 });
        Program.Run("click LoadMenu RightButton");
        Program.Run("click LoadMenu Load");
        Assert.EndsWith("menus LoadMenu(1, Your save file is corrupted or outdated)", Program.Status());

        var save = new SaveDataSourse.SaveStat
        {
            x = 7, y = 1, location = 2, health = 2, floors = 9, MapInfGlobalIndex = 1,
            MapInfGlobal = new[] { new List<RoomInfo> { new RoomInfo("BlocksWithChallenge", 0, -10, 0, 0, true) } },
        };
        // A SaveStat written with BinaryFormatter into save2.sv is what slot 2 loads: the hero at
        // (7, 1) with 2 lives and the room marked as existing.
        using (FileStream file = File.Create(Path.Combine(Saves, "Saves", "save2.sv"))) new BinaryFormatter().Serialize(file, save);
        Program.Run("click LoadMenu RightButton");
        Program.Run("click LoadMenu Load");
        Engine.Frames(5);
        Assert.Equal(2, Application.loadedLevel);
        Transform hero = GameObject.FindWithTag("Player").transform;
        Assert.Equal(7f, hero.position.x, 2);
        Assert.Equal(1f, hero.position.y, 1);
        Assert.Equal(2, hero.GetComponent<Zark>().Lives);
        Assert.True(GlobalMap.MapInfGlobal[0][0].IsExist);
        Assert.NotNull(GameObject.Find("Cave(Clone)"));
    }

    [Fact]
    public void ExitGameEndsTheProgram()
    {
        // Main reads its commands from the console, so standard input is replaced with a script
        // and standard output is captured.
        Console.SetIn(new StringReader("wait 1\nclick Menu ExitGame\nwait 1\n"));
        var output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try { Program.Main(); }
        finally { Console.SetOut(console); }
        Assert.False(Engine.Running);
        // Splitting on "scene 0 |" gives one more piece than there are matches, so the output
        // names scene 0 twice.
        Assert.Equal(2, output.ToString().Split("scene 0 |").Length - 1);
    }

    [Fact]
    public void SavePointHealsOpensTheSaveMenuAndSavesTheSlot()
    {
        Zark zark = NewGame();
        SavePoint point = UnityEngine.Object.FindObjectOfType<SavePoint>();
        zark.transform.position = point.transform.position;
        // Losing 30 health and pressing Z at the point brings it back to 100, slows time to 0.01
        // and shows the SaveMenu.
        zark.RecieveDamage0(30);
        Engine.Frames(2);
        Program.Run("keys Z 2");
        Assert.Equal(100f, zark.Health);
        Assert.Equal(0.01f, Time.timeScale);
        Assert.NotNull(GameObject.Find("SaveMenu"));

        Program.Run("click SaveMenu Save"); // the click's frame starts the menu just shown
        Assert.EndsWith("menus SaveMenu(0)", Program.Status());
        Assert.True(File.Exists(Path.Combine(Saves, "Saves", "save0.sv")));
        Program.Run("click SaveMenu XButton");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("SaveMenu"));
    }

    [Fact]
    public void EscapePausesAndResumes()
    {
        var errors = new StringWriter();
        TextWriter console = Console.Error;
        Console.SetError(errors);
        try
        {
            NewGame();
            Program.Run("keys Escape 1");
            Assert.Equal(0.01f, Time.timeScale);
            Assert.NotNull(GameObject.Find("PauseMenu"));
            Program.Run("click PauseMenu Settings");
            Assert.EndsWith("menus Settings,PauseMenu", Program.Status());
            Program.Run("click PauseMenu SetMaster 0.3");
            Assert.Equal(0.3f, Global.mastervolume);
            Program.Run("click PauseMenu Cancel");
            Assert.Null(GameObject.Find("Settings"));
        }
        finally { Console.SetError(console); }
        // Standard error stays empty through the pause, settings and volume clicks.
        Assert.Equal("", errors.ToString());
        Program.Run("wait 15");
        // After wait 15, a second Escape restores the time scale and closes the PauseMenu.
        Program.Run("keys Escape 1");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("PauseMenu"));
    }
}
