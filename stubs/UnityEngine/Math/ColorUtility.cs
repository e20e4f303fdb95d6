// Stand-in for UnityEngine.ColorUtility (Unity is not available here); written from Unity's documented behaviour.
namespace UnityEngine
{
    public static class ColorUtility
    {
        // "RRGGBBAA" in upper-case hex, without a leading '#'.
        public static string ToHtmlStringRGBA(Color color)
        {
            Color32 c = color;
            return c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2") + c.a.ToString("X2");
        }
    }
}
