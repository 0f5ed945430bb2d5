using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty engine; helpers build the few objects a script looks up.</summary>
public abstract class EngineTest : IDisposable
{
    protected EngineTest() => EngineHost.Reset();

    public void Dispose() => Assert.Empty(EngineHost.Errors);

    protected static GameObject Obj(string name, Vector3 position = default, Transform parent = null)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = position;
        return go;
    }

    protected static T Add<T>(GameObject go) where T : Component => go.AddComponent<T>();

    protected static Collider Body(GameObject go, float radius, bool trigger = false)
    {
        Collider c = go.AddComponent<Collider>();
        c.radius = radius;
        c.isTrigger = trigger;
        return c;
    }

    protected static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds * 60); i++) EngineHost.Step();
    }
}
