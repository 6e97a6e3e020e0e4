/*
 * Tests for the boss-fight scripts: receivers that lose lives and toggle objects, the first boss
 * room with its conveyor, generator, spike presses and camera, the boss lives bars, and the
 * watching eye. Each test builds a scene with the World helpers and Scenes, runs a number of
 * frames through Engine, then checks components, positions and the static Global flags. Shoot,
 * Press, Bar and Hearts are the shared builders: a spawned shot, a resting spike press, a bar of
 * heart children, and a count of the hearts still shown.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests : World
{
    [Fact]
    public void DamageReceiverLosesLivesThenTogglesLeavesItsDeathAndIsGone()
    {
        // Wave0 is the hero's shot, used only as the template that Shoot copies. The hero stands
        // at x -5, away from the crate at x 3.
        GameObject wave = Scenes.MakeHero(-5, 1).Wave0;
        GameObject door = Make("Door"), bridge = Make("Bridge");
        // The bridge starts off and the door starts on, so one toggle can be seen to flip both.
        bridge.SetActive(false);
        GameObject crate = Make("Crate", 3, 1, null, "Enemy", Scenes.Enemy);
        Scenes.Box(crate, 1, 1);
        DamageReceiver receiver = crate.AddComponent<DamageReceiver>().With("maxlives", 2)
            .With("Death", Engine.Prefab(Make("Debris"))).With("act", new[] { door, bridge });
        Engine.Frame();

        // With maxlives 2, the first shot takes Lives from 2 to 1 and toggles nothing yet.
        Shoot(wave, crate);
        Assert.Equal(1, receiver.Lives);
        Assert.True(door.activeSelf);

        Shoot(wave, crate);
        // The second shot takes the last life. The stub's == makes a destroyed component equal
        // null, which shows the receiver is gone.
        Assert.True(receiver == null);
        Assert.False(door.activeSelf);
        Assert.True(bridge.activeSelf);
        // The Death prefab's copy is named with "(Clone)" and must appear at the crate's x of 3.
        Assert.Equal(3f, GameObject.Find("Debris(Clone)").transform.position.x);
    }

    [Fact]
    public void BulletReceiverCountsHitsDownRecoversTogglesAndStartsTheBossFight()
    {
        GameObject bullet = Scenes.MakeHero(-5, 1, true).Wave0;
        GameObject gate = Make("Gate");
        GameObject target = Make("Target", 3, 1, null, "BulletReceiver", Scenes.Enemy);
        Scenes.Box(target, 1, 1);
        SpriteRenderer look = target.AddComponent<SpriteRenderer>();
        // Six sprites: the test expects index 4 to show after a hit and index 5 once Lives reaches
        // 0.
        Sprite[] sprites = Enumerable.Range(0, 6).Select(i => new Sprite()).ToArray();
        BulletReceiver receiver = target.AddComponent<BulletReceiver>().With("maxlives", 2).With("SpriteS", sprites)
            .With("act", new[] { gate }).With("globalSwitchActivator", true).With("FullDeactivation", true);
        Engine.Frame();

        Shoot(bullet, target);
        Assert.Equal(1, receiver.Lives);
        Assert.Same(sprites[4], look.sprite);
        // Within 55 frames one life must come back: Lives goes from 1 to 2.
        Engine.Frames(55);
        Assert.Equal(2, receiver.Lives);

        // Two more shots take Lives from 2 to 0, which must turn the gate off and set both boss
        // flags.
        Shoot(bullet, target);
        Shoot(bullet, target);
        Assert.False(gate.activeSelf);
        Assert.True(Global.BossRoom);
        Assert.True(Global.BW);
        Shoot(bullet, target); // no hit counts until it resets
        Assert.False(gate.activeSelf);
        Assert.Equal(0, receiver.Lives);
        Assert.Same(sprites[5], look.sprite);

        // After 258 more frames the gate must be on again, with Lives back at 1.
        Engine.Frames(258);
        Assert.True(gate.activeSelf);
        Assert.Equal(1, receiver.Lives);
    }

    [Fact]
    public void FirstBossRoomRunsItsHazardsWithTheHeroInsideUntilABossButtonEmptiesIt()
    {
        // The room box is 20 by 8 at (0, 3), spanning x -10 to 10 and y -1 to 7, so the hero at
        // (0, 1) stands inside it from the start.
        GameObject hero = OldHero(0, 1).gameObject;
        Ground(-10, 0, 20);
        GameObject camera = Make("Main Camera", 0, 4);
        Camera view = camera.AddComponent<Camera>();
        view.orthographicSize = 6;
        CameraFollowScript follow = camera.AddComponent<CameraFollowScript>();
        GameObject background = Make("Background"), target2 = Make("Target2", 0, 6);
        Conveyor conveyor = Make("Conveyor", 5, 0).AddComponent<Conveyor>();
        conveyor.gameObject.AddComponent<Animator>();
        SpikePress spikes = Press(8);
        GameObject button = Engine.Prefab(Make("BossButton"));
        Scenes.Box(button, 1, 1, true);
        button.AddComponent<BossButton>().With("sr", button.AddComponent<SpriteRenderer>());
        ObjectsGenerator generator = Make("ObjectsGenerator", 0, 1).AddComponent<ObjectsGenerator>().With("GenerateTime", 2f)
            .With("Objects", new[] { Engine.Prefab(Make("Crate", 0, 0, null, "Crate")) }).With("BossButton", button).With("NButton", 2);
        GameObject eye = Make("Eye", 0, 6, null, "Enemy", Scenes.Enemy);
        eye.AddComponent<BossDamageReceiver>();
        Bar("LivesBarBoss", 41).AddComponent<LivesBarBoss>();
        Bar("LivesBarBossEmpty", 41).AddComponent<LivesBarBossEmpty>();
        GameObject room = Make("FirstBoss", 0, 3);
        Scenes.Box(room, 20, 8, true);
        room.AddComponent<FirstBoss>().With("maxlives", 1).With("MainCamera", camera).With("Target2", target2)
            .With("Background", new[] { background }).With("Conveyors", new[] { conveyor }).With("ObjectsGenerators", new[] { generator })
            .With("SpikePresss", new[] { spikes }).With("Eye", eye).With("Explosion", Engine.Prefab(Make("Explosion", 0, 0, null, "Explosion")));

        // After 70 frames the fight must be running: camera size doubled from 6 to 12, background
        // scale 2, camera following Target2, one crate made and no button yet.
        Engine.Frames(70);
        Assert.True(conveyor.Active && generator.Active && spikes.Active && Global.BossRoom);
        Assert.Equal(12f, view.orthographicSize);
        Assert.Equal(2f, background.transform.localScale.x, 3);
        Assert.Same(target2.transform, follow.target);
        Assert.Single(GameObject.FindGameObjectsWithTag("Crate"));
        Assert.Null(GameObject.Find("BossButton(Clone)"));

        // After 250 more frames a button must exist and the one-life boss must be dead: five
        // explosions, conveyor speed 4, all hazards off and the camera back to size 6 on the hero.
        Engine.Frames(250);
        Assert.NotNull(GameObject.Find("BossButton(Clone)"));
        Assert.Single(GameObject.FindGameObjectsWithTag("Crate"));
        Assert.True(Global.FirstBossDeath);
        Assert.Equal(5, GameObject.FindGameObjectsWithTag("Explosion").Length);
        Assert.Equal(4f, conveyor.MovingSpeed);
        Assert.False(conveyor.Active || generator.Active || spikes.Active || Global.BossRoom);
        Assert.Equal(6f, view.orthographicSize);
        Assert.Equal(1f, background.transform.localScale.x);
        Assert.Same(hero.transform, follow.target);
    }

    [Fact]
    public void FirstBossRoomStartsPressesFourSecondsApartStopsWhenTheHeroWalksOutAndStartsAgainWhenHeReturns()
    {
        GameObject hero = OldHero(0, 1).gameObject;
        Ground(-10, 0, 40);
        // CameraType starts at 2; the test expects 1 during the fight and 2 again once the hero
        // leaves.
        Global.CameraType = 2;
        GameObject camera = Make("Main Camera", 0, 4);
        Camera view = camera.AddComponent<Camera>();
        camera.AddComponent<CameraFollowScript>();
        SpikePress first = Press(6), second = Press(8);
        GameObject near = Make("Near"), far = Make("Far");
        // The far background has its own scale of 3, so the test can tell a return to each
        // object's own size from a return to 1.
        far.transform.localScale = new Vector3(3, 3, 1);
        GameObject room = Make("FirstBoss", 0, 3);
        Scenes.Box(room, 20, 8, true);
        room.AddComponent<FirstBoss>().With("MainCamera", camera).With("Target2", Make("Target2")).With("SpikePresss", new[] { first, second })
            .With("Background", new[] { near, far });

        // The press at x 6 must be on after 150 frames and the one at x 8 only after 60 more.
        Engine.Frames(150);
        Assert.True(first.Active);
        Assert.False(second.Active);
        Engine.Frames(60);
        Assert.True(second.Active);
        Assert.Equal(1, Global.CameraType);

        // Holding D walks the hero right until his x passes 10.5, beyond the room box's right edge
        // at 10.
        Engine.Hold(KeyCode.D);
        Engine.Frames(200);
        Assert.True(hero.transform.position.x > 10.5f);
        Assert.False(first.Active || second.Active || Global.BossRoom);
        Assert.Equal(2, Global.CameraType);
        // The camera's size was never set in this test, so 5 is the stub Camera's default.
        Assert.Equal(5f, view.orthographicSize);
        // Hold with no keys releases the held key.
        Engine.Hold();
        Engine.Frames(150); // every background shrinks back to its own size
        Assert.Equal(1f, near.transform.localScale.x);
        Assert.Equal(3f, far.transform.localScale.x);

        Engine.Hold(KeyCode.A); // back in, the presses start again
        Engine.Frames(110);
        Engine.Hold();
        Engine.Frames(200);
        Assert.True(first.Active && Global.BossRoom);
    }

    [Fact]
    public void BossDamageReceiverTakesDamageOnlyInABossFightDrivesItsBarsAndShowsTheFinalImage()
    {
        Zark zark = Scenes.MakeHero(-5, 1);
        GameObject final = Make("FinalImage"), door = Make("Door");
        final.SetActive(false);
        zark.gameObject.AddComponent<ActivateFinalImage>().With("Imager", final);
        GameObject bar = Bar("LivesBarBoss", 41), empty = Bar("LivesBarBossEmpty", 41);
        bar.AddComponent<LivesBarBoss>();
        empty.AddComponent<LivesBarBossEmpty>();
        // Both bars start hidden, so the activator's work can be seen once the fight begins.
        bar.SetActive(false);
        empty.SetActive(false);
        Make("BossLivesBarActivator").AddComponent<BossLivesBarActivator>().With("LivesBarBoss", new[] { bar, empty });
        GameObject boss = Make("Boss", 3, 1, null, "Enemy", Scenes.Enemy);
        Scenes.Box(boss, 2, 2);
        BossDamageReceiver receiver = boss.AddComponent<BossDamageReceiver>().With("maxlives", 2).With("act", new[] { door });
        Engine.Frame();

        // Outside a boss fight the shot must change nothing: Lives still reads 0 and the bar stays
        // hidden.
        Shoot(zark.Wave0, boss);
        Assert.Equal(0, receiver.Lives);
        Assert.False(bar.activeSelf);

        // Setting both flags starts the fight; three frames later both bars must show and Lives
        // must equal maxlives, 2.
        Global.BossRoom = Global.BW = true;
        Engine.Frames(3);
        Assert.True(bar.activeSelf && empty.activeSelf);
        Assert.Equal(2, receiver.Lives);
        Shoot(zark.Wave0, boss);
        // One hit of two lives: the test expects one heart shown in the full bar and two in the
        // empty one, out of 41 each.
        Assert.Equal(1, Hearts(bar));
        Assert.Equal(2, Hearts(empty));

        Shoot(zark.Wave0, boss);
        // The second hit must destroy the receiver, turn the door off, clear both flags, show the
        // final image and hide the bar again.
        Assert.True(receiver == null);
        Assert.False(door.activeSelf);
        Assert.False(Global.BossRoom || Global.BW);
        Assert.True(final.activeSelf);
        Assert.False(bar.activeSelf);
    }

    [Fact]
    public void WatchingEyeTurnsToTheHeroOnlyDuringABossFight()
    {
        OldHero(0, 1);
        Ground(-10, 0, 20);
        Transform eye = Make("WatchingEye", 3, -2).transform;
        eye.gameObject.AddComponent<WatchingEye>();
        Engine.Frames(5);
        // The eye must not turn while no boss fight runs.
        Assert.Equal(0f, eye.rotation.z);

        Global.BossRoom = true;
        Engine.Frames(5);
        // For a turn about z alone the quaternion's z part is the sine of half the angle, so 1
        // means a half turn.
        Assert.Equal(1f, eye.rotation.z, 3);
    }

    /// <summary>A copy of the hero's shot where the target stands, as his attack spawns it, then two frames.</summary>
    static void Shoot(GameObject shot, GameObject target)
    {
        // The copy uses no rotation; two frames follow so it can touch the target and the hit be
        // handled.
        Object.Instantiate(shot, target.transform.position, Quaternion.identity);
        Engine.Frames(2);
    }

    /// <summary>A spike press resting at its one point.</summary>
    static SpikePress Press(float x)
    {
        // Press and rest point share the spot (x, 3). The point's 0.2 trigger box sits on layer
        // Scenes.Point, which is the one bit set in whatIsPoint.
        GameObject press = Make("SpikePress", x, 3), rest = Make("PressPoint", x, 3, null, "Untagged", Scenes.Point);
        // Kinematic, so the stub's physics moves it only by its velocity and gravity never pulls
        // it down.
        press.AddComponent<Rigidbody2D>().isKinematic = true;
        Scenes.Box(rest, 0.2f, 0.2f, true);
        return press.AddComponent<SpikePress>().With("PressPointChecks", new[] { press.transform })
            .With("PressPoints", new[] { rest.transform }).With("whatIsPoint", 1 << Scenes.Point);
    }

    static GameObject Bar(string name, int hearts)
    {
        GameObject bar = Make(name);
        // Hearts are children placed one unit apart, at x 0 up to hearts - 1.
        for (int i = 0; i < hearts; i++) Make("Heart" + i, i, 0, bar.transform);
        return bar;
    }

    /// <summary>
    /// Counts by activeSelf, so a hidden bar still reports how many of its own hearts are on.
    /// </summary>
    static int Hearts(GameObject bar) => Enumerable.Range(0, bar.transform.childCount).Count(i => bar.transform.GetChild(i).gameObject.activeSelf);
}
