// Stand-in for Unity's Application: data paths inside EngineLoop.DataFolder, Quit (ends the loop),
// LoadLevel/LoadLevelAsync (there are no scene files: the next frame destroys every root object not
// kept with DontDestroyOnLoad, instantiates the level's blank placeholders from Resources
// "Scenes/<level>" when there are any, then the level counts as loaded) and OpenURL (only recorded).
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16
    }

    public static class Application
    {
        internal static string s_LoadedLevelName = string.Empty;
        internal static int s_LoadedLevel;
        internal static readonly List<string> s_OpenedUrls = new List<string>();

        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return false; } }

        static string Folder(string sub)
        {
            string path = sub == null ? EngineLoop.DataFolder : Path.Combine(EngineLoop.DataFolder, sub);
            Directory.CreateDirectory(path);
            return path;
        }
        public static string persistentDataPath { get { return Folder(null); } }
        public static string dataPath { get { return Folder("Data"); } }
        public static string streamingAssetsPath { get { return Folder("StreamingAssets"); } }
        public static string temporaryCachePath { get { return Folder("Cache"); } }

        public static void Quit() { EngineLoop.Quit(); }

        public static string loadedLevelName { get { return s_LoadedLevelName; } }
        public static int loadedLevel { get { return s_LoadedLevel; } }
        public static void LoadLevel(string name) { EngineLoop.LoadLevel(name); }
        public static AsyncOperation LoadLevelAsync(string levelName) { return EngineLoop.LoadLevel(levelName); }

        public static void OpenURL(string url)
        {
            s_OpenedUrls.Add(url);
            Debug.Log("Application.OpenURL: " + url);
        }
    }
}
