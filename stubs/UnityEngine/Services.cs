// Stand-in for the Unity engine: input, application, screen, saved preferences, web requests, the
// device keyboard and the Android plugin bridge, each doing its plain work on this machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;

namespace UnityEngine
{
    /// <summary>Touches and mouse buttons are given by the host for one frame.</summary>
    public static class Input
    {
        internal static Touch[] touches = new Touch[0];
        internal static string keyUp;
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static Vector3 mousePosition => touches.Length > 0 ? (Vector3)touches[0].position : new Vector3();
        public static bool GetMouseButtonDown(int button) => button == 0 && touches.Any(t => t.phase == TouchPhase.Began);
        public static bool GetMouseButtonUp(int button) => button == 0 && touches.Any(t => t.phase == TouchPhase.Ended);
        public static bool GetKeyUp(string name) => keyUp == name;
    }

    public static class Application
    {
        public static bool runInBackground;
        /// <summary>French when the system language (LANG) is French, else English.</summary>
        public static SystemLanguage systemLanguage =>
            (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("fr") ? SystemLanguage.French : SystemLanguage.English;
        public static void Quit() => Engine.quit = true;
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
        public static int sleepTimeout;
    }

    /// <summary>Kept in the host's file: what Save wrote is there at the next start.</summary>
    public static class PlayerPrefs
    {
        internal static string file;
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values {
            get {
                if (values == null) {
                    values = new Dictionary<string, string>();
                    if (File.Exists(file))
                        foreach (string line in File.ReadAllLines(file)) {
                            int tab = line.IndexOf('\t');
                            if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                        }
                }
                return values;
            }
        }

        internal static void Forget() => values = null;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static string GetString(string key) => Values.TryGetValue(key, out string value) ? value : "";
        public static void SetString(string key, string value) => Values[key] = value;
        public static int GetInt(string key) => int.TryParse(GetString(key), out int value) ? value : 0;
        public static void SetInt(string key, int value) => Values[key] = value.ToString();
        public static void Save() => File.WriteAllLines(file, Values.Select(pair => pair.Key + "\t" + pair.Value));
    }

    /// <summary>An HTTP GET of the URL, through the machine's http_proxy setting when there is one.</summary>
    public class WWW
    {
        public string text = "";
        public string error;
        public bool isDone;

        public WWW(string url)
        {
            string proxy = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY");
            HttpClientHandler handler = new HttpClientHandler { UseProxy = proxy != null, Proxy = proxy == null ? null : new WebProxy(proxy) };
            try {
                using HttpClient client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) };
                HttpResponseMessage response = client.GetAsync(url).Result;
                text = response.Content.ReadAsStringAsync().Result;
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            } catch (Exception e) {
                error = e.GetBaseException().Message;
            }
            isDone = true;
        }
    }

    /// <summary>The device keyboard: the host types into the one open.</summary>
    public class TouchScreenKeyboard
    {
        internal static TouchScreenKeyboard open;
        public static bool hideInput;
        public string text;

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure)
        {
            return open = new TouchScreenKeyboard { text = text ?? "" };
        }
    }

    /// <summary>Stand-in for the Android plugin bridge: a call prints the class and the method.</summary>
    public class AndroidJavaObject
    {
        readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        public void Call(string methodName, params object[] args) => Console.WriteLine(className + "." + methodName);
    }
}
