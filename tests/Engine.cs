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

/// <summary>Runs the game through the example's scenes, as a player would.</summary>
public abstract class GameTest : EngineTest
{
    protected static T Script<T>() where T : Component => (T)UnityEngine.Object.FindObjectsOfType(typeof(T))[0];

    protected static GameObject Find(string name) => GameObject.Find(name);

    protected static void Click(string action) => Game.Do(action);

    protected static void Key(KeyCode key) => Game.Do("key " + key);

    protected static int Shown(string line) => EngineHost.Log.FindAll(l => l == line).Count;

    /// <summary>The menu after its loading screen.</summary>
    protected static UI_Manager Menu()
    {
        Game.Start();
        Game.Run(5);
        return Script<UI_Manager>();
    }

    /// <summary>Into a level's mission with the free robot, controls on; the player robot runs T.</summary>
    protected static GameObject Mission(Type player = null, bool controls = true)
    {
        Game.Start();
        var load = (Action)Delegate.CreateDelegate(typeof(Action), typeof(MissionScene).GetMethod("Load").MakeGenericMethod(player ?? typeof(J3)));
        EngineHost.RegisterScene(2, load);
        Game.Run(5);
        Click("UI_Manager.SaveSelectedVehicleAndAds");
        Click("UI_Manager.SaveSelectedLevel 1");
        Game.Run(6.1f);
        if (controls) Click("GamePlay.controlOn");
        return Find("J3");
    }
}
