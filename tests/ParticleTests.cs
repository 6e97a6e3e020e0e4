/*
 * Checks short-lived visual objects frame by frame. These are a Particle that removes itself, and
 * a ParticleGenerator and a TreeLeafGenerator whose falling clones drift sideways and vanish on
 * reaching the ground layer. It also checks the main menu's MainMenuStart, which walks through its
 * points before starting its MainMenuSides. The two helpers build prefabs and point marks with the
 * layer masks these components test against.
 */
using UnityEngine;
using Xunit;

public class ParticleTests : World
{
    [Fact]
    public void ParticleExpiresAndGeneratorsDropParticlesAndLeavesThatDriftTillTheGround()
    {
        // The ground's top at y 0 is the surface the falling clones must reach.
        Ground(-20, 0, 40);
        GameObject spark = Make("Spark");
        spark.AddComponent<Particle>();
        // The generator sits on the ground layer at y 2 with a 4 by 1 box, and the first ash clone
        // starts at that height.
        GameObject cloud = Make("ParticleGenerator", 0, 2, null, "Untagged", Scenes.Ground);
        Scenes.Box(cloud, 4, 1);
        cloud.AddComponent<ParticleGenerator>()
            .With("Particle0", Falling<FallingParticle>("Ash")).With("Particle1", Falling<FallingParticle>("Ember"));
        Make("Tree", 10, 0).AddComponent<TreeLeafGenerator>().With("Leaf", Falling<FallingLeaf>("Leaf"));
        Engine.Frame();
        GameObject ash = GameObject.Find("Ash(Clone)"), leaf = GameObject.Find("Leaf(Clone)");
        Vector3 ashStart = ash.transform.position, leafStart = leaf.transform.position;
        Assert.Equal(2f, ashStart.y);
        // The first leaf's x exceeds its y by exactly 6.5.
        Assert.Equal(leafStart.x, 6.5f + leafStart.y);

        Engine.Frames(45);
        Assert.True(spark != null);
        Assert.True(ash != null && ash.transform.position.y < ashStart.y && ash.transform.position.x != ashStart.x);
        Assert.True(leaf.transform.position.y < leafStart.y && leaf.transform.position.x != leafStart.x);
        // The spark outlives 45 frames but is gone by 55.
        Engine.Frames(10);
        Assert.True(spark == null);

        Vector3 ashLast = ashStart, leafLast = leafStart;
        // The loop keeps each clone's last position before removal; the bound of 500 frames makes
        // a clone that never lands fail below instead of looping forever.
        for (int i = 0; i < 500 && (ash != null || leaf != null); i++)
        {
            if (ash != null) ashLast = ash.transform.position;
            if (leaf != null) leafLast = leaf.transform.position;
            Engine.Frame();
        }
        Assert.True(ash == null && leaf == null);
        // Last positions within 0.25 above the ground show removal on contact, not earlier.
        Assert.InRange(ashLast.y, 0f, 0.25f);
        Assert.InRange(leafLast.y, 0f, 0.25f);
        // The second particle prefab is spawned as well.
        Assert.NotNull(GameObject.Find("Ember(Clone)"));
    }

    [Fact]
    public void MainMenuStartMovesThroughItsPointsAndSetsItsSidesGoing()
    {
        MainMenuSides side = Mover<MainMenuSides>("Side", 10, 0, new Vector2(10, 3));
        MainMenuStart title = Mover<MainMenuStart>("Title", 0, 0, new Vector2(2, 0), new Vector2(2, 2))
            .With("Sides", new[] { side }).With("_platformMode", 3);

        // After 20 frames the title is partway to its first point at x 2, and the side has not
        // started.
        Engine.Frames(20);
        Assert.False(side.Active);
        Assert.Equal(new Vector3(10, 0, 0), side.transform.position);
        Assert.Equal(1.2f, title.transform.position.x, 3);

        // Once the title has passed both points, the side is started and moves only in y, to its
        // point at (10, 3).
        Engine.Frames(150);
        Assert.True(side.Active);
        Assert.Equal(2f, title.transform.position.x, 0.35f);
        Assert.Equal(2f, title.transform.position.y, 0.35f);
        Assert.Equal(10f, side.transform.position.x, 0.01f);
        Assert.Equal(3f, side.transform.position.y, 0.35f);
    }

    /// <summary>A falling particle's prefab, its check at its own place, removed on the ground layer.</summary>
    static GameObject Falling<T>(string name) where T : Component
    {
        GameObject go = Engine.Prefab(Make(name));
        // whatIsPoint is set to the ground layer, so the check at the clone's own position ends it
        // when it meets ground.
        go.AddComponent<T>().With("TransformCheck", go.transform).With("whatIsPoint", 1 << Scenes.Ground);
        return go;
    }

    /// <summary>A kinematic menu piece that checks for its points (small marks on the point layer) at its own place.</summary>
    static T Mover<T>(string name, float x, float y, params Vector2[] points) where T : Component
    {
        GameObject go = Make(name, x, y);
        // A kinematic body is not pulled by gravity, so only the component moves it.
        go.AddComponent<Rigidbody2D>().isKinematic = true;
        var marks = new Transform[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            marks[i] = Make(name + "Point" + i, points[i].x, points[i].y, null, "Untagged", Scenes.Point).transform;
            Scenes.Box(marks[i].gameObject, 0.2f, 0.2f, true);
        }
        // PointChecks holds the mover's own transform, so reaching a point means overlapping its
        // 0.2 by 0.2 mark.
        return go.AddComponent<T>().With("PointChecks", new[] { go.transform }).With("Points", marks).With("whatIsPoint", 1 << Scenes.Point);
    }
}
