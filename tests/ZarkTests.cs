/*
 * Tests the newer hero Zark, built by Scenes.MakeHero, frame by frame. It covers movement, dashes
 * and wall stops, the fall speed cap and air jumps, riding a moving platform, Pone's bullets from
 * its heads, the hand wave attack, health, lives and death, and the ResPoint that follows him.
 * Input goes through the test engine's held keys. Results come from positions, Rigidbody2D
 * velocity, Animator states, sprite colour, and Zark's Health and Lives.
 */
using UnityEngine;
using Xunit;

public class ZarkTests : World
{
    [Fact]
    public void ZarkWalksTurnsDashesAndStopsAtAWall()
    {
        Ground(-50, 0, 100);
        // A block 1 wide and 3 high, with its left face at x 5, stands on the ground as a wall.
        Ground(5, 3, 1, 3);
        Zark zark = Scenes.MakeHero(0, 1);
        Transform hero = zark.transform;
        Engine.Hold(KeyCode.D);
        Engine.Frames(10);
        Assert.True(hero.position.x > 1.5f);
        Assert.Equal(1f, hero.localScale.x);

        Engine.Hold(KeyCode.A);
        Engine.Frame();
        Assert.Equal(-1f, hero.localScale.x);
        Press(KeyCode.LeftShift); // no direction: no dash
        for (int dash = 0; dash < 3; dash++) // AddTeleportCount 2 dashes, then none until he lands from a jump
        {
            float x = hero.position.x;
            Engine.Hold(KeyCode.A, KeyCode.LeftShift); // A alone: two thirds of TeleLenght 5 to the left
            Engine.Frame();
            Engine.Hold();
            // Thirty frames with no keys let each dash finish before x is read.
            Engine.Frames(30);
            Assert.Equal(dash < 2 ? x - 10f / 3 : x, hero.position.x, 2);
        }

        Engine.Hold(KeyCode.D);
        Engine.Frames(60);
        // Walking right, he stops at 4.5, half a unit short of the wall's face at 5.
        Assert.Equal(4.5f, hero.position.x, 2);
    }

    [Fact]
    public void ZarkFallsAtMost25AndAirJumpsAddJumpCountTimesUntilHeLands()
    {
        Ground(-50, 0, 100);
        Zark zark = Scenes.MakeHero(0, 60);
        Rigidbody2D body = zark.GetComponent<Rigidbody2D>();
        // Dropped from y 60, he is still falling after 120 frames, so the speed read here is the
        // capped one, about -25.
        Engine.Frames(120);
        Assert.True(zark.transform.position.y > 5);
        Assert.InRange(body.velocity.y, -25.3f, -24.9f);
        Engine.Frames(100);
        // He ends up standing on the ground's top with his centre at y 1.
        Assert.Equal(1f, zark.transform.position.y, 2);

        // The first Rise from the ground is the normal jump; three frames later he is airborne for
        // the air jumps.
        Assert.True(Rise(body) > 10);
        Engine.Frames(3);
        Assert.True(Rise(body) > 10); // AddJumpCount 2 air jumps
        Assert.True(Rise(body) > 10);
        // A third Space in the air adds no upward speed, so the change that frame is negative.
        Assert.True(Rise(body) < 0);
        Engine.Frames(150);
        Assert.Equal(1f, zark.transform.position.y, 2);
        Rise(body); // landing gave the air jumps back
        Engine.Frames(3);
        Assert.True(Rise(body) > 10);
    }

    [Fact]
    public void ZarkRidesAMovingPlatform()
    {
        Zark zark = Scenes.MakeHero(0, 1);
        GameObject platform = Make("Platform", 0, -0.5f, null, "MovingPlatform", Scenes.Ground);
        Scenes.Box(platform, 4, 1);
        Rigidbody2D body = platform.AddComponent<Rigidbody2D>();
        body.isKinematic = true;
        // The kinematic platform moves 2 units in 50 frames; Zark, standing on it, must move the
        // same 2 and stay at y 1.
        body.velocity = new Vector2(2, 0);
        Engine.Frames(50);
        Assert.Equal(2f, platform.transform.position.x, 2);
        Assert.Equal(2f, zark.transform.position.x, 2);
        Assert.Equal(1f, zark.transform.position.y, 2);
    }

    [Fact]
    public void PoneShootsZarkBulletsFromItsHeadsThatHitABulletReceiver()
    {
        Ground(-50, 0, 100);
        // With pone set to true, Zark is built in his Pone form, with the two heads found below.
        Zark pone = Scenes.MakeHero(0, 1, pone: true);
        GameObject target = Make("Switch", 5, 1.5f, null, "BulletReceiver", Scenes.Enemy);
        Scenes.Box(target, 1, 1);
        target.AddComponent<SpriteRenderer>();
        var sprites = new Sprite[6];
        for (int i = 0; i < 6; i++) sprites[i] = new Sprite();
        BulletReceiver receiver = target.AddComponent<BulletReceiver>().With("SpriteS", sprites);
        Engine.Frame();

        // Hurting him first shows that the heads share the hurt tint, a green of 0.5.
        Zark.RecieveDamage(1);
        Press(KeyCode.C);
        foreach (string name in new[] { "PoneHead0", "PoneHead1" })
        {
            GameObject head = GameObject.Find(name);
            Assert.True(head.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("PoneHeadAttack"));
            Assert.Equal(0.5f, head.GetComponent<SpriteRenderer>().color.g);
        }
        Assert.NotNull(Object.FindObjectOfType<Zark_Bullet>());
        Engine.Frames(50);
        // After the hit the receiver's Lives reads 4, and no bullet is left within 50 frames.
        Assert.Equal(4, receiver.Lives);
        Assert.Null(Object.FindObjectOfType<Zark_Bullet>());

        Engine.Hold(KeyCode.D);
        Engine.Frame();
        Assert.True(pone.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("PoneWalk"));
    }

    [Fact]
    public void ZarkWaveGoesTheFacingWayAndDestroysTheEnemyItHits()
    {
        Ground(-50, 0, 100);
        Animator animator = Scenes.MakeHero(0, 1).GetComponent<Animator>();
        // Enemies four units either side show which way one wave goes.
        GameObject right = Enemy(4), left = Enemy(-4);
        Press(KeyCode.C);
        Press(KeyCode.C); // too soon for a second shot
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Zark_Hand_Attack_0"));
        Engine.Frames(40);
        Assert.True(right == null);
        Assert.False(left == null);
        // No Zark_Wave is left after 40 frames.
        Assert.Null(Object.FindObjectOfType<Zark_Wave>());

        // Pressing A turns him left, and the next shot plays the second hand state,
        // Zark_Hand_Attack_1.
        Press(KeyCode.A);
        Press(KeyCode.C);
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Zark_Hand_Attack_1"));
        Engine.Frames(40);
        Assert.True(left == null);
        Assert.Null(Object.FindObjectOfType<Zark_Wave>());
    }

    [Fact]
    public void ZarkLosesHealthOncePerWindowThenLivesAndDiesIntoTheDeadMenu()
    {
        Ground(-50, 0, 100);
        Zark zark = Scenes.MakeHero(0, 1);
        GameObject spikes = Make("Spikes", 0, 1);
        Scenes.Box(spikes, 1, 1, true);
        // Spikes at his own position deal 40 within two frames, which also tints him.
        spikes.AddComponent<DamageDealer>().Damage = 40;
        Engine.Frames(2);
        Assert.Equal(60f, zark.Health);
        Assert.Equal(0.5f, zark.GetComponent<SpriteRenderer>().color.g);

        // A second hit right away is ignored while the hurt window lasts.
        Zark.RecieveDamage(40);
        Assert.Equal(60f, zark.Health);
        Engine.Frames(55);
        // After 55 frames, 60 damage empties his health, which costs a life and refills health to
        // 100.
        Zark.RecieveDamage(60);
        Assert.Equal(100f, zark.Health);
        Assert.Equal(3, zark.Lives);
        Assert.Null(GameObject.FindWithTag("DeadMenu"));

        // Each later 100 damage, spaced past the window, takes one more life until none remain.
        for (int i = 0; i < 3; i++)
        {
            Engine.Frames(55);
            Zark.RecieveDamage(100);
        }
        Assert.Equal(0, zark.Lives);
        Assert.NotNull(GameObject.FindWithTag("DeadMenu"));
        Assert.False(zark.gameObject.activeSelf);
    }

    [Fact]
    public void ResPointFollowsTheGroundedZarkOnceASecondButNotInAnUnsafeZone()
    {
        Ground(-50, 0, 100);
        Zark zark = Scenes.MakeHero(0, 1);
        // The ResPoint starts at x 0 and is placed half a unit above Zark once he stands on the
        // ground.
        Transform point = Make("ResPoint", 0, 0, null, "ResPoint").transform;
        GameObject zone = Make("Pit", 9, 1);
        Scenes.Box(zone, 4, 4, true);
        zone.AddComponent<UnsafeZoneActivator>();
        Engine.Frames(2);
        Assert.Equal(1.5f, point.position.y, 2);

        Engine.Hold(KeyCode.D);
        Engine.Frames(20);
        // Twenty frames of walking do not move it yet.
        Assert.Equal(0f, point.position.x);
        Engine.Hold(KeyCode.Space);
        Engine.Frames(40);
        // While he is in the air, the point stays put.
        Assert.Equal(0f, point.position.x);
        Engine.Hold();
        Engine.Frames(100);
        // After 100 idle frames on the ground, it follows him to his x.
        Assert.Equal(zark.transform.position.x, point.position.x, 2);
        Assert.Equal(1.5f, point.position.y, 1);

        Engine.Hold(KeyCode.D);
        Engine.Frames(20);
        Engine.Hold();
        Engine.Frames(100);
        // The pit's 4 by 4 box spans x 7 to 11; with Zark inside it, the point stays left of 7.
        Assert.True(zark.transform.position.x > 7.5f);
        Assert.True(point.position.x < 7);
    }

    static GameObject Enemy(float x)
    {
        GameObject enemy = Make("Enemy", x, 1, null, "Enemy", Scenes.Enemy);
        Scenes.Box(enemy, 1, 2);
        enemy.AddComponent<DamageReceiver>();
        return enemy;
    }

    /// <summary>Taps Space and returns how much the upward speed changed in that frame.</summary>
    static float Rise(Rigidbody2D body)
    {
        float before = body.velocity.y;
        Engine.Hold(KeyCode.Space);
        Engine.Frame();
        float rise = body.velocity.y - before;
        Engine.Hold();
        Engine.Frame();
        return rise;
    }
}
