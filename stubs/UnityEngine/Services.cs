// Stand-in for Unity's services (UnityEngine, UnityEngine.SocialPlatforms): Debug, Application,
// PlayerPrefs in a file of the data folder, WWW through HttpClient, JsonUtility through Newtonsoft.Json,
// Resources and ScreenCapture on disk, and Social, which hands each call to the active platform.
// Settings: GAME_DATA_DIR (persistentDataPath, where PlayerPrefs.json lives) and GAME_RESOURCES_DIR.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine(message);
        }

        /// <summary>
        /// The context is ignored here; Unity uses it to highlight that object in the Editor.
        /// </summary>
        public static void LogWarning(object message, Object context = null)
        {
            Console.Out.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Out.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.Out.WriteLine("Exception: " + exception);
        }
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                return Environment.GetEnvironmentVariable("GAME_DATA_DIR")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DefaultCompany", productName);
            }
        }

        public static string identifier
        {
            get { return "com.DefaultCompany." + productName; }
        }

        public static string productName
        {
            // Fixed here; Unity returns the product name set in the Player Settings.
            get { return "Game"; }
        }

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// Only logs here; Unity opens the address in the system's browser or handler.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("[Application] OpenURL " + url);
        }
    }

    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static Store s_Store;
        static string s_Path;

        // Read again whenever the data folder changes, and written at every change, so values
        // last between runs.
        static Store Load()
        {
            string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
            if (path != s_Path)
            {
                s_Path = path;
                s_Store = File.Exists(path) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(path)) : new Store();
            }
            return s_Store;
        }

        public static void Save()
        {
            Load();
            Directory.CreateDirectory(Path.GetDirectoryName(s_Path));
            File.WriteAllText(s_Path, JsonConvert.SerializeObject(s_Store, Formatting.Indented));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Load().ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Load().ints[key] = value;
            // Written to disk at every set here; Unity keeps changes in memory until Save is
            // called or the application quits.
            Save();
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Load().floats.TryGetValue(key, out float value) ? value : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Load().floats[key] = value;
            Save();
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Load().strings.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Load().strings[key] = value;
            Save();
        }
    }

    /// <summary>
    /// A real request, made at once: http(s) through HttpClient (which follows the standard proxy
    /// variables; an address with no scheme is http), file:// from disk.
    /// </summary>
    public class WWW
    {
        public string url { get; private set; }
        public string error { get; private set; }
        public byte[] bytes { get; private set; } = new byte[0];

        /// <summary>
        /// Blocks until the request is done here; Unity's WWW runs in the background and is read
        /// once isDone is true.
        /// </summary>
        public WWW(string url)
        {
            this.url = url;
            try
            {
                if (url.StartsWith("file://"))
                {
                    bytes = File.ReadAllBytes(new Uri(url).LocalPath);
                    return;
                }
                using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                using (HttpResponseMessage response = client.GetAsync(url.Contains("://") ? url : "http://" + url).GetAwaiter().GetResult())
                {
                    bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode)
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }

        public string text
        {
            get { return System.Text.Encoding.UTF8.GetString(bytes); }
        }

        /// <summary>
        /// A PNG's size is read from its header.
        /// </summary>
        public Texture2D texture
        {
            get
            {
                if (bytes.Length < 24)
                    return new Texture2D(8, 8) { name = url };
                return new Texture2D(BigEndian(16), BigEndian(20)) { name = url };
            }
        }

        int BigEndian(int offset)
        {
            return bytes[offset] << 24 | bytes[offset + 1] << 16 | bytes[offset + 2] << 8 | bytes[offset + 3];
        }
    }

    public static class JsonUtility
    {
        // As Unity serializes: public and [SerializeField] fields, base classes' too, and no
        // properties.
        class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> members = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                            members.Add(f);
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = property.Writable = true;
                return property;
            }
        }

        static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings { ContractResolver = new FieldResolver() };

        /// <summary>
        /// Newtonsoft also accepts top-level arrays and other JSON that is not an object, which
        /// Unity's JsonUtility rejects.
        /// </summary>
        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, s_Settings);
        }

        public static string ToJson(object obj, bool prettyPrint = false)
        {
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, s_Settings);
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Reads a text asset from the folder that GAME_RESOURCES_DIR names (Resources by
        /// default); the path has no extension, as in Unity.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string folder = Environment.GetEnvironmentVariable("GAME_RESOURCES_DIR") ?? "Resources";
            string full = Path.Combine(folder, path);
            string dir = Path.GetDirectoryName(full);
            // Any type but TextAsset gives null here; Unity loads every asset type.
            if (typeof(T) != typeof(TextAsset) || !Directory.Exists(dir))
                return null;
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
                return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) } as T;
            return null;
        }
    }

    public static class ScreenCapture
    {
        // A 1x1 transparent PNG: there is no screen to read.
        const string BlankPng = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR4nGNgYGBgAAAABQABpfZFQAAAAABJRU5ErkJggg==";

        /// <summary>
        /// As in Unity, the file is written at the end of the frame, not at the call.
        /// </summary>
        public static void CaptureScreenshot(string filename)
        {
            string path = Path.Combine(Application.persistentDataPath, filename);
            Engine.EndOfFrame.Add(() =>
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllBytes(path, Convert.FromBase64String(BlankPng));
            });
        }
    }

    public static class Social
    {
        /// <summary>
        /// Null until set here, so every call below throws until a platform is assigned; Unity
        /// starts with a default platform.
        /// </summary>
        public static ISocialPlatform Active { get; set; }

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            Active.LoadUsers(userIDs, callback);
        }

        public static void ShowLeaderboardUI()
        {
            Active.ShowLeaderboardUI();
        }

        public static ILeaderboard CreateLeaderboard()
        {
            return Active.CreateLeaderboard();
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback);
        void ShowLeaderboardUI();
        ILeaderboard CreateLeaderboard();
    }

    public interface IUserProfile
    {
        string id { get; }
        string userName { get; }
        Texture2D image { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool, string> callback);
    }

    public interface IScore
    {
        string userID { get; }
        long value { get; }
        int rank { get; }
        string formattedValue { get; }
    }

    public interface ILeaderboard
    {
        string id { get; set; }
        Range range { get; set; }
        IScore localUserScore { get; }
        IScore[] scores { get; }
        void LoadScores(Action<bool> callback);
    }

    public struct Range
    {
        public int from;
        public int count;

        public Range(int fromValue, int valueCount)
        {
            from = fromValue;
            count = valueCount;
        }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    /// <summary>
    /// Empty here; Unity's GameCenterPlatform implements ISocialPlatform.
    /// </summary>
    public class GameCenterPlatform
    {
    }
}
