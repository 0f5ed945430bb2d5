// Stand-in for the Unity engine (not Unity's code): objects, game objects and components,
// written from what the game's scripts call. The frame loop lives in EngineHost.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj) EngineHost.destroys.Add((obj, Time.time + t));
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go) go.transform.root.gameObject.keepOnLoad = true;
        }

        /// <summary>
        /// Only a GameObject can be cloned here, because passing a component fails the cast. Unity
        /// instead clones the component's object and returns the matching component.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject copy = EngineHost.Clone((GameObject)(Object)original, null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return (T)(Object)copy;
        }

        /// <summary>The components of that type on active objects, as an array of that type.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            // Only components are searched, so typeof(GameObject) finds nothing here, whereas
            // Unity returns the active GameObjects.
            var found = EngineHost.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
            Array array = Array.CreateInstance(type, found.Length);
            Array.Copy(found, array, found.Length);
            return (Object[])array;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad, prefab;
        bool active = true;

        public string tag = "Untagged";
        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            AddComponent<Transform>();
            EngineHost.scene.Add(this);
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Activator.CreateInstance(typeof(T));
            c.Attach(this);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was == activeInHierarchy) return;
            foreach (GameObject g in transform.Hierarchy().Select(t => t.gameObject).Where(g => !g.prefab))
            {
                if (value && g.activeInHierarchy) EngineHost.Wake(g, true);
                // Deactivation only drops the objects' coroutines; unlike Unity, no OnDisable is
                // sent.
                if (!value) EngineHost.routines.RemoveAll(r => r.owner.gameObject == g);
            }
        }

        public void SendMessage(string method, object arg = null)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) EngineHost.Call(b, method, arg);
        }

        public void BroadcastMessage(string method)
        {
            foreach (Transform t in transform.Hierarchy().ToList()) t.gameObject.SendMessage(method);
        }

        /// <summary>
        /// The whole name must match, so a slash path finds nothing, while Unity walks such a path
        /// down the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => EngineHost.scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        /// <summary>
        /// Any tag string is looked up here; Unity throws for a tag the project doesn't define.
        /// </summary>
        public static GameObject FindWithTag(string tag) => EngineHost.scene.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; private set; }
        internal int born;

        internal virtual void Attach(GameObject go)
        {
            gameObject = go;
            born = EngineHost.frameCount;
            go.components.Add(this);
        }

        internal virtual Component CloneTo(GameObject go)
        {
            Component c = (Component)MemberwiseClone();
            c.Attach(go);
            return c;
        }

        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public void SendMessage(string method) => gameObject.SendMessage(method);
        public void BroadcastMessage(string method) => gameObject.BroadcastMessage(method);
    }

    public class Behaviour : Component
    {
        bool on = true;
        internal bool awoken, started;

        public bool enabled
        {
            get => on;
            set
            {
                bool turnedOn = value && !on;
                on = value;
                // Only turning on sends a message; setting false sends no OnDisable, unlike Unity.
                if (turnedOn && awoken && gameObject.activeInHierarchy) EngineHost.Call(this as MonoBehaviour, "OnEnable");
            }
        }

        internal override Component CloneTo(GameObject go)
        {
            Behaviour b = (Behaviour)base.CloneTo(go);
            b.awoken = b.started = false;
            return b;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            EngineHost.routines.Add(c);
            c.Advance();
            return c;
        }

        public void StopAllCoroutines() => EngineHost.routines.RemoveAll(c => c.owner == this);

        public void Invoke(string method, float time) => EngineHost.invokes.Add((this, method, Time.time + time));

        public static void print(object message) => Debug.Log(message);
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
        internal int ranIn;

        /// <summary>Runs to the next yield: null waits a frame, WaitForSeconds waits game time.</summary>
        internal void Advance()
        {
            ranIn = EngineHost.frameCount;
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { EngineHost.Report(e); more = false; }
            if (!more) { EngineHost.routines.Remove(this); return; }
            // Any other yielded value, including a nested Coroutine, resumes on the next frame
            // here, whereas Unity waits for a yielded coroutine to finish.
            resumeAt = routine.Current is WaitForSeconds w ? Time.time + w.seconds : Time.time;
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
