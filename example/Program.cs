// The host: boots the engine stand-in, starts the game, then runs the commands read from standard input.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        EngineHost.Boot();
        new GameObject("GameMgr").AddComponent<SydaTia.Game.GameMgr>();
        EngineHost.RunSeconds(1f);

        string line;
        while (!EngineHost.HasQuit && (line = Console.ReadLine()) != null)
        {
            string result = EngineHost.Execute(line);
            if (result.Length > 0)
            {
                Console.WriteLine(result);
            }
        }
        if (!EngineHost.HasQuit)
        {
            EngineHost.Quit();
        }
    }
}
