// Stand-in for Unity: the phone the app runs on (screen, sensors, vibration, log, settings),
// written from the scripts' calls. The host sets Input.acceleration; there is no gyroscope.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>A line from another thread (the app's UDP receiver) waits for the frame to end.</summary>
        public static void Log(object message)
        {
            lock (Engine.frame) Console.WriteLine(message);
        }
    }

    public static class Handheld
    {
        public static void Vibrate() => Debug.Log("(vibrate)");
    }

    public enum RuntimePlatform { Android }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static int targetFrameRate;
        /// <summary>Ends the player loop at the end of this frame.</summary>
        public static void Quit() { Debug.Log("(quit)"); Engine.Running = false; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
        public static float dpi => 320f;
        public static int sleepTimeout;
    }

    public static class SystemInfo
    {
        public static bool supportsGyroscope => false;
    }

    public sealed class Gyroscope
    {
        public bool enabled;
        public float updateInterval;
        public Vector3 rotationRate => Vector3.zero;
    }

    public static class Input
    {
        /// <summary>Gravity as the phone feels it, in g; the host sets it (the example's tilt).</summary>
        public static Vector3 acceleration = new Vector3(0, -1, 0);
        public static readonly Gyroscope gyro = new Gyroscope();
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
    }

    /// <summary>Kept as key=value lines in PlayerPrefs.txt in the working folder, written on every change.</summary>
    public static class PlayerPrefs
    {
        const string File = "PlayerPrefs.txt";
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values => values ?? (values = System.IO.File.Exists(File)
            ? System.IO.File.ReadAllLines(File).Select(l => l.Split(new[] { '=' }, 2)).Where(p => p.Length == 2).ToDictionary(p => p[0].Trim(), p => p[1].Trim())
            : new Dictionary<string, string>());

        static void Set(string key, string value)
        {
            Values[key] = value;
            System.IO.File.WriteAllLines(File, Values.Select(p => p.Key + "=" + p.Value));
        }

        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, value);

        public static int GetInt(string key, int defaultValue) =>
            Values.TryGetValue(key, out var s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue) =>
            Values.TryGetValue(key, out var s) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var s) ? s : defaultValue;

        public static void DeleteAll()
        {
            values = new Dictionary<string, string>();
            System.IO.File.Delete(File);
        }
    }
}
