// The start of the program: it does the engine's part that Unity would (loads a scene, runs
// frames in real time, passes on input) and reads the commands of the README from standard input.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        private const float FrameSeconds = 1f / 60f;

        public static int Main(string[] args)
        {
            string scene = args.Length > 0 ? args[0] : "Home";
            Screen.width = 1080;
            Screen.height = 1920;
            Application.persistentDataPath = Environment.GetEnvironmentVariable("GAMES_DATA")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Games");
            Engine.sceneBuilder = Scenes.Build;
            if (!Engine.LoadScene(scene))
            {
                Console.Error.WriteLine("No scene named " + scene + "; scenes: " + string.Join(", ", Scenes.Names));
                return 2;
            }
            Commands.wait = RunRealTime;
            // The scene's first half second runs before any command, as a person sees the screen
            // before touching it.
            RunRealTime(0.5f);

            BlockingCollection<string> lines = new BlockingCollection<string>();
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    lines.Add(line);
                }
                lines.CompleteAdding();
            });
            reader.IsBackground = true;
            reader.Start();

            while (!lines.IsCompleted)
            {
                string command;
                if (lines.TryTake(out command, TimeSpan.FromMilliseconds(FrameSeconds * 1000)))
                {
                    if (!Commands.Execute(command, Console.Out))
                    {
                        break;
                    }
                }
                else
                {
                    Engine.Step(FrameSeconds);
                }
            }
            Engine.Quit();
            return 0;
        }

        /// <summary>Frames in real time for the given seconds.</summary>
        private static void RunRealTime(float seconds)
        {
            Stopwatch clock = Stopwatch.StartNew();
            int frames = 0;
            while (frames * FrameSeconds < seconds)
            {
                Engine.Step(FrameSeconds);
                frames++;
                double ahead = frames * FrameSeconds - clock.Elapsed.TotalSeconds;
                if (ahead > 0)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(ahead));
                }
            }
        }
    }
}
