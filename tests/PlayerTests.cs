/*
 * Exercises the older Player hero built by World.OldHero. It covers walking and turning by
 * flipping localScale.x, jumping, entering the BM form, BM attacks gated by AttackExit, lives lost
 * to Saw and Lava, and healing by Heart. Keys are held or pressed through the test engine. Results
 * are read from the transform, the Animator's current state, Lives, and whether the
 * DeadMenu-tagged object is active.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : World
{
    [Fact]
    public void PlayerWalksJumpsAndTakesBMFormOnlyOnTheGround()
    {
        Ground(-50, 0, 100);
        Player player = OldHero(0, 1);
        Transform hero = player.transform;
        Engine.Hold(KeyCode.D);
        Engine.Frames(20);
        // Holding D for 20 frames moves him about two units right, and facing right is a
        // localScale.x of 1.
        Assert.Equal(2f, hero.position.x, 1);
        Assert.Equal(1f, hero.localScale.x);
        Engine.Hold(KeyCode.A);
        Engine.Frame();
        Assert.Equal(-1f, hero.localScale.x);

        Press(KeyCode.Space);
        Engine.Frames(10);
        Assert.True(hero.position.y > 2.5f);
        // Q is ignored while he is airborne; after he lands at y 1, the same key enters BMIdle.
        Press(KeyCode.Q);
        Assert.False(IsIn(player, "BMIdle"));
        Engine.Frames(150);
        Assert.Equal(1f, hero.position.y, 2);
        Press(KeyCode.Q);
        Assert.True(IsIn(player, "BMIdle"));
    }

    [Fact]
    public void BMAttackDestroysEnemiesInRangeAndTheNextWaitsForAttackExit()
    {
        Ground(-50, 0, 100);
        Player player = OldHero(0, 1);
        player.GetComponent<Animator>().AddState("Idle").AddState("BMIdle")
            .AddState("BMAttack1", 0.3f, "BMIdle", new AttackExit()).AddState("BMAttack2", 0.3f, "BMIdle", new AttackExit());
        // The enemy at 1.5 is within reach of the attack check one unit ahead; the one at 5 is
        // not.
        GameObject first = Enemy(1.5f), far = Enemy(5);
        Engine.Frame();
        Press(KeyCode.Q);
        Press(KeyCode.E);
        Assert.True(IsIn(player, "BMAttack1"));
        Assert.True(first == null);
        Assert.False(far == null);

        GameObject second = Enemy(0.5f);
        // A second E while BMAttack1 still plays does nothing, even with an enemy in reach.
        Press(KeyCode.E);
        Assert.False(second == null);
        Engine.Frames(15);
        Assert.True(IsIn(player, "BMIdle"));
        Press(KeyCode.E);
        Assert.True(IsIn(player, "BMAttack2"));
        Assert.True(second == null);
    }

    [Fact]
    public void PlayerIsHurtBySawsOncePerWindowAndDiesAtNoLives()
    {
        Ground(-50, 0, 100);
        Player player = OldHero(0, 1);
        Saw(3, 1);
        Saw(6, 1);
        // By 40 frames the saw at x 3 has taken one life, and crossing the saw at 6 takes none;
        // the saw at 32, with damage 3, takes the rest.
        Saw(32, 3);
        Engine.Hold(KeyCode.D);
        Engine.Frames(40);
        Assert.Equal(3, player.Lives);
        Engine.Frames(40);
        Assert.Equal(3, player.Lives);
        // FindWithTag only finds active objects, so the menu shows up once death activates it.
        Assert.Null(GameObject.FindWithTag("DeadMenu"));
        Engine.Frames(300);
        Assert.Equal(0, player.Lives);
        Assert.NotNull(GameObject.FindWithTag("DeadMenu"));
        Assert.False(player.gameObject.activeSelf);
    }

    [Fact]
    public void HeartsHealOneButNotPastMaxAndLavaKillsThePlayer()
    {
        Ground(-50, 0, 100);
        Player player = OldHero(0, 1);
        GameObject first = Heart(3), second = Heart(6);
        GameObject lava = Make("Lava", 10, 1);
        Scenes.Box(lava, 1, 1, true);
        lava.AddComponent<Lava>();
        Engine.Frame();
        // HPSet(3) puts lives below the maximum, so the first heart has one to restore.
        player.HPSet(3);
        Engine.Hold(KeyCode.D);
        Engine.Frames(40);
        // The first heart lifts lives to 4 and is used up; the second is met at the maximum and
        // stays in place.
        Assert.Equal(4, player.Lives);
        Assert.True(first == null);
        Engine.Frames(30);
        Assert.Equal(4, player.Lives);
        Assert.False(second == null);
        Assert.Null(GameObject.FindWithTag("DeadMenu"));
        Engine.Frames(40);
        // Lava at x 10 takes all remaining lives at once.
        Assert.Equal(0, player.Lives);
        Assert.NotNull(GameObject.FindWithTag("DeadMenu"));
        Assert.False(player.gameObject.activeSelf);
    }

    static GameObject Enemy(float x)
    {
        GameObject enemy = Make("Enemy", x, 1, null, "Enemy", Scenes.Enemy);
        Scenes.Box(enemy, 0.5f, 0.5f, true);
        return enemy;
    }

    static void Saw(float x, int damage)
    {
        GameObject saw = Make("Saw", x, 1);
        Scenes.Box(saw, 1, 1, true);
        saw.AddComponent<Saw>().Damage = damage;
    }

    static GameObject Heart(float x)
    {
        GameObject heart = Make("Heart", x, 1);
        Scenes.Box(heart, 0.5f, 0.5f, true);
        heart.AddComponent<Heart>();
        return heart;
    }

    /// <summary>
    /// Only the Animator's layer 0 is checked.
    /// </summary>
    static bool IsIn(Player player, string state) => player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);
}
