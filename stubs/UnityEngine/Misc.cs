// Stand-ins for the small remaining parts of Unity the game names (Unity is not available here):
// UnityEngine.Assertions and UnityEngine.Tilemaps (tilemaps hold their flags; nothing is drawn).
// Written from Unity's documented behaviour for this project.
using System;

namespace UnityEngine.Assertions
{
    public class AssertionException : Exception
    {
        public AssertionException(string message, string userMessage) : base(message + " " + userMessage) {}
    }

    public static class Assert
    {
        public static void IsTrue(bool condition, string message = null) { if (!condition) throw new AssertionException("Value was False", message); }
        public static void IsFalse(bool condition, string message = null) { if (condition) throw new AssertionException("Value was True", message); }
        public static void IsNotNull(object value, string message = null)
        {
            if (value == null || (value is Object o && o == null)) throw new AssertionException("Value was Null", message);
        }
        public static void IsNull(object value, string message = null)
        {
            if (!(value == null || (value is Object o && o == null))) throw new AssertionException("Value was not Null", message);
        }
        public static void AreEqual<T>(T expected, T actual, string message = null)
        {
            if (!Equals(expected, actual)) throw new AssertionException("Values are not equal. Expected: " + expected + " == " + actual, message);
        }
        public static void AreNotEqual<T>(T expected, T actual, string message = null)
        {
            if (Equals(expected, actual)) throw new AssertionException("Values are equal. Expected: " + expected + " != " + actual, message);
        }
    }
}

namespace UnityEngine.Tilemaps
{
    public sealed class Tilemap : Behaviour {}

    public sealed class TilemapRenderer : Renderer {}
}

namespace UnityEngine
{
    public class UnityException : Exception
    {
        public UnityException() {}
        public UnityException(string message) : base(message) {}
    }
}
