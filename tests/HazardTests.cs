/*
 * Tests hazards and moving parts on a small floor: spikes, saws, lava and pits, a press, a
 * conveyor, a damage trigger, platforms and movers. Hero builds either Zark or the older Player
 * and stores it in a field, and Lost turns either into one number, so each Theory asserts the same
 * loss for both kinds. Point makes trigger markers on the Point layer that the movers' checks find
 * through their whatIsPoint masks.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HazardTests : World
{
    /// <summary>
    /// Only the field for the hero kind Hero builds is set; Lost relies on zark staying null when
    /// the older hero is used.
    /// </summary>
    Zark zark;
    Player player;

    [Theory, InlineData(false), InlineData(true)]
    public void BigSpikeHurtsEitherHeroWhileActive(bool older)
    {
        Hero(older, 0);
        GameObject spikes = Make("BigSpike");
        BigSpike spike = spikes.AddComponent<BigSpike>()
            .With("PlayerDChecks", new[] { Make("Tip", 0, 0.3f, spikes.transform).transform }).With("whatIsPlayer", 1 << Scenes.Hero);
        spike.Active = false;
        Engine.Frames(10);
        Assert.Equal(0, Lost);
        spike.Active = true;
        Engine.Frame();
        // One active frame costs 2: health 100 to 98, or lives 4 to 2.
        Assert.Equal(2, Lost);
    }

    [Theory, InlineData(false), InlineData(true)]
    public void SawsTurnAndTheSawHurtsHeroesAndRemovesEnemies(bool older)
    {
        Hero(older, 0);
        // The saw 2.4 up sits between the hero below and the enemy at (0.9, 2.9); the saw on the
        // stick at (5, 3) only turns.
        GameObject saw = Make("Saw", 0, 2.4f), stick = Make("SawOnStick", 5, 3), enemy = Enemy(0.9f, 2.9f);
        saw.AddComponent<CircleCollider2D>().isTrigger = true;
        saw.AddComponent<Saw>();
        stick.AddComponent<SawOnStick>();
        Engine.Frames(18);
        // A quaternion z of 0.707 is a quarter turn about z, reached by both saws in 18 frames.
        Assert.Equal(0.707f, saw.transform.rotation.z, 3);
        Assert.Equal(0.707f, stick.transform.rotation.z, 3);
        Assert.Equal(1, Lost);
        Assert.True(enemy == null);
    }

    [Fact]
    public void LavaKillsTheOlderHero()
    {
        GameObject hero = Hero(true, 0);
        Pit<Lava>(4);
        Engine.Frame();
        // The pit spans x 2 to 6, so moving the hero to x = 4 puts him in the lava.
        hero.transform.position = new Vector3(4, 1, 0);
        Engine.Frame();
        Assert.Equal(0, player.Lives);
        Assert.True(player.Death);
        Assert.False(hero.activeSelf);
        Assert.NotNull(GameObject.Find("DeadMenu"));
    }

    [Fact]
    public void LavaSendsZarkToTheResPointHurtAndRemovesEnemies() => SendsToTheResPointAndRemovesEnemies<Lava>(false);

    [Theory, InlineData(false), InlineData(true)]
    public void DeathPitSendsHeroesToTheResPointHurtAndRemovesEnemies(bool older) => SendsToTheResPointAndRemovesEnemies<DeathPit>(older);

    void SendsToTheResPointAndRemovesEnemies<T>(bool older) where T : MonoBehaviour
    {
        // The ResPoint tag marks where the hero returns, and the enemy at (5.5, 0.5) already lies
        // inside the pit that spans x 2 to 6.
        GameObject hero = Hero(older, 0), resPoint = Make("ResPoint", -5, 1, null, "ResPoint"), enemy = Enemy(5.5f, 0.5f);
        Pit<T>(4);
        Engine.Frames(2);
        hero.transform.position = new Vector3(3, 1, 0);
        Engine.Frame();
        // One frame after entering at x = 3 the hero is at the ResPoint (-5, 1), with one unit
        // lost and the enemy destroyed.
        Assert.Equal(resPoint.transform.position, hero.transform.position);
        Assert.NotEqual(3, hero.transform.position.x);
        Assert.Equal(1, Lost);
        Assert.True(enemy == null);
    }

    [Fact]
    public void SpikePressFallsArmedRisesUnarmedAndRestsWhileInactive()
    {
        GameObject press = Make("SpikePress", 0, 10);
        press.AddComponent<Rigidbody2D>().isKinematic = true;
        BigSpike spike = Make("BigSpike", 0, -0.5f, press.transform).AddComponent<BigSpike>();
        // The press travels between points at y = 10 and y = 4; its one child check finds them on
        // the Point layer, and BiSp lists the spike it arms.
        SpikePress mover = press.AddComponent<SpikePress>().With("PressPoints", new[] { Point(0, 10), Point(0, 4) })
            .With("PressPointChecks", new[] { Make("Check", 0, 0, press.transform).transform })
            .With("BiSp", new[] { spike }).With("whatIsPoint", 1 << Scenes.Point);
        Engine.Frames(20); // inactive: resting at its first point
        Assert.Equal(10, press.transform.position.y);
        Assert.False(spike.Active);

        mover.Active = true;
        Engine.Frames(15); // down at full speed, armed
        // Going down from 10 it is about 3 units lower after 15 frames, with the spike armed.
        Assert.InRange(press.transform.position.y, 6.2f, 7.2f);
        Assert.True(spike.Active);
        Engine.Frames(75); // 2 s pause at the bottom
        Assert.Equal(4, press.transform.position.y, 0);
        Assert.False(spike.Active);
        // Rising at a third of its downward speed it is still between 5 and 7 after 60 frames, and
        // 100 frames more bring it back to 10.
        Engine.Frames(60); // back up at a third of the speed
        Assert.InRange(press.transform.position.y, 5f, 7f);
        Assert.False(spike.Active);
        Engine.Frames(100);
        Assert.Equal(10, press.transform.position.y, 0);
    }

    [Fact]
    public void ConveyorPushesWhatStandsOnItWhileActive()
    {
        GameObject hero = Hero(false, 0);
        GameObject belt = Make("Conveyor", 0, -0.5f, null, "Untagged", Scenes.Ground);
        Scenes.Box(belt, 8, 1);
        belt.AddComponent<Animator>();
        // whatIsPoint is set to the hero layer here, so the seven checks at x -3 to 3, 0.6 above
        // the belt, detect the hero standing on it.
        Conveyor conveyor = belt.AddComponent<Conveyor>().With("whatIsPoint", 1 << Scenes.Hero)
            .With("ConveyorChecks", Enumerable.Range(-3, 7).Select(x => Make("Check", x, 0.6f, belt.transform).transform).ToArray());
        Engine.Frames(25);
        // 25 frames move the hero from 0 to about -1.5, and once Active is false he stays there.
        Assert.InRange(hero.transform.position.x, -1.6f, -1.4f);
        conveyor.Active = false;
        Engine.Frames(25);
        Assert.InRange(hero.transform.position.x, -1.6f, -1.4f);
    }

    [Fact]
    public void DamageDealerHurtsZarkOncePerEntry()
    {
        GameObject hero = Hero(false, -5);
        GameObject dealer = Make("DamageDealer", 0, 1);
        Scenes.Box(dealer, 2, 2, true);
        dealer.AddComponent<DamageDealer>();
        Engine.Frame();
        hero.transform.position = new Vector3(0, 1, 0);
        // Staying in the trigger for 100 frames costs only 1; leaving for a frame and coming back
        // costs another.
        Engine.Frames(100);
        Assert.Equal(1, Lost);
        hero.transform.position = new Vector3(-5, 1, 0);
        Engine.Frame();
        hero.transform.position = new Vector3(0, 1, 0);
        Engine.Frame();
        Assert.Equal(2, Lost);
    }

    [Fact]
    public void MovingPlatformFollowsItsPointsInEachMode()
    {
        // Modes 0 to 3 are the back-and-forth, timed, looping and one-way platforms, and the fifth
        // runs mode 0 with speed mode 1, each on its own row 10 apart in y.
        GameObject withBack = Platform(0, 0), withTimer = Platform(10, 1), loop = Platform(20, 2), once = Platform(30, 3), dynamic = Platform(40, 0, 1);
        Engine.Frames(50);
        Near(withBack, 3, 0);
        // The dynamic platform has covered 1.7 units where the one at full speed covered 3.
        Near(dynamic, 1.7f, 40); // started at half speed
        Engine.Frames(125);
        Near(withBack, 6, 1);
        Near(withTimer, 6, 12.7f);
        // (4.1, 21.9) lies near the straight line from the last point (6, 23) back to the first
        // (0, 20), so the loop closes without retracing its points.
        Near(loop, 4.1f, 21.9f);
        Near(once, 6, 31); // turned back at its last point
        Engine.Frames(275);
        Near(withTimer, 5.4f, 10.2f); // left the last point after its 5 s
        Near(loop, 1.7f, 20.8f);
        Near(once, 0, 30);
        Vector3 stop = once.transform.position;
        Engine.Frames(50);
        // Once back at its first point the one-way platform stays put with zero x velocity.
        Assert.Equal(stop, once.transform.position); // stopped at its first point
        Assert.Equal(0, once.GetComponent<Rigidbody2D>().velocity.x);
    }

    [Fact]
    public void ObjectMovingVelocityHoldsItsBodysVelocity()
    {
        GameObject box = Make("Box", 0, 0);
        box.AddComponent<ObjectMovingVelocity>().With("nrig", box.AddComponent<Rigidbody2D>()).With("VelSpeedX", 2f);
        Engine.Frames(50);
        // VelSpeedX of 2 carries the box 2 units in x over 50 frames.
        Assert.Equal(2, box.transform.position.x, 2);
        Assert.Equal(0.8f, box.transform.position.y, 1);
    }

    [Fact]
    public void PlayerCheckMovingPassesThePlayerAndSnapsBackAtItsStop()
    {
        Hero(true, 3);
        GameObject enemy = Make("Enemy", 0, 0), mover = Make("PlayerCheck", 1, 1);
        enemy.transform.localScale = new Vector3(10, 10, 1);
        mover.AddComponent<Rigidbody2D>().isKinematic = true;
        // Its one check sees both the Point and hero layers; _transformCheckStop is the stop point
        // at (5, 1), and the enemy transform is scaled up tenfold.
        mover.AddComponent<PlayerCheckMoving>().With("CheckStops", new[] { Make("Check", 0, 0, mover.transform).transform }).With("whatIsPoint", (1 << Scenes.Point) | (1 << Scenes.Hero))
            .With("_transformEnemy", enemy.transform).With("_transformCheckStop", Point(5, 1));
        Engine.Frames(40);
        // After 40 frames it has passed the player at x = 3 and is near 4.2; within 8 more it is
        // back near its start at x = 1.1, still at y = 1.
        Assert.Equal(4.2f, mover.transform.position.x, 1);
        Engine.Frames(8);
        Assert.Equal(1.1f, mover.transform.position.x, 1);
        Assert.Equal(1, mover.transform.position.y);
    }

    /// <summary>Zark, or the older hero, standing at x on a floor from -10 to 10.</summary>
    GameObject Hero(bool older, float x)
    {
        Ground(-10, 0, 20);
        // The assignment inside the expression stores the hero in player or zark as it returns the
        // GameObject.
        return older ? (player = OldHero(x, 1)).gameObject : (zark = Scenes.MakeHero(x, 1)).gameObject;
    }

    /// <summary>What the hero has lost: Zark's health, the older hero's lives.</summary>
    float Lost => zark != null ? 100 - zark.Health : 4 - player.Lives;

    static GameObject Enemy(float x, float y)
    {
        GameObject enemy = Make("Enemy", x, y, null, "Enemy", Scenes.Enemy);
        enemy.AddComponent<Rigidbody2D>().isKinematic = true;
        Scenes.Box(enemy, 1, 1);
        return enemy;
    }

    static void Pit<T>(float x) where T : MonoBehaviour
    {
        // The pit is named after its component type and centred at (x, 0.5) with a 4 by 1 trigger,
        // so at x = 4 it spans 2 to 6.
        GameObject pit = Make(typeof(T).Name, x, 0.5f);
        Scenes.Box(pit, 4, 1, true);
        pit.AddComponent<T>();
    }

    static Transform Point(float x, float y)
    {
        GameObject point = Make("Point", x, y, null, "Untagged", Scenes.Point);
        Scenes.Box(point, 0.2f, 0.2f, true);
        return point.transform;
    }

    /// <summary>A platform at (0, y) going by the points (0, y), (6, y) and (6, y + 3) in the given mode and speed mode.</summary>
    static GameObject Platform(float y, int mode, int speed = 0)
    {
        GameObject platform = Make("MovingPlatform", 0, y, null, "MovingPlatform", Scenes.Ground);
        platform.AddComponent<Rigidbody2D>().isKinematic = true;
        platform.AddComponent<MovingPlatform>().With("_platformMode", mode).With("_platformMovingMode", speed)
            .With("PlatformPoints", new[] { Point(0, y), Point(6, y), Point(6, y + 3) })
            .With("PlatformPointChecks", new[] { Make("Check", 0, 0, platform.transform).transform }).With("whatIsPoint", 1 << Scenes.Point);
        return platform;
    }

    static void Near(GameObject go, float x, float y)
    {
        // A position counts as near when it lies within half a unit on both axes.
        Assert.InRange(go.transform.position.x, x - 0.5f, x + 0.5f);
        Assert.InRange(go.transform.position.y, y - 0.5f, y + 0.5f);
    }
}
