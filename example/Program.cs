using System;
using UnityEngine;

// The start: builds the scene, then runs one typed command a line and prints the status after each,
// until the game quits or input ends; then the engine shuts down, so every OnDestroy runs.
public static class Program
{
    public static void Main()
    {
        var scene = new GameScene();
        Console.WriteLine(scene.Status());
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            scene.Run(line);
            Console.WriteLine(scene.Status());
        }
        Engine.Shutdown();
    }
}
