/*
 * Builds each enemy from bare GameObjects and the Body, Check and Bullet helpers, sets its private
 * fields by name with With, then steps Engine frames and checks where the enemy, its shots and the
 * hero end up. Damage is read from Zark's Health, which starts at 100 here, or from the older
 * Player's Lives. Layer masks are built as 1 << layer from the Scenes layer numbers, so a check
 * only sees colliders on that layer.
 */
using UnityEngine;
using Xunit;

public class EnemyTests : World
{
    [Fact]
    public void Enemy0WandersThenChargesTheWayItFacesAndHurtsZark()
    {
        Ground(-50, 0, 100);
        Zark zark = Scenes.MakeHero(-30, 1);
        Object.Instantiate(Scenes.Room("Cave", 20, true, false), new Vector3(0, 0, 0), Quaternion.identity);
        // The Cave room's instance holds an object named Enemy0, found by name once the room is
        // placed at the origin.
        GameObject enemy = GameObject.Find("Enemy0");
        Engine.Frames(100);
        float x = enemy.transform.position.x, facing = enemy.transform.localScale.x;
        // After 100 frames Enemy0 is no longer at x 17 to one decimal, while Zark, far off at x =
        // -30, is still unhurt.
        Assert.NotEqual(17, x, 1);
        Assert.Equal(100, zark.Health);

        // Zark is put 2.2 units ahead of the enemy, using localScale.x as its facing; multiplying
        // the travel by facing below makes a forward charge of 1.5 to 2.1 units positive whichever
        // way it faces.
        zark.transform.position = new Vector3(x + 2.2f * facing, 1, 0);
        Engine.Frames(10);
        Assert.InRange((enemy.transform.position.x - x) * facing, 1.5f, 2.1f);
        Assert.Equal(99, zark.Health);
    }

    [Fact]
    public void Enemy0OldChargesThePlayerInItsCirclesAndHurtsHim()
    {
        Ground(-20, 0, 40);
        Player player = OldHero(3, 1);
        GameObject enemy = Body("Enemy0_Old", 0);
        // PlayerChecks 2.5 ahead spots the player at x = 3, PlayerDChecks 0.6 ahead is the contact
        // point, and the two ground checks sit one unit below, under the body and 0.8 ahead.
        enemy.AddComponent<Enemy0_Old>().With("PlayerChecks", Check(enemy, 2.5f, 0)).With("PlayerDChecks", Check(enemy, 0.6f, 0))
            .With("GroundChecks", Check(enemy, 0, -1)).With("GroundCornerChecks", Check(enemy, 0.8f, -1))
            .With("whatIsGround", 1 << Scenes.Ground).With("whatIsPlayer", 1 << Scenes.Hero);
        Engine.Frames(12);
        // In 12 frames it charges from 0 to about 2, bringing its contact check near the player at
        // 3, and he is left with 3 lives.
        Assert.InRange(enemy.transform.position.x, 1.6f, 2.4f);
        Assert.Equal(3, player.Lives);
    }

    [Fact]
    public void Enemy1FiresABulletThatRisesHomesAndBurstsAfterSixSeconds()
    {
        Ground(-10, 0, 60);
        Scenes.MakeHero(40, 1);
        // A trigger 90 wide spans x -45 to 45, so the enemy sees the hero at x = 40.
        GameObject enemy = Body("Enemy1", 90);
        enemy.AddComponent<Enemy1>().With("Bullet", Bullet());
        Engine.Frames(75); // the first shot, 1 s after the hero is seen, is rising
        GameObject bullet = GameObject.Find("Enemy1_Bullet(Clone)");
        // The first bullet rises straight up from the enemy at x = 0 and is at y 3 to 4 by frame
        // 75.
        Assert.Equal(0, bullet.transform.position.x);
        Assert.InRange(bullet.transform.position.y, 3f, 4f);

        Engine.Frames(150); // homing on the hero, too far to reach him
        Assert.InRange(bullet.transform.position.x, 10f, 30f);
        Assert.Null(GameObject.Find("Cluster(Clone)"));

        Engine.Frames(130); // 6 s after the shot
        // == null is Unity's check for a destroyed object, so the bullet is gone and its Cluster
        // burst is left near x = 30.
        Assert.True(bullet == null);
        Assert.InRange(GameObject.Find("Cluster(Clone)").transform.position.x, 29f, 31f);
    }

    [Fact]
    public void Enemy2FiresAWaveASecondTheWayItFacesThatHurtsTheHero()
    {
        Ground(-20, 0, 40);
        Zark zark = Scenes.MakeHero(-4, 1);
        // A trigger 12 wide covers -6 to 6 and so the hero at -4; the enemy is then moved to the
        // origin, turned to face left with localScale.x = -1, and its boxes raised a unit.
        GameObject enemy = Body("Enemy2", 12);
        enemy.transform.localPosition = new Vector3(0, 0, 0);
        enemy.transform.localScale = new Vector3(-1, 1, 1);
        foreach (BoxCollider2D box in enemy.GetComponents<BoxCollider2D>()) box.offset = new Vector2(0, 1);
        GameObject wave = Make("Wave", 0, 0, null, "Untagged", Scenes.Enemy);
        wave.AddComponent<Rigidbody2D>().isKinematic = true;
        Scenes.Box(wave, 0.5f, 0.5f, true);
        wave.AddComponent<Enemy2_Bullet>();
        // Engine.Prefab turns the Wave object into the prefab the enemy fires.
        enemy.AddComponent<Enemy2>().With("Wave0", Engine.Prefab(wave).transform);
        Engine.Frames(60); // a wave at once, the next a second later
        GameObject first = GameObject.Find("Wave(Clone)");
        // Renaming the first clone makes the next Find by "Wave(Clone)" return the second wave,
        // which has travelled less far, to x -1.4 to -0.9.
        first.name = "First";
        Assert.Equal(-5.3f, first.transform.position.x, 1);
        Assert.Equal(1.8f, first.transform.position.y, 3);
        Assert.InRange(GameObject.Find("Wave(Clone)").transform.position.x, -1.4f, -0.9f);
        // The first wave, now past the hero at x = -5.3, took one point of health.
        Assert.Equal(99, zark.Health);
    }

    [Fact]
    public void Enemy2WalkingOnGroundStopsAtItsEdge()
    {
        // The floor ends at x = 2, so the corner check 0.8 ahead leaves it when the enemy nears x
        // = 1.2; it stops between 1.2 and 1.6 and stays at y = 1 rather than falling off.
        Ground(-20, 0, 22);
        GameObject enemy = Body("Enemy2", 0);
        enemy.AddComponent<Enemy2>().With("GroundCornerChecks", Check(enemy, 0.8f, -1)).With("whatIsGround", 1 << Scenes.Ground)
            .With("IsWalking", true).With("TimerW", 3f).With("ost", 2);
        Engine.Frames(50);
        Assert.InRange(enemy.transform.position.x, 1.2f, 1.6f);
        Assert.Equal(1f, enemy.transform.position.y, 2);
    }

    [Fact]
    public void EnemyEyeTurnsToTheHeroAndFiresEveryThreeSecondsWhenItsRaySeesHim()
    {
        Ground(-10, 0, 20);
        Zark zark = Scenes.MakeHero(4, 1);
        GameObject wall = Ground(1.5f, 4, 1, 3);
        GameObject eye = Make("EnemyEye", 0, 5);
        eye.AddComponent<Animator>();
        eye.AddComponent<EnemyEye>().With("Bullet", Bullet());
        // The wall from Ground(1.5, 4, 1, 3) stands between the eye at (0, 5) and the hero at (4,
        // 1): the eye turns but fires nothing while the wall blocks its ray.
        Engine.Frames(50);
        Assert.Equal(0.383f, eye.transform.rotation.z, 2);
        Assert.Null(GameObject.Find("Enemy1_Bullet(Clone)"));

        Object.Destroy(wall);
        Engine.Frames(100); // one shot, homing into the hero
        Assert.Equal(99, zark.Health);
        Assert.NotNull(GameObject.Find("Cluster(Clone)"));
        // Shots come every three seconds, so the second hit lands only in the last 50 frames.
        Engine.Frames(50); // not 3 s yet
        Assert.Equal(99, zark.Health);
        Engine.Frames(50);
        Assert.Equal(98, zark.Health);
    }

    [Fact]
    public void Boss0ChargesTheHeroInItsTriggerAndHurtsHimOnContact()
    {
        Ground(-20, 0, 40);
        Zark zark = Scenes.MakeHero(3, 1);
        GameObject boss = Body("Boss0", 8);
        // The trigger 8 wide covers x -4 to 4 and thus the hero at 3; the boss charges to x 1.6 to
        // 3 in 15 frames and costs him one point of health.
        boss.AddComponent<Boss0>().With("PlayerDChecks", Check(boss, 0.6f, 0)).With("whatIsPlayer", 1 << Scenes.Hero);
        Engine.Frames(15);
        Assert.InRange(boss.transform.position.x, 1.6f, 3f);
        Assert.Equal(99, zark.Health);
    }

    [Fact]
    public void EnemySpawnerLeavesARandomEnemyThatGoesOnceTheHeroIsFar()
    {
        Ground(-10, 0, 20);
        Zark zark = Scenes.MakeHero(0, 1);
        GameObject spawner = Make("EnemySpawner", 5, 1);
        // The spawner holds prefabs of bare Enemy0 and Enemy1 objects; after 50 frames it has
        // removed itself and left only an Enemy0 clone at its own position (5, 1).
        spawner.AddComponent<EnemySpawner>().With("Enemies", new[] { Engine.Prefab(Make("Enemy0")), Engine.Prefab(Make("Enemy1")) });
        Engine.Frames(50);
        GameObject enemy = GameObject.Find("Enemy0(Clone)");
        Assert.True(spawner == null);
        Assert.Null(GameObject.Find("Enemy1(Clone)"));
        Assert.Equal(new Vector3(5, 1, 0), enemy.transform.position);

        // With the hero 145 units further off, the enemy outlasts 20 frames but is gone 10 frames
        // later.
        zark.transform.position = new Vector3(150, 1, 0);
        Engine.Frames(20);
        Assert.False(enemy == null);
        Engine.Frames(10);
        Assert.True(enemy == null);
    }

    [Fact]
    public void EnemiesChecksFindTheHeroTheGroundTheLedgeAndAMovingPlatform()
    {
        Ground(-10, 0, 10);
        Player player = OldHero(-5, 1);
        // The floor spans x -10 to 0, and this kinematic body tagged MovingPlatform on the ground
        // layer spans x 1 to 3 with its top at y 0.
        GameObject platform = Make("Platform", 2, -0.5f, null, "MovingPlatform", Scenes.Ground);
        Scenes.Box(platform, 2, 1);
        Rigidbody2D platformBody = platform.AddComponent<Rigidbody2D>();
        platformBody.isKinematic = true;
        GameObject go = Make("Enemy", -0.5f, 1, null, "Enemy", Scenes.Enemy);
        Enemies enemy = go.AddComponent<Enemies>();
        enemy.PlayerDChecks = Check(go, 0.6f, 0);
        enemy.GroundChecks = Check(go, 0, -1);
        enemy.GroundCornerChecks = Check(go, 0.8f, -1);
        enemy.whatIsGround = 1 << Scenes.Ground;
        enemy.whatIsPlayer = 1 << Scenes.Hero;
        // At (-0.5, 1) the ground check at (-0.5, 0) is on the floor, the corner check at (0.3, 0)
        // is past its end, and the contact check at (0.1, 1) is far from the player at -5.
        Engine.Frame();
        Assert.True(enemy.isGrounded());
        Assert.False(enemy.isCornerGrounded());
        Assert.False(enemy.isPlayerD());
        Assert.False(enemy.isMovingPlatform());

        // The checks are asked again with no frame stepped: the player at 0.8 meets the contact
        // check, and at x = 2 the corner check at (2.8, 0) rests on the platform, whose
        // Rigidbody2D the enemy then reports.
        player.transform.position = new Vector3(0.8f, 1, 0);
        Assert.True(enemy.isPlayerD());
        go.transform.position = new Vector3(2, 1, 0);
        Assert.True(enemy.isCornerGrounded());
        Assert.True(enemy.isMovingPlatform());
        Assert.Same(platformBody, enemy.MovingPlatform_rigidbody);
    }

    /// <summary>An enemy standing at x = 0 with its body, its attack trigger of the given width (none at 0) and its animator.</summary>
    static GameObject Body(string name, float trigger)
    {
        GameObject enemy = Make(name, 0, 1, null, "Enemy", Scenes.Enemy);
        enemy.AddComponent<Rigidbody2D>();
        Scenes.Box(enemy, 1, 2);
        // A width of 0 or less adds no trigger box, as for the walking Enemy2.
        if (trigger > 0) Scenes.Box(enemy, trigger, 2, true);
        enemy.AddComponent<Animator>();
        return enemy;
    }

    /// <summary>
    /// Each check is a single child Transform made at (x, y) under the parent and wrapped in the
    /// array the components take.
    /// </summary>
    static Transform[] Check(GameObject parent, float x, float y) => new[] { Make("Check", x, y, parent.transform).transform };

    /// <summary>The Enemy1_Bullet prefab with its trail and burst prefabs.</summary>
    static Transform Bullet()
    {
        GameObject bullet = Make("Enemy1_Bullet", 0, 0, null, "Untagged", Scenes.Enemy);
        bullet.AddComponent<Rigidbody2D>().isKinematic = true;
        Scenes.Box(bullet, 0.5f, 0.5f, true);
        GameObject trail = Make("Trail");
        trail.AddComponent<Particle>();
        bullet.AddComponent<Enemy1_Bullet>().With("Bullet_Particle", Engine.Prefab(trail).transform)
            .With("Bullet_Particle_Cluster", Engine.Prefab(Make("Cluster")).transform);
        // The trail and burst objects become prefabs the bullet spawns, and the bullet itself is
        // returned as a prefab for an enemy to fire.
        return Engine.Prefab(bullet).transform;
    }
}
