// Stand-in for the game engine's API: the UI widgets the scripts use, without drawing.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Slider : Component
    {
        public float value;
    }
}
