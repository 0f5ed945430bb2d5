// Stand-in for the Unity engine (not Unity's code): the host side that plays the engine's part.
// It keeps the scene, runs one frame at a time in the engine's message order, loads scenes by
// build index through registered builders, and lets a host press input, point the mouse, click
// a GUILayout button and hide renderers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static List<(Object obj, float at)> destroys = new List<(Object, float)>();
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static GameObject pointed, pointedBefore;
        internal static int? pendingScene;
        internal static string clickedButton;

        internal static int frameCount;
        /// <summary>Everything Debug.Log and print wrote, oldest first.</summary>
        public static List<string> Log { get; } = new List<string>();
        /// <summary>Exceptions thrown by scripts' messages; the frame went on after each.</summary>
        public static List<Exception> Errors { get; } = new List<Exception>();
        /// <summary>Textures that OnGUI drew in the last frame.</summary>
        public static List<(Rect rect, Texture texture)> Drawn { get; } = new List<(Rect, Texture)>();
        public static bool QuitRequested { get; internal set; }
        public static List<string> OpenedUrls { get; } = new List<string>();
        public static IEnumerable<GameObject> Objects => scene;

        /// <summary>Unloads the scene, then clears the engine's and ad networks' statics and PlayerPrefs (for tests).</summary>
        public static void Reset()
        {
            foreach (GameObject g in scene.Where(g => g.transform.parent == null).ToList()) Remove(g);
            scene.Clear(); routines.Clear(); invokes.Clear(); destroys.Clear(); builders.Clear(); touching.Clear();
            held.Clear(); down.Clear(); up.Clear(); Log.Clear(); Errors.Clear(); Drawn.Clear(); OpenedUrls.Clear();
            PlayerPrefs.values.Clear();
            pointed = pointedBefore = null; pendingScene = null; clickedButton = null; QuitRequested = false;
            Time.timeScale = 1; Time.time = 0; Application.loadedLevel = 0;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            RenderSettings.skybox = null; EventSystems.EventSystem.current.currentSelectedGameObject = null;
            Advertisements.Advertisement.ready.Clear(); AppLovin.preloaded = StartApp.StartAppWrapper.loaded = false;
            Heyzap.HZInterstitialAd.available = Heyzap.HZVideoAd.available = Heyzap.HZIncentivizedAd.available = false;
        }

        public static void RegisterScene(int buildIndex, Action builder) => builders[buildIndex] = builder;

        /// <summary>Loads a scene now, as the engine does at start-up.</summary>
        public static void LoadScene(int buildIndex)
        {
            foreach (GameObject g in scene.Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) Remove(g);
            Application.loadedLevel = buildIndex;
            builders[buildIndex]();
        }

        /// <summary>Takes an object and its children out of the scene, to be copied by Instantiate.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            foreach (Transform t in go.transform.Hierarchy()) { scene.Remove(t.gameObject); t.gameObject.prefab = true; }
            return go;
        }

        public static void Press(KeyCode key) { held.Add(key); down.Add(key); }
        public static void Release(KeyCode key) { held.Remove(key); up.Add(key); }
        public static void PointAt(GameObject go) => pointed = go;
        public static void ClickButton(string label) => clickedButton = label;

        /// <summary>Sets what the cameras see of a renderer; a change sends OnBecameVisible/Invisible.</summary>
        public static void SetVisible(Renderer renderer, bool visible)
        {
            if (renderer.visible == visible) return;
            renderer.visible = visible;
            renderer.gameObject.SendMessage(visible ? "OnBecameVisible" : "OnBecameInvisible");
        }

        /// <summary>One frame of the given length, in the engine's order of messages.</summary>
        public static void Step(float seconds = 1 / 60f)
        {
            frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            // Awake and OnEnable for components added since the last frame run here, at the start
            // of the next Step. Unity calls them inside AddComponent or Instantiate when the
            // object is active.
            foreach (GameObject g in Live()) Wake(g, false);
            foreach (Behaviour b in Behaviours().Where(b => b.awoken && !b.started && b.enabled).ToList())
            {
                b.started = true;
                if (Call(b, "Start") is System.Collections.IEnumerator routine) ((MonoBehaviour)b).StartCoroutine(routine);
            }
            Physics.Simulate(touching);
            if (pointedBefore != pointed) { pointedBefore?.SendMessage("OnMouseExit"); pointed?.SendMessage("OnMouseEnter"); pointedBefore = pointed; }
            if (pointed) pointed.SendMessage("OnMouseOver");
            Broadcast("Update");
            foreach (Coroutine c in routines.ToList())
                if (c.ranIn < frameCount && Time.time >= c.resumeAt && routines.Contains(c)) c.Advance();
            foreach (var i in invokes.Where(i => i.at <= Time.time).ToList()) { invokes.Remove(i); if (i.owner) Call(i.owner, i.method); }
            Broadcast("LateUpdate");
            Drawn.Clear();
            // OnGUI is sent once per frame here; Unity sends it at least twice a frame, once for
            // the layout event and once for repaint.
            Broadcast("OnGUI");
            clickedButton = null;
            for (var due = Due(); due.Count > 0; due = Due())
                foreach (var d in due) { destroys.Remove(d); if (d.obj is GameObject g) Remove(g); else if (d.obj is Component c) { c.gameObject.components.Remove(c); c.destroyed = true; } }
            if (pendingScene is int index) { pendingScene = null; LoadScene(index); }
            down.Clear(); up.Clear();
        }

        static List<(Object obj, float at)> Due() => destroys.Where(d => d.at <= Time.time).ToList();

        static List<GameObject> Live() => scene.Where(g => g.activeInHierarchy).ToList();

        static List<Behaviour> Behaviours() => Live().SelectMany(g => g.components.OfType<Behaviour>()).ToList();

        static void Broadcast(string message)
        {
            foreach (Behaviour b in Behaviours()) if (b.enabled && b.awoken && b.started && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, message);
        }

        /// <summary>Awake and OnEnable for a just-activated object; a host wakes new ones on its next step.</summary>
        internal static void Wake(GameObject g, bool now)
        {
            foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
            {
                if (!b.awoken && (!now || b.born < frameCount))
                {
                    b.awoken = true;
                    Call(b, "Awake");
                    if (b.enabled) Call(b, "OnEnable");
                }
                else if (now && b.awoken && b.enabled) Call(b, "OnEnable");
            }
        }

        static void Remove(GameObject root)
        {
            foreach (Transform t in root.transform.Hierarchy().Reverse())
            {
                GameObject g = t.gameObject;
                if (g.destroyed) continue;
                Renderer r = g.GetComponent<Renderer>();
                if (r != null && r.visible && !g.prefab) g.SendMessage("OnBecameInvisible");
                // Destroyed objects and components are only marked and dropped, with no OnDisable
                // or OnDestroy sent. Unity sends both to the enabled scripts of an active object
                // it destroys.
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
                scene.Remove(g);
                routines.RemoveAll(c => ReferenceEquals(c.owner.gameObject, g));
            }
            if (root.transform.parent != null) root.transform.parent.children.Remove(root.transform);
        }

        /// <summary>A copy of an object with its children and components, references inside it remapped.</summary>
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var map = new Dictionary<object, object>();
            GameObject copy = CloneTree(original, parent, map, original.name + "(Clone)");
            foreach (Component c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out object mapped)) f.SetValue(c, mapped);
            return copy;
        }

        static GameObject CloneTree(GameObject original, Transform parent, Dictionary<object, object> map, string name)
        {
            var copy = new GameObject(name) { tag = original.tag };
            if (!original.activeSelf) copy.SetActive(false);
            copy.transform.parent = parent;
            map[original] = copy;
            foreach (Component c in original.components) map[c] = c.CloneTo(copy);
            foreach (Transform child in original.transform.children) CloneTree(child.gameObject, copy.transform, map, child.gameObject.name);
            return copy;
        }

        /// <summary>Calls a message on a script if its class has that method; an exception is printed and kept.</summary>
        internal static object Call(Behaviour target, string method, object arg = null)
        {
            if (!(target is MonoBehaviour)) return null;
            MethodInfo m = FindMethod(target.GetType(), method);
            if (m == null) return null;
            try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Report(e.InnerException); return null; }
        }

        internal static void Report(Exception e)
        {
            Errors.Add(e);
            Console.Error.WriteLine(e);
        }

        static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return methods[(type, name)] = found;
        }
    }
}
