/*
 * Checks the components that follow the hero, the world switch or the camera: life bars,
 * black-and-white swappers, music players, the camera and background layers. Each test builds only
 * the objects a component looks up, sets Global values such as music, BW and CameraType first, and
 * steps single frames so the state right after one update can be asserted.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FollowerTests : World
{
    [Theory, InlineData(false), InlineData(true)]
    public void LivesBarsShowTheHerosLivesAndMaxLives(bool older)
    {
        // Both hero kinds get maxlives 6 by field name, and the bars are filled on the first
        // frame.
        if (older) OldHero(0, 1).With("maxlives", 6);
        else Scenes.MakeHero(0, 1).With("maxlives", 6);
        Ground(-5, 0, 10);

        Engine.Frame();
        Assert.Equal((6, 6), (Hearts("LivesBar"), Hearts("LivesBarEmpty")));

        // HPSet0 is called on the hero class itself, and the bars show 2 full hearts of 6 without
        // another frame.
        if (older) Player.HPSet0(2); else Zark.HPSet0(2);
        Assert.Equal((2, 6), (Hearts("LivesBar"), Hearts("LivesBarEmpty")));
    }

    [Fact]
    public void BlackAndWhiteWorldSwitchesItsFollowersOnceByTheXKey()
    {
        Scenes.MakeHero(0, 1);
        Ground(-5, 0, 10);
        Make("SLManager").AddComponent<SLManager>();
        GameObject tree = Make("Tree"), dark = Make("DarkTree"), noise = Make("Noise");
        dark.SetActive(false);
        Animator animator = tree.AddComponent<Animator>();
        SpriteRenderer renderer = tree.AddComponent<SpriteRenderer>();
        Sprite grey = new Sprite(), green = new Sprite();
        // One object carries all three changers: AnimationChanger plays the clip name from
        // SpriteChanger0 or SpriteChanger1 on each animator, TextureChanger sets the matching
        // sprite, and ObjectBWActivator swaps which list is active.
        Make("Changers").AddComponent<AnimationChanger>().With("AN", new[] { animator })
            .With("SpriteChanger0", new[] { new AnimationClip { name = "TreeBW" } }).With("SpriteChanger1", new[] { new AnimationClip { name = "Tree" } })
            .gameObject.AddComponent<TextureChanger>().With("SR", new[] { renderer })
            .With("SpriteChanger0", new[] { grey }).With("SpriteChanger1", new[] { green })
            .gameObject.AddComponent<ObjectBWActivator>().With("BWObjects", new[] { dark }).With("NotBWObjects", new[] { tree });
        Animator noiseAnimator = noise.AddComponent<Animator>();
        AudioSource sound = noise.AddComponent<AudioSource>();
        // NoiseStarter's volume_adjuster is set on the component that With returns.
        noise.AddComponent<NoiseStarter>().With("AudSou", sound).volume_adjuster = 2;
        Global.music = 0.5f;
        Engine.Frame();

        Press(KeyCode.X);
        Assert.True(Global.BW);
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("TreeBW"));
        Assert.Same(grey, renderer.sprite);
        Assert.True(dark.activeSelf);
        Assert.False(tree.activeSelf);
        Assert.True(noiseAnimator.GetCurrentAnimatorStateInfo(0).IsName("Noise2"));
        Assert.True(sound.isPlaying);
        Assert.Equal(0.25f, sound.volume);

        // A second X at once leaves the world black and white; only after 75 more frames does X
        // switch it back.
        Press(KeyCode.X);
        Assert.True(Global.BW);
        Assert.True(dark.activeSelf);

        Engine.Frames(75);
        Press(KeyCode.X);
        Assert.False(Global.BW);
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Tree"));
        Assert.Same(green, renderer.sprite);
        Assert.False(dark.activeSelf);
        Assert.True(tree.activeSelf);
    }

    [Fact]
    public void MusicPlaysAtTheMusicVolumeSwitchesWithTheWorldAndCrossfades()
    {
        Global.music = 0.5f;
        AudioClip day = new AudioClip(), night = new AudioClip();
        MusicPlay plain = Make("Music").AddComponent<MusicPlay>();
        plain.AudClp = day;
        plain.AudSou = plain.gameObject.AddComponent<AudioSource>();
        // The expected volumes fit Global.music times volume_adjuster: 0.5 × 0.5 = 0.25 here, and
        // 0.5 × 0 and 0.5 × 1 for the two switchable players.
        plain.volume_adjuster = 0.5f;
        MusicPlay_BW[] players = new[] { 0f, 1f }.Select(volume =>
        {
            MusicPlay_BW player = Make("Music" + volume).AddComponent<MusicPlay_BW>().With("AudClp_BW", night);
            player.AudClp = day;
            player.AudSou = player.gameObject.AddComponent<AudioSource>();
            player.volume_adjuster = volume;
            return player;
        }).ToArray();
        GameObject changer = Make("MusicChanger", 20, 0);
        Scenes.Box(changer, 2, 2, true);
        // The changer's 2 by 2 trigger at x = 20 holds both switchable players, whose volumes it
        // crossfades.
        MusicPlayerChanger fade = changer.AddComponent<MusicPlayerChanger>().With("MusicPlayer0", players[0].gameObject).With("MusicPlayer1", players[1].gameObject);
        // A Player-tagged kinematic body with a box is what enters the changer's trigger once
        // moved to x = 20.
        GameObject hero = Make("Player", 0, 0, null, "Player");
        hero.AddComponent<Rigidbody2D>().isKinematic = true;
        Scenes.Box(hero, 1, 2);

        Engine.Frame();
        Assert.True(plain.AudSou.isPlaying);
        Assert.Same(day, plain.AudSou.clip);
        Assert.Equal(0.25f, plain.AudSou.volume);
        Assert.Equal(new[] { 0f, 0.5f }, players.Select(player => player.AudSou.volume));

        // The BW player's clip follows Global.BW, swapping to AudClp_BW a frame after it turns on
        // and back a frame after it turns off.
        Global.BW = true;
        Engine.Frame();
        Assert.Same(night, players[0].AudSou.clip);
        Global.BW = false;
        Engine.Frame();
        Assert.Same(day, players[0].AudSou.clip);

        hero.transform.position = new Vector3(20, 0, 0);
        Engine.Frames(10);
        // Ten frames into the fade the first player's adjuster lies between its ends; 50 frames
        // later the two volumes have traded places and change is cleared.
        Assert.InRange(players[0].volume_adjuster, 0.1f, 0.9f);
        Engine.Frames(50);
        Assert.Equal(new[] { 0.5f, 0f }, players.Select(player => player.AudSou.volume));
        Assert.False(fade.change);
    }

    [Fact]
    public void CameraSnapsForASecondThenFollowsByItsType()
    {
        Global.CameraType = 1;
        GameObject hero = Make("Zark", 5, 1, null, "Player");
        GameObject camera = Make("Main Camera");
        camera.AddComponent<CameraFollowScript>();

        // On the first frame the camera jumps to the hero's x of 5 and holds y at 5.
        Engine.Frame();
        Assert.Equal((5f, 5f), (camera.transform.position.x, camera.transform.position.y));
        Engine.Frames(40);
        hero.transform.position = new Vector3(-12, 1, 0);
        Engine.Frame();
        // At 42 frames the camera follows the hero left but stops at x = -9 rather than -12.
        Assert.Equal((-9f, 5f), (camera.transform.position.x, camera.transform.position.y));

        Engine.Frames(10);

        // After 52 frames type 1 moves the camera only 0.3 in one frame, from -9 toward the hero
        // at 20.
        hero.transform.position = new Vector3(20, 1, 0);
        Engine.Frame();
        Assert.Equal(-8.7f, camera.transform.position.x, 4);
        Assert.Equal(5f, camera.transform.position.y, 4);

        Global.CameraType = 2;
        Engine.Frame();
        // Type 2 moves 0.02 of the gap each frame: x goes from -8.7 by 0.02 × 28.7 toward 20, and
        // y from 5 by 0.02 × 4 toward the hero's y of 1.
        Assert.Equal(-8.7f + 28.7f * 0.02f, camera.transform.position.x, 4);
        Assert.Equal(5f - 4 * 0.02f, camera.transform.position.y, 4);
    }

    [Fact]
    public void BackgroundsFollowTheCameraTargetAtTheirParallax()
    {
        Make("Zark", 30, 10, null, "Player");
        Make("Main Camera").AddComponent<CameraFollowScript>();
        BackgroundFollowScript follow = Make("Background").AddComponent<BackgroundFollowScript>().With("xFixRe", 3f);
        follow.xFixAdd = 2;
        follow.yFixAdd = 1;
        Transform almostFixed = Make("Sky").AddComponent<BackgroundYAlmostFixed>().transform;
        Transform[] layers = { Make("Layer1").AddComponent<Layer1>().transform, Make("Layer2").AddComponent<Layer2>().transform, Make("Layer3").AddComponent<Layer3>().transform };
        Transform wheel = Make("Wheel").AddComponent<BG1>().transform;
        GameObject platform = Make("FirstPlatform");
        platform.AddComponent<Animator>();
        platform.AddComponent<FirstPlatform>();

        Engine.Frames(2);
        // After 2 frames each piece trails the target at (30, 10) by its own offsets, from 12
        // units in x for the background down to 1.5 for Layer3.
        Assert.Equal((18f, 9f), (follow.transform.position.x, follow.transform.position.y));
        Assert.Equal((24f, 9f), (almostFixed.position.x, almostFixed.position.y));
        Assert.Equal(new[] { (27f, 11f), (28f, 8f), (28.5f, 12f) }, layers.Select(layer => (layer.position.x, layer.position.y)));
        // A rotation of θ about z gives a quaternion z of sin(θ/2), so sin(π/360) means the wheel
        // has turned one degree in 2 frames.
        Assert.Equal((float)System.Math.Sin(System.Math.PI / 360), wheel.rotation.z, 5);
        // FirstPlatform does not trail the target; it moves to a fixed point and plays
        // AncientPlatformSmall.
        Assert.Equal((-54.64f, 5.53f), (platform.transform.position.x, platform.transform.position.y));
        Assert.True(platform.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("AncientPlatformSmall"));
    }

    /// <summary>
    /// Counts the active children of the named bar, so a bar's count equals the lives or maximum it
    /// shows.
    /// </summary>
    static int Hearts(string bar)
    {
        Transform hearts = GameObject.Find(bar).transform;
        return Enumerable.Range(0, hearts.childCount).Count(i => hearts.GetChild(i).gameObject.activeSelf);
    }
}
