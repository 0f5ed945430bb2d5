using System;
using System.Reflection;
using UnityEngine;

// Starts the game as the engine would: the menu loads, then each line of input is one thing the
// player does, followed by a status line.
Game.Start();
Game.Run(5);
Console.WriteLine(Game.Status());
for (string line; !EngineHost.QuitRequested && (line = Console.ReadLine()) != null;)
{
    try { Game.Do(line); }
    catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException || e is TargetInvocationException)
    {
        Console.WriteLine("? " + (e.InnerException ?? e).Message);
    }
    Console.WriteLine(Game.Status());
}
