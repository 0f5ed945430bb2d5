using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The engine's part: registers the scenes by build index, loads the menu and runs frames of
/// 1/60 s, turning each line of input into what a player does.
/// </summary>
public static class Game
{
    public static void Start()
    {
        EngineHost.RegisterScene(0, MenuScene.Load);
        EngineHost.RegisterScene(1, MissionScene.Load<J3>);
        EngineHost.RegisterScene(2, MissionScene.Load<J3>);
        EngineHost.LoadScene(0);
    }

    public static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds * 60) && !EngineHost.QuitRequested; i++) EngineHost.Step();
    }

    /// <summary>
    /// "Type.Method [button]" clicks a UI button, "key NAME" presses a key for a frame, "hold NAME
    /// SECONDS" holds it, "wait SECONDS" lets frames pass.
    /// </summary>
    public static void Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        switch (words[0])
        {
            case "wait":
                Run(Seconds(words[1]));
                return;
            case "key":
            case "hold":
                var key = Enum.Parse<KeyCode>(words[1]);
                EngineHost.Press(key);
                Run(words[0] == "key" ? 1 / 60f : Seconds(words[2]));
                EngineHost.Release(key);
                EngineHost.Step();
                return;
        }
        string[] call = words[0].Split('.');
        Type type = typeof(GamePlay).Assembly.GetType(call[0]) ?? throw new ArgumentException("no script " + call[0]);
        Behaviour target = UnityEngine.Object.FindObjectsOfType(type).Cast<Behaviour>().FirstOrDefault(b => b.enabled)
            ?? throw new ArgumentException("no active " + call[0]);
        EventSystem.current.currentSelectedGameObject = words.Length > 1 ? GameObject.Find(words[1]) : null;
        MethodInfo method = type.GetMethod(call[^1], BindingFlags.Instance | BindingFlags.Public) ?? throw new ArgumentException("no button " + words[0]);
        method.Invoke(target, null);
        EngineHost.Step();
    }

    static float Seconds(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    public static string Status()
    {
        string status = $"scene {Application.loadedLevel} | state {Cam.gameState} | time {Time.timeScale}";
        foreach (var (label, shown) in new[] { ("Percent", "loading"), ("Score", "score"), ("Price", "price"), ("Text", "select"), ("Rounds", "rounds"), ("Missiles", "missiles"), ("Health", "health") })
        {
            Text text = GameObject.Find(label)?.GetComponent<Text>();
            if (text != null) status += $" | {shown} {text.text}";
        }
        return status;
    }
}
