// Stand-in for the game engine's API: namespaces the scripts import but do not use, one empty type each.
namespace UnityEngine.SceneManagement { public static class SceneManager { } }
namespace UnityEngine.Tilemaps { public class Tilemap : Component { } }
namespace UnityEngine.U2D { public class SpriteAtlas : Object { } }
namespace UnityEngine.Serialization { public sealed class FormerlySerializedAsAttribute : System.Attribute { } }
