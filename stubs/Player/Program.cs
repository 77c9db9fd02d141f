// Stand-in for the engine's player: starts the game server stand-in, loads the first scene and runs
// frames in real time, taking commands from a file (the argument) or from standard input.
using System;
using System.IO;
using UnityEngine;

static class Program
{
    static void Main(string[] args)
    {
        Engine.RealTimePacing = true;
        PlayerHost.Start();
        if (args.Length > 0) PlayerHost.Run(File.ReadLines(args[0]), Console.Out);
        else PlayerHost.RunInteractive(Console.In, Console.Out);
        PlayerHost.Stop();
    }
}
