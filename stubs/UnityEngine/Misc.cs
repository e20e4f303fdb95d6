// Stand-ins for the small remaining parts of Unity the game names (Unity is not available here):
// UnityEngine.Assertions (the game only imports the namespace, so Assert has no members) and
// UnityEngine.Tilemaps (tilemaps hold their flags; nothing is drawn). Written from Unity's documented
// behaviour for this project.
using System;

namespace UnityEngine.Assertions
{
    /// <summary>No member is called; the type is kept so that the namespace the game imports exists.</summary>
    public static class Assert {}
}

namespace UnityEngine.Tilemaps
{
    public sealed class Tilemap : Behaviour {}

    public sealed class TilemapRenderer : Renderer {}
}

namespace UnityEngine
{
    public class UnityException : Exception {}
}
