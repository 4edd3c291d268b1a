// Stand-in for the Unity engine, not Unity's code: the values, static services and attributes
// that the game's scripts call, each in its plainest working form.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => default;
        public static Vector3 one => new Vector3(1, 1, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static float Distance(Vector3 a, Vector3 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    /// <summary>A rotation held as Euler angles in degrees.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity => default;
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color red => new Color(1, 0, 0);
        public static Color blue => new Color(0, 0, 1);
        public static Color white => new Color(1, 1, 1);
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Mathf
    {
        /// <summary>
        /// Math.Clamp throws ArgumentException when min is greater than max; Unity's Mathf.Clamp
        /// does not throw.
        /// </summary>
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static int FloorToInt(float f) => (int)MathF.Floor(f);
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        /// <summary>
        /// The seed feeds System.Random, so a seed gives a different sequence from the one Unity
        /// gives for it.
        /// </summary>
        public static void InitState(int seed) => generator = new System.Random(seed);

        public static int Range(int minInclusive, int maxExclusive) => maxExclusive > minInclusive ? generator.Next(minInclusive, maxExclusive) : minInclusive;

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * generator.Next(int.MaxValue) / (float)(int.MaxValue - 1);
    }

    public static class Time
    {
        /// <summary>
        /// Every frame reports the same 0.02 seconds here, unlike Unity, where deltaTime varies
        /// with the frame.
        /// </summary>
        public static float deltaTime => Engine.Step;
        public static float time => (float)Engine.now;
    }

    /// <summary>Axes and buttons by name, held at the values the host sets.</summary>
    public static class Input
    {
        static readonly Dictionary<string, float> values = new Dictionary<string, float>();
        static readonly HashSet<string> down = new HashSet<string>(), forOneFrame = new HashSet<string>();

        /// <summary>
        /// An axis that was never set reads 0 in this stub, unlike Unity, which throws for an axis
        /// not defined in the input settings.
        /// </summary>
        public static float GetAxis(string axisName) => values.TryGetValue(axisName, out float value) ? value : 0;
        public static bool GetButton(string buttonName) => GetAxis(buttonName) != 0;
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);

        /// <summary>Host side: holds an axis or button at a value; 0 lets it go.</summary>
        public static void SetAxis(string name, float value)
        {
            if (value != 0 && !GetButton(name)) down.Add(name);
            values[name] = value;
        }

        /// <summary>Host side: a button pressed for the next frame only.</summary>
        public static void Press(string name)
        {
            SetAxis(name, 1);
            forOneFrame.Add(name);
        }

        internal static void EndFrame()
        {
            down.Clear();
            foreach (string name in forOneFrame) values[name] = 0;
            forOneFrame.Clear();
        }

        internal static void Clear()
        {
            values.Clear();
            down.Clear();
            forOneFrame.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static void Quit() => Engine.quitting = true;
    }

    public static class LayerMask
    {
        public static int NameToLayer(string layerName) => Engine.Layers.TryGetValue(layerName, out int layer) ? layer : -1;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type requiredComponent) => type = requiredComponent;
    }
}
