// The start: does the engine's part (resources, scenes, frames) and reads typed commands from standard input.
using System;
using CrossPromoServer;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        using (AdServer server = new AdServer())
        {
            server.Start();
            GameScenes.Boot(server.AdUrl);
            // The loading scene starts the systems and loads the main scene within a few frames.
            EngineLoop.Run(1f);
            Commands commands = new Commands(Console.Out);
            string line;
            while ((line = Console.ReadLine()) != null && commands.Run(line))
            {
            }
            EngineLoop.Quit();
        }
    }
}
