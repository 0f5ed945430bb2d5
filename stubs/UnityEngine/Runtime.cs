// Stand-in for the Unity engine (not Unity's code): time, screen, input, saved preferences,
// the application, the console, scene loading, the UI event system and the attributes scripts carry.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed values that scripts can assign; Unity reports the real screen size and
        /// keeps width and height read-only.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
    }

    public enum KeyCode { A, D, F, R, S, W, Escape, Mouse0, Mouse1 }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => EngineHost.held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => EngineHost.down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => EngineHost.up.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
    }

    /// <summary>Saved preferences, kept in memory; an unset key reads 0 or "".</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key) => values.TryGetValue(key, out object v) && v is int i ? i : 0;
        public static string GetString(string key) => values.TryGetValue(key, out object v) && v is string s ? s : "";
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int loadedLevel { get; internal set; }
        /// <summary>Loads the scene at the end of the frame.</summary>
        public static void LoadLevel(int index) => EngineHost.pendingScene = index;
        public static void Quit() => EngineHost.QuitRequested = true;
        public static void OpenURL(string url) => EngineHost.OpenedUrls.Add(url);
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            EngineHost.Log.Add(message?.ToString());
            Console.WriteLine(message);
        }

        /// <summary>
        /// Logged exactly as a plain message, with nothing marking it as an error, unlike Unity.
        /// </summary>
        public static void LogError(object message) => Log(message);
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    /// <summary>
    /// These attributes are ignored, so unlike Unity, AddComponent adds no required components
    /// here.
    /// </summary>
    public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    public sealed class ExecuteInEditMode : Attribute { }
    public sealed class SerializeField : Attribute { }
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public sealed class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Application.LoadLevel(sceneBuildIndex);
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();
        /// <summary>The button being clicked; the host sets it for a click.</summary>
        public GameObject currentSelectedGameObject;
    }
}
