// Stand-in for the game engine's API: sound, sprites and the camera. Nothing is drawn or heard;
// AudioSource.Play only records that the clip plays.
namespace UnityEngine
{
    public class AudioClip : Object { }
    public class Sprite : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Camera : Component
    {
        public float orthographicSize = 5f;
    }
}
