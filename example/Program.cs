using System;
using UnityEngine;

namespace Example
{
    /// <summary>The start: builds the first scene, then reads commands from standard input until it ends or the game quits.</summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Host host = new Host(Console.Out);
            host.Start(args.Length > 0 ? args[0] : "MainMenu");
            string line;
            while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
            {
                host.Run(line);
            }
            PlayerPrefs.Save();
            return 0;
        }
    }
}
