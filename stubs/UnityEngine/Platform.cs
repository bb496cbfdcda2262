// Stand-in for the Unity engine's platform services: Input (with stand-in-only setters the example
// uses; down/up flags last one frame), Screen, Camera, PlayerPrefs (a JSON file under
// persistentDataPath), Application, SystemInfo, Debug, scene loading, and the enums the scripts use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.Json;

namespace UnityEngine
{
    public enum KeyCode { None, Escape }
    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
    public enum SystemLanguage
    {
        Arabic, ChineseSimplified, ChineseTraditional, Czech, English, French, German, Indonesian, Italian, Japanese,
        Korean, Polish, Portuguese, Russian, Spanish, Thai, Turkish, Vietnamese, Unknown
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
    }

    public static class Input
    {
        private static bool held, down, up;
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }
        public static Vector3 acceleration { get; set; }
        public static DeviceOrientation deviceOrientation { get; set; } = DeviceOrientation.Portrait;
        /// <summary>
        /// Only the left button (0) is modelled here, while Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        /// <summary>The pointer doubles as the first touch (finger 0) while it is held.</summary>
        public static int touchCount => held ? 1 : 0;
        public static Touch GetTouch(int index) =>
            index >= 0 && index < touchCount ? new Touch { position = mousePosition } : throw new ArgumentOutOfRangeException(nameof(index));

        /// <summary>Stand-in only: press or release the pointer for the next frame.</summary>
        public static void SetMouseButton(bool pressed)
        {
            if (pressed == held) return;
            held = pressed;
            if (pressed) down = true; else up = true;
        }

        /// <summary>Stand-in only: a key pressed for the next frame.</summary>
        public static void PressKey(KeyCode key) => keysDown.Add(key);

        internal static void EndFrame()
        {
            down = up = false;
            keysDown.Clear();
        }

        internal static void Reset()
        {
            held = false;
            EndFrame();
            mousePosition = Vector3.zero;
            acceleration = Vector3.zero;
            deviceOrientation = DeviceOrientation.Portrait;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed here, while Unity gives the current resolution.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public class Camera : Behaviour
    {
        /// <summary>The most recently created camera still in the scene.</summary>
        public static Camera main => Engine.Live().Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).LastOrDefault(c => c != null);
        /// <summary>Screen pixels are world units here.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) => p;
        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
    }

    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store store;
        private static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        private static Store Data
        {
            get
            {
                if (store == null)
                    store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                return store;
            }
        }

        private static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(store));
        }

        public static bool HasKey(string key) => Data.ints.ContainsKey(key) || Data.strings.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Data.ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.strings.TryGetValue(key, out var v) ? v : defaultValue;
        /// <summary>
        /// Each set rewrites the whole file at once, while Unity keeps changes in memory until
        /// PlayerPrefs.Save or quit.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Data.strings.Remove(key);
            Data.ints[key] = value;
            Save();
        }
        public static void SetString(string key, string value)
        {
            Data.ints.Remove(key);
            Data.strings[key] = value;
            Save();
        }
        public static void DeleteAll()
        {
            store = new Store();
            Save();
        }
        /// <summary>Stand-in only: forget what is in memory, so the file is read again (as on a restart).</summary>
        public static void Reload() => store = null;
    }

    public static class Application
    {
        public static readonly List<string> openedUrls = new List<string>();
        /// <summary>
        /// The version is fixed here, while Unity returns the project's version setting.
        /// </summary>
        public static string version => "1.0";
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        /// <summary>UNITY_PERSISTENT_DATA_PATH points it elsewhere (tests).</summary>
        public static string persistentDataPath =>
            Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "puzzle-game");

        public static SystemLanguage systemLanguage
        {
            get
            {
                var code = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
                if (code == "zh")
                {
                    var culture = CultureInfo.CurrentCulture.Name;
                    return culture.Contains("Hant") || culture.EndsWith("TW") || culture.EndsWith("HK")
                        ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                }
                var names = new Dictionary<string, SystemLanguage>
                {
                    { "ar", SystemLanguage.Arabic }, { "cs", SystemLanguage.Czech }, { "de", SystemLanguage.German },
                    { "es", SystemLanguage.Spanish }, { "fr", SystemLanguage.French }, { "id", SystemLanguage.Indonesian },
                    { "it", SystemLanguage.Italian }, { "ja", SystemLanguage.Japanese }, { "ko", SystemLanguage.Korean },
                    { "pl", SystemLanguage.Polish }, { "pt", SystemLanguage.Portuguese }, { "ru", SystemLanguage.Russian },
                    { "th", SystemLanguage.Thai }, { "tr", SystemLanguage.Turkish }, { "vi", SystemLanguage.Vietnamese },
                };
                // Any other language gives English here, while Unity reports the system language
                // itself, or Unknown.
                return names.TryGetValue(code, out var l) ? l : SystemLanguage.English;
            }
        }

        /// <summary>
        /// Nothing is opened here: the URL is only recorded and printed, while Unity hands it to
        /// the system.
        /// </summary>
        public static void OpenURL(string url)
        {
            openedUrls.Add(url);
            Console.WriteLine("[url] " + url);
        }
    }

    public static class SystemInfo
    {
        public static string deviceModel => Environment.MachineName + " " + RuntimeInformation.OSArchitecture;
        public static string operatingSystem => RuntimeInformation.OSDescription;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}

namespace UnityEngine.SceneManagement
{
    public class AsyncOperation { }

    /// <summary>Scenes are not part of these sources: a load is printed and recorded.</summary>
    public static class SceneManager
    {
        public static readonly System.Collections.Generic.List<string> loaded = new System.Collections.Generic.List<string>();
        public static AsyncOperation LoadSceneAsync(string name)
        {
            loaded.Add(name);
            System.Console.WriteLine("[scene] " + name);
            return new AsyncOperation();
        }
    }
}

// Namespaces the scripts import without using a member: one type each so the using lines compile.
namespace UnityEngine.Networking { public class UnityWebRequest { } }
namespace UnityEngine.Analytics { public class AnalyticsEvent { } }
namespace UnityEngine.Rendering { public class SortingGroup { } }
