// Stand-in for the Unity engine, not the engine itself: saved settings, art assets, render
// settings and the vector maths that the scripts call. Art is blank, known only by its name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    // Kept in a plain file in the working folder, so that they outlast a run. A missing key reads
    // as 0 or "".
    public static class PlayerPrefs
    {
        internal const string FilePath = "PlayerPrefs.txt";
        static Dictionary<string, object> values;

        static Dictionary<string, object> Values => values ??= Read();

        static Dictionary<string, object> Read()
        {
            var read = new Dictionary<string, object>();
            foreach (var line in File.Exists(FilePath) ? File.ReadAllLines(FilePath) : new string[0])
            {
                var parts = line.Split(" = ", 2);
                read[parts[0]] = parts[1].StartsWith("\"") ? parts[1].Trim('"') : (object)int.Parse(parts[1]);
            }
            return read;
        }

        static void Save(string key, object value)
        {
            Values[key] = value;
            // Every set rewrites the whole file, unlike Unity, which writes its preferences to
            // disk on PlayerPrefs.Save or when the game quits.
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + " = " + (p.Value is string ? "\"" + p.Value + "\"" : p.Value)));
        }

        public static int GetInt(string key) => Values.TryGetValue(key, out var value) && value is int number ? number : 0;
        public static string GetString(string key) => Values.TryGetValue(key, out var value) && value is string text ? text : "";
        public static void SetInt(string key, int value) => Save(key, value);
        public static void SetString(string key, string value) => Save(key, value);

        public static void DeleteAll()
        {
            Values.Clear();
            File.Delete(FilePath);
        }
    }

    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public void SetTexture(string name, Texture value) => textures[name] = value;
        public Texture GetTexture(string name) => textures.GetValueOrDefault(name);
    }

    public static class RenderSettings
    {
        public static Material skybox;
        public static float ambientIntensity = 1;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up => new Vector3(0, 1, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            var half = angle * Math.PI / 360;
            var v = axis * (float)(Math.Sin(half) / axis.magnitude);
            return new Quaternion(v.x, v.y, v.z, (float)Math.Cos(half));
        }

        // Faces along forward with world up kept up: a tilt about the side axis, then a turn about up.
        public static Quaternion LookRotation(Vector3 forward)
        {
            var turn = Math.Atan2(forward.x, forward.z) * 180 / Math.PI;
            // A zero forward vector gives NaN here, unlike Unity, which logs that the viewing
            // vector is zero and returns the identity.
            var tilt = -Math.Asin(forward.y / forward.magnitude) * 180 / Math.PI;
            return AngleAxis((float)turn, Vector3.up) * AngleAxis((float)tilt, new Vector3(1, 0, 0));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            var t = Vector3.Cross(u, v) * 2;
            return v + t * q.w + Vector3.Cross(u, t);
        }

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2}, {w:F2})";
    }
}
