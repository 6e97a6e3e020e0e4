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

    /// <summary>Holds the key for one frame, then lets go for one.</summary>
    protected static void Press(KeyCode key)
    {
        Engine.Hold(key);
        Engine.Frame();
        Engine.Hold();
        Engine.Frame();
    }

    /// <summary>A solid block on the ground layer, its top at y.</summary>
    protected static GameObject Ground(float left, float top, float width, float height = 1)
    {
        GameObject go = Make("Ground", left + width / 2, top - height / 2, null, "Untagged", Scenes.Ground);
        Scenes.Box(go, width, height);
        return go;
    }

    /// <summary>The older hero as his scene has him: named and tagged Player, with his checks, keys and the lives bars, dead menu and dialogue his Start and Die use.</summary>
    protected static Player OldHero(float x, float y)
    {
        Scenes.LivesBars(null);
        GameObject deadMenu = Make("DeadMenu", 0, 0, null, "DeadMenu");
        deadMenu.SetActive(false);
        GameObject hero = Make("Player", x, y, null, "Player", Scenes.Hero);
        hero.AddComponent<Rigidbody2D>();
        Scenes.Box(hero, 1, 2);
        hero.AddComponent<Animator>();
        Player player = hero.AddComponent<Player>().With("deadMenu", deadMenu).With("Dialogue", Make("Dialogue", 0, 0, null, "Dialogue"))
            .With("GroundChecks", new[] { Make("GroundCheck", 0, -1, hero.transform).transform })
            .With("WallChecks", new[] { Make("WallCheck", 0.6f, 0, hero.transform).transform })
            .With("PlayerAttackChecks", new[] { Make("AttackCheck", 1, 0, hero.transform).transform })
            .With("whatIsGround", 1 << Scenes.Ground).With("whatIsWall", 1 << Scenes.Ground).With("whatIsEnemy", 1 << Scenes.Enemy)
            .With("AudSour", hero.AddComponent<AudioSource>()).With("BMActivate", true)
            .With("Bullet_Particle_Cluster", Engine.Prefab(Make("Particles")).transform);
        hero.AddComponent<PlayerKeyboardController>();
        return player;
    }
}
