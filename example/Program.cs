using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game on the engine stand-in: loads "Gameplay" for the saved progress, then plays the
/// commands read from the named file, or from standard input.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length > 0 && !File.Exists(args[0]))
        {
            Console.Error.WriteLine("no such file: " + args[0]);
            return 1;
        }
        Scenes.Register();
        EngineLoop.LoadScene("Gameplay");
        EngineLoop.RunFrame();
        Commands commands = new Commands(Console.Out);
        using (TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In)
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                commands.Run(line);
            }
        }
        return 0;
    }
}
