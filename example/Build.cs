/*
 * Builds scene objects in code. Obj makes a named GameObject and sets its parent before its local
 * position, so the position is relative to that parent; it applies a tag or the inactive state
 * only when asked. The other helpers combine Obj with Add. Prefab builds its object the same way,
 * then passes it to EngineHost.MakePrefab, so from then on only copies made by Instantiate take
 * part in the scene.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>What a scene file would hold: named objects with their components, built in code.</summary>
public static class Build
{
    public static readonly Texture2D Blank = new Texture2D(64, 64);

    public static GameObject Obj(string name, Transform parent = null, Vector3 position = default, bool active = true, string tag = null)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = position;
        if (tag != null) go.tag = tag;
        if (!active) go.SetActive(false);
        return go;
    }

    public static T Add<T>(GameObject go) where T : Component => go.AddComponent<T>();

    public static Text Label(string name, Transform parent) => Add<Text>(Obj(name, parent));

    public static Collider Body(GameObject go, float radius, bool trigger = false)
    {
        Collider c = Add<Collider>(go);
        c.radius = radius;
        c.isTrigger = trigger;
        return c;
    }

    /// <summary>An object kept out of the scene, for Instantiate to copy.</summary>
    public static GameObject Prefab(string name, float radius, bool trigger, string tag = null)
    {
        GameObject go = Obj(name, tag: tag);
        if (radius > 0) Body(go, radius, trigger);
        return EngineHost.MakePrefab(go);
    }

    public static GameObject[] Popups(Transform parent, string name) =>
        new[] { Obj(name + "Offline", parent, active: false), Obj(name + "Failed", parent, active: false), Obj(name + "Rewarded", parent, active: false) };
}
