// Stand-in for the Unity engine: value types and small static services that the game's scripts use.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Quaternion
    {
        /// <summary>
        /// Here identity is just the field-less default value, while Unity's identity is (0, 0, 0,
        /// 1) and its default Quaternion is all zeros.
        /// </summary>
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Transform transform => collider?.transform;
    }

    /// <summary>
    /// Unlike Unity, which tests each collider's real shape and skips colliders the ray starts
    /// inside, this treats every collider as an unrotated box sized by the object's localScale, and
    /// counts a ray starting inside a box as a hit at distance zero.
    /// </summary>
    public static class Physics
    {
        /// <summary>The collider nearest the ray's origin whose box (position ± localScale / 2) the ray passes through.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            float nearest = float.MaxValue;
            foreach (GameObject go in Engine.scene.ToArray()) {
                Collider collider = go.GetComponent<Collider>();
                if (collider == null) continue;
                Vector3 centre = go.transform.position, half = go.transform.localScale * 0.5f;
                float enter = 0, leave = float.MaxValue;
                float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z }, direction = { ray.direction.x, ray.direction.y, ray.direction.z };
                float[] low = { centre.x - half.x, centre.y - half.y, centre.z - half.z }, high = { centre.x + half.x, centre.y + half.y, centre.z + half.z };
                for (int axis = 0; axis < 3; axis++) {
                    if (direction[axis] == 0) {
                        if (origin[axis] < low[axis] || origin[axis] > high[axis]) leave = -1;
                        continue;
                    }
                    float t1 = (low[axis] - origin[axis]) / direction[axis], t2 = (high[axis] - origin[axis]) / direction[axis];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    leave = Math.Min(leave, Math.Max(t1, t2));
                }
                if (enter <= leave && enter < nearest) {
                    nearest = enter;
                    hit.collider = collider;
                }
            }
            return hit.collider != null;
        }
    }

    public static class Mathf
    {
        public static float Floor(float f) => (float)Math.Floor(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
    }

    public static class Random
    {
        internal static System.Random generator = new System.Random();
        /// <summary>An integer from min (included) to max (excluded).</summary>
        public static int Range(int min, int max) => generator.Next(min, max);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public enum TouchPhase { Began, Ended }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum SystemLanguage { English, French }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum TouchScreenKeyboardType { Default }
}
