/*
 * Builds each of the game's scenes in code, for the engine's scene loader to call after it clears
 * the old scene's objects; the new objects are woken only once the builder returns. Make, Box and
 * Label create objects, colliders and texts. The engine's With sets each script's serialized
 * fields by name, so every reference a script would get from the inspector is wired here before
 * any Awake or Start runs. Rooms and shots are turned into prefabs, which keeps them out of the
 * scene until Instantiate copies them.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scenes as code, doing what the engine's scene files would: 0 main menu, 1 loader
/// (the hero, camera and HUD that DDOL keeps), 2 a level built by LevelGenerator.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Physics layers given to objects through Make; a mask such as 1 &lt;&lt; Ground (256) selects
    /// layer 8 for a check, and the hero's whatIsWall also uses the ground mask, so walls are
    /// ground-layer colliders.
    /// </summary>
    public const int Ground = 8, Hero = 9, Enemy = 10, Point = 11;

    /// <summary>
    /// Must run before Engine.LoadScene, which looks the builder up by index; an index that is not
    /// registered throws a KeyNotFoundException there.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene(0, MainMenu);
        Engine.RegisterScene(1, Loader);
        Engine.RegisterScene(2, Level);
    }

    /// <summary>
    /// Parents the object without keeping its world position and only then sets its local position,
    /// so x and y are relative to the parent.
    /// </summary>
    public static GameObject Make(string name, float x, float y, Transform parent = null, string tag = "Untagged", int layer = 0)
    {
        var go = new GameObject(name) { tag = tag, layer = layer };
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// The box is centred on the object; a trigger box reports overlaps instead of blocking.
    /// </summary>
    public static BoxCollider2D Box(GameObject go, float width, float height, bool trigger = false)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// Each label is its own direct child at the parent's origin, which is where Program's Shown
    /// looks for a menu's texts.
    /// </summary>
    public static Text Label(string name, Transform parent) => Make(name, 0, 0, parent).AddComponent<Text>();
    /// <summary>
    /// Clips carry no sound; only their names tell them apart.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name };

    static void MainMenu()
    {
        Make("LoaderHelper", 0, 0).AddComponent<LoaderHelper>();
        GameObject loadMenu = Make("LoadMenu", 0, 0);
        // Hidden objects are skipped by GameObject.Find, so this menu is reached only through the
        // Menu's loadmenu field.
        loadMenu.SetActive(false);
        loadMenu.AddComponent<LoadMenu>().With("N", Label("SlotNumber", loadMenu.transform)).With("Info", Label("Info", loadMenu.transform))
            .With("Accept", Clip("Accept")).With("Decline", Clip("Decline")).With("AudSour", loadMenu.AddComponent<AudioSource>());
        GameObject menu = Make("Menu", 0, 0);
        // Passing null puts this Settings panel at the scene root, whereas the dead and pause
        // menus get theirs as children.
        menu.AddComponent<Menu>().WithSettings(null).With("loadmenu", loadMenu)
            .With("Accept", Clip("Accept")).With("Decline", Clip("Decline")).With("AudSour", menu.AddComponent<AudioSource>());
    }

    /// <summary>A menu's hidden Settings panel under the parent, holding the three sliders, joined to the menu's fields.</summary>
    static T WithSettings<T>(this T menu, Transform parent) where T : Menu
    {
        GameObject settings = Make("Settings", 0, 0, parent);
        settings.SetActive(false);
        // The Menu constraint lets DeadMenu and PauseMenu use these field names too, since With
        // searches the script's type and its base types.
        return menu.With("settings", settings).With("sliderMaster", Make("Master", 0, 0, settings.transform).AddComponent<Slider>())
            .With("sliderMusic", Make("Music", 0, 0, settings.transform).AddComponent<Slider>())
            .With("sliderSound", Make("Sound", 0, 0, settings.transform).AddComponent<Slider>());
    }

    /// <summary>LivesBar and LivesBarEmpty with ten hearts each, as a hero's Start looks them up.</summary>
    public static void LivesBars(Transform parent)
    {
        foreach (string bar in new[] { "LivesBar", "LivesBarEmpty" })
        {
            GameObject b = Make(bar, 0, 0, parent);
            // Ten hearts one unit apart (x 0 to 9), made in the same order in both bars.
            for (int i = 0; i < 10; i++) Make("Heart" + i, i, 0, b.transform);
            if (bar == "LivesBar") b.AddComponent<LivesBar>(); else b.AddComponent<LivesBarEmpty>();
        }
    }

    /// <summary>The hero Zark (or Pone) with what his Start looks up: lives bars, health slider, dead menu and dialogue.</summary>
    public static Zark MakeHero(float x, float y, bool pone = false)
    {
        // The HUD is a root object apart from the hero; Loader finds it again by name.
        GameObject hud = Make("HUD", 0, 0);
        LivesBars(hud.transform);
        GameObject health = Make("HealthSlider", 0, 0, hud.transform);
        health.SetActive(false);
        // DeadMenu stays active, which is why Loader can find it by name to add its script; it and
        // Dialogue carry tags of their own names.
        Make("DeadMenu", 0, 0, hud.transform, "DeadMenu");
        GameObject dialogue = Make("Dialogue", 0, 0, hud.transform, "Dialogue");
        GameObject box = Make("DialogueBox", 0, 0, dialogue.transform);
        // The box starts hidden, so the DialogueManager is given it directly rather than finding
        // it.
        box.SetActive(false);
        GameObject manager = Make("DialogueManager", 0, 0, dialogue.transform);
        // Two states with no length that change only on the IsOpen bool: true moves Closed to Open
        // and false moves it back. Leaving either state runs a DialogueInterfaceActivate. Closed
        // is added first, so it is the starting state.
        manager.AddComponent<DialogueManager>().With("nameText", Label("Name", box.transform)).With("dialogueText", Label("Text", box.transform))
            .With("DialogueInterface", box).With("animator", manager.AddComponent<Animator>()
                .AddState("Closed", 0, null, new DialogueInterfaceActivate()).AddState("Open", 0, null, new DialogueInterfaceActivate())
                .AddTransition("Closed", "IsOpen", true, "Open").AddTransition("Open", "IsOpen", false, "Closed"));

        // Pone is named Pone_0 and fires Zark_Bullet, Zark fires Zark_Wave; either way the tag is
        // Player, which Program's status line looks up.
        GameObject hero = Make(pone ? "Pone_0" : "Zark", x, y, null, "Player", Hero);
        hero.AddComponent<Rigidbody2D>();
        Box(hero, 1, 2);
        hero.AddComponent<SpriteRenderer>();
        hero.AddComponent<Animator>();
        GameObject shot = Make(pone ? "Zark_Bullet" : "Zark_Wave", 0, 0, null, "Untagged", Hero);
        // The kinematic shot is not pulled by gravity; it becomes a prefab at Wave0, so this one
        // stays out of the scene.
        shot.AddComponent<Rigidbody2D>().isKinematic = true;
        Box(shot, 0.5f, 0.5f, true);
        if (pone) shot.AddComponent<Zark_Bullet>().With("AttackChecks", new[] { shot.transform }).With("whatIsEnemy", 1 << Enemy);
        else shot.AddComponent<Zark_Wave>();
        var heads = new GameObject[2];
        // The loop runs only for Pone; otherwise Zark gets an empty array, not two nulls.
        for (int i = 0; i < heads.Length && pone; i++)
        {
            heads[i] = Make("PoneHead" + i, 0, 1, hero.transform);
            heads[i].AddComponent<Animator>();
            heads[i].AddComponent<SpriteRenderer>();
        }
        // For the 1 by 2 body, GroundCheck at y -1 sits on its bottom edge and WallCheck at x 0.6
        // just past its right side at 0.5.
        Zark zark = hero.AddComponent<Zark>().With("Pone", pone).With("PoneHead", pone ? heads : new GameObject[0])
            .With("GroundChecks", new[] { Make("GroundCheck", 0, -1, hero.transform).transform })
            .With("WallChecks", new[] { Make("WallCheck", 0.6f, 0, hero.transform).transform })
            .With("whatIsGround", 1 << Ground).With("whatIsWall", 1 << Ground).With("whatIsEnemy", 1 << Enemy)
            .With("AudSour", hero.AddComponent<AudioSource>()).With("Wave0", Engine.Prefab(shot))
            .With("ShotSpawn", Make("ShotSpawn", 1, 0.5f, hero.transform))
            .With("HealthSliderObject", health).With("HealthSlider", health.AddComponent<Slider>());
        hero.AddComponent<ZarkKeyboardController>();
        return zark;
    }

    static void Loader()
    {
        Zark zark = MakeHero(0, 1);
        // MakeHero leaves the HUD as a root object, so it is found again by name.
        GameObject hero = zark.gameObject, hud = GameObject.Find("HUD");
        GameObject camera = Make("Main Camera", 0, 4);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraFollowScript>();
        zark.With("CameraFollow", camera.GetComponent<CameraFollowScript>());
        GameObject dead = GameObject.Find("DeadMenu");
        // This adds the HUD's only AudioSource, which the pause menu below shares through
        // GetComponent.
        dead.AddComponent<DeadMenu>().WithSettings(dead.transform).With("player", hero).With("AudSour", hud.AddComponent<AudioSource>());
        GameObject pause = Make("PauseMenu", 0, 0, hud.transform);
        pause.SetActive(false);
        pause.AddComponent<PauseMenu>().WithSettings(pause.transform).With("player", hero).With("AudSour", hud.GetComponent<AudioSource>());
        GameObject controls = Make("Controls", 0, 0);
        // The pause menu starts hidden and is reached only through this controller's pauseMenu
        // field.
        controls.AddComponent<PassiveKeyboardController>().With("pauseMenu", pause);
        GameObject sl = Make("SLManager", 0, 0), saveMenu = Make("SaveMenu", 0, 0, sl.transform);
        saveMenu.SetActive(false);
        // SLManager holds the save menu object and the SaveLoadMenu holds the manager, each set
        // after both exist.
        SLManager manager = sl.AddComponent<SLManager>().With("SLMenu", saveMenu);
        saveMenu.AddComponent<SaveLoadMenu>().With("slM", manager).With("N", Label("SlotNumber", saveMenu.transform))
            .With("Info", Label("Info", saveMenu.transform)).With("AudSour", sl.AddComponent<AudioSource>())
            .With("Accept", Clip("Accept")).With("Decline", Clip("Decline"));
        GameObject ddol = Make("DDOL", 0, 0), destroyer = Make("ObjectsDestroyer", 0, 0);
        // Both DDOL and ObjectsDestroyer receive this same array instance, not copies; the menus
        // under the HUD and SLManager are not listed, only their roots.
        var kept = new[] { hero, camera, hud, controls, sl, ddol, destroyer };
        ddol.AddComponent<DDOL>().With("GO", kept);
        destroyer.AddComponent<ObjectsDestroyer>().With("GO", kept);
    }

    /// <summary>A room prefab: ground from its origin to the right, its "Out" marker at the far end, and its content.</summary>
    public static GameObject Room(string name, float width, bool enemy, bool savePoint)
    {
        GameObject room = Make(name, 0, 0);
        // Centred at width/2 and half a unit down, the ground spans x 0 to width with its top at y
        // 0; for the 20-wide Cave that is 0 to 20.
        Box(Make("Ground", width / 2, -0.5f, room.transform, "Untagged", Ground), width, 1);
        // Out sits at the room's right end, x = width.
        room.AddComponent<OutRenamer>().With("Out", Make("Out", width, 0, room.transform));
        if (enemy)
        {
            // Three units before the far end (x 17 in the Cave), with its 2-high body resting on
            // the ground's top.
            GameObject e = Make("Enemy0", width - 3, 1, room.transform, "Enemy", Enemy);
            e.AddComponent<Rigidbody2D>();
            Box(e, 1, 2);
            // Only the first box collides; the second, wider one is a trigger.
            Box(e, 4, 2, true);
            e.AddComponent<Animator>();
            // CornerCheck at 0.8 right and one down lies beyond the body's right edge at foot
            // height.
            e.AddComponent<Enemy0>().With("PlayerDChecks", new[] { Make("PlayerDCheck", 0.6f, 0, e.transform).transform })
                .With("GroundChecks", new[] { Make("GroundCheck", 0, -1, e.transform).transform })
                .With("GroundCornerChecks", new[] { Make("CornerCheck", 0.8f, -1, e.transform).transform })
                .With("whatIsGround", 1 << Ground).With("whatIsPlayer", 1 << Hero);
        }
        if (savePoint)
        {
            // Placed mid-room; its 2 by 2 trigger lets the hero pass through it.
            GameObject point = Make("SavePoint", width / 2, 1, room.transform);
            Box(point, 2, 2, true);
            point.AddComponent<Animator>();
            point.AddComponent<SavePoint>().With("slTrigger", point.AddComponent<SLTrigger>())
                .With("DialogueMarkAnimator", Make("DialogueMark", 0, 1.5f, point.transform).AddComponent<Animator>());
        }
        // As a prefab, the room and its children stay out of the scene until copied.
        return Engine.Prefab(room);
    }

    static void Level()
    {
        Make("ResPoint", 0, 1, null, "ResPoint");
        Make("Out0", -10, 0);
        Rooms rooms = Make("Rooms", 0, 0).AddComponent<Rooms>();
        // Every room is built once, only as a prefab: three challenge rooms with enemies, a
        // connecting room and an augmentation room with save points, and a boss room.
        rooms.BlocksWithChallenge = new[] { Room("Cave", 20, true, false), Room("Bridge", 16, true, false), Room("Hall", 24, true, false) };
        rooms.BlocksForConnect = new[] { Room("Passage", 12, false, true) };
        rooms.BossBlocks = new[] { Room("BossRoom", 30, false, false) };
        rooms.AugmentationBlocks = new[] { Room("Shrine", 10, false, true) };
        // The generator and the updater share this one Rooms component; the updater gets it as an
        // array of one.
        Make("LevelGenerator", 0, 0).AddComponent<LevelGenerator>().With("Roomz", rooms);
        Make("RoomsUpdater", 0, 0, null, "RoomsUpdater").AddComponent<RoomsUpdater>().With("Roomz", new[] { rooms });
    }
}
