// Stand-in for the Unity engine: values, input, time, stored preferences and the window, with only
// the members that the scripts in src/ and the start in example/ use. There is no window, browser or
// keyboard here: what the scripts ask of them is recorded for the start to show or to set.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
    }

    public enum KeyCode
    {
        Tab, Space, Escape, LeftArrow, RightArrow, RightControl
    }

    /// <summary>
    /// Keys go down or up for one frame: the start puts them here and the frame clears them.
    /// </summary>
    public static class Input
    {
        public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return keysUp.Contains(key);
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float unscaledDeltaTime;

        public static float deltaTime => unscaledDeltaTime * timeScale;
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Mathf
    {
        public static float Round(float f)
        {
            return (float)Math.Round(f);
        }

        public static float Log10(float f)
        {
            return (float)Math.Log10(f);
        }
    }

    /// <summary>
    /// Values are kept in PlayerPrefs.txt in the working folder, written at every change, so that
    /// the next start sees them. A key never set gives 0, 0 or "".
    /// </summary>
    public static class PlayerPrefs
    {
        const string path = "PlayerPrefs.txt";
        static Dictionary<string, string> values = File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key)
        {
            return int.Parse(values.GetValueOrDefault(key, "0"), CultureInfo.InvariantCulture);
        }

        public static float GetFloat(string key)
        {
            return float.Parse(values.GetValueOrDefault(key, "0"), CultureInfo.InvariantCulture);
        }

        public static string GetString(string key)
        {
            return values.GetValueOrDefault(key, "");
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetFloat(string key, float value)
        {
            SetString(key, value.ToString("R", CultureInfo.InvariantCulture));
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
            File.WriteAllLines(path, values.Select(p => p.Key + "\t" + p.Value));
        }

        public static void DeleteAll()
        {
            values.Clear();
            File.Delete(path);
        }
    }

    /// <summary>
    /// No browser opens and the program does not end here: the addresses and the quit are recorded.
    /// </summary>
    public static class Application
    {
        public static List<string> openedURLs = new List<string>();
        public static bool quitting;

        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
        }

        public static void Quit()
        {
            quitting = true;
        }
    }

    public static class Screen
    {
        public static bool fullScreen;
    }

    public static class Debug
    {
        /// <summary>
        /// Writes the exception as Unity's console shows it; the program goes on.
        /// </summary>
        public static void LogException(Exception exception)
        {
            Console.WriteLine(exception.GetType().Name + ": " + exception.Message);
        }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class HideInInspector : Attribute
    {
    }
}
