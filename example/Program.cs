using System;
using UnityEngine;

/// <summary>
/// The program's start: loads build scene 0 with the save folder given as the first argument, then
/// plays the commands read from standard input until its end or Application.Quit.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        GameHost.Boot(args.Length > 0 ? args[0] : "save");
        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            GameHost.Execute(line);
        }
    }
}
