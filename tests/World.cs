using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as the program would: a fresh engine, the globals at their first values,
/// saves in a folder of its own, Random seeded.
/// </summary>
public abstract class World : IDisposable
{
    protected readonly string Saves = Path.Combine(Path.GetTempPath(), "platformer-tests-" + Guid.NewGuid().ToString("N"));

    protected World()
    {
        Engine.Reset();
        Global.music = Global.sound = Global.mastervolume = Global.x = Global.y = 0;
        Global.location = Global.health = Global.CameraType = 0;
        Global.Floor = Global.FloorDefault = 9;
        Global.BW = Global.BossRoom = Global.FirstBossDeath = false;
        GlobalMap.MapInfGlobal = new List<RoomInfo>[Global.Floor + 1];
        GlobalMap.MapInfGlobalIndex = 0;
        GlobalMap.IsGenerated = false;
        Directory.CreateDirectory(Saves);
        Application.dataPath = Saves;
        UnityEngine.Random.InitState(7);
    }

    public void Dispose() => Directory.Delete(Saves, true);

    protected static GameObject Make(string name, float x = 0, float y = 0, Transform parent = null, string tag = "Untagged", int layer = 0) =>
        Scenes.Make(name, x, y, parent, tag, layer);

    /// <summary>A solid block on the ground layer, its top at y.</summary>
    protected static GameObject Ground(float left, float top, float width, float height = 1)
    {
        GameObject go = Make("Ground", left + width / 2, top - height / 2, null, "Untagged", Scenes.Ground);
        Scenes.Box(go, width, height);
        return go;
    }
}
