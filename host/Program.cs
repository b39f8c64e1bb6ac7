using System;
using UnityEngine;

/// <summary>
/// The start: builds the chosen scene (Gameplay by default, or MenuGame) and runs the player's
/// commands from standard input until quit or end of input.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        Scenes.Register();
        Engine.LoadScene(args.Length > 0 ? args[0] : "Gameplay");
        var host = new HostCommands();
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            foreach (var text in host.Execute(line))
                Console.WriteLine(text);
        return 0;
    }
}
