// The start of the program: does the Unity player's part for the game's one scene. It sets the
// paths, lays out scene 0 (the object that holds Launcher, made by its type name as a scene refers
// to its scripts), runs the frame loop, and reads the host's input from standard input, one
// command a line. No game logic lives here.
using System;
using System.Globalization;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Player
{
    public static class Program
    {
        public const string LauncherTypeName = "Launcher, Assembly-CSharp";

        /// <summary>
        /// Sets the game's save folder and lays out scene 0. Returns the scene's Launcher object, or
        /// null when Assembly-CSharp holds no Launcher class.
        /// </summary>
        public static GameObject OpenScene0(string dataPath)
        {
            Application.persistentDataPath = Path.GetFullPath(dataPath);
            Directory.CreateDirectory(Application.persistentDataPath);
            Type launcher = Type.GetType(LauncherTypeName);
            if (launcher == null)
            {
                return null;
            }
            GameObject scene = new GameObject("Launcher");
            scene.AddComponent(launcher);
            return scene;
        }

        public static int Main(string[] args)
        {
            // The game restarts itself (ModPanel) by starting its own program again, with no
            // arguments: the data folder goes on through the environment.
            string data = args.Length > 1 && args[0] == "--data" ? args[1] : Environment.GetEnvironmentVariable("PLAYER_DATA") ?? "player-data";
            Environment.SetEnvironmentVariable("PLAYER_DATA", Path.GetFullPath(data));
            if (OpenScene0(data) == null)
            {
                EngineLoop.RunSeconds(1);
                Console.Error.WriteLine("Scene 0 cannot open: Assembly-CSharp holds no Launcher class, the object scene 0 starts the game with.");
                return 2;
            }
            EngineLoop.RunSeconds(1);
            string line;
            while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            {
                string[] words = Words(line);
                if (words.Length == 0)
                {
                    continue;
                }
                bool done = true;
                switch (words[0])
                {
                    case "quit":
                        return 0;
                    case "show":
                        Console.WriteLine(HostInput.Show());
                        continue;
                    case "click":
                        done = words.Length == 2 && HostInput.Click(words[1]);
                        break;
                    case "hover":
                        done = words.Length == 2 && HostInput.Hover(words[1]);
                        break;
                    case "drag":
                        done = words.Length == 3 && HostInput.Drag(words[1], words[2]);
                        break;
                    case "key":
                        done = words.Length == 2 && HostInput.Key(words[1]);
                        break;
                    case "wait":
                        float seconds;
                        if (words.Length < 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                        {
                            Console.WriteLine("usage: wait SECONDS");
                            continue;
                        }
                        EngineLoop.RunSeconds(seconds);
                        break;
                    default:
                        Console.WriteLine("commands: show, click NAME, hover NAME, drag FROM TO, key NAME, wait SECONDS, quit");
                        continue;
                }
                if (!done)
                {
                    Console.WriteLine("nothing there: " + line.Trim());
                }
                EngineLoop.RunSeconds(1);
            }
            return 0;
        }

        /// <summary>
        /// The command and its arguments. An argument with spaces is written in double quotes; the
        /// argument of click, hover and key may also be the rest of the line.
        /// </summary>
        private static string[] Words(string line)
        {
            List<string> words = new List<string>();
            int i = 0;
            line = line.Trim();
            while (i < line.Length)
            {
                if (line[i] == ' ')
                {
                    i++;
                    continue;
                }
                bool restOfLine = words.Count == 1 && (words[0] == "click" || words[0] == "hover" || words[0] == "key") && line[i] != '"';
                int end = line[i] == '"' ? line.IndexOf('"', i + 1) : (restOfLine ? line.Length : line.IndexOf(' ', i));
                if (end < 0)
                {
                    end = line.Length;
                }
                words.Add(line[i] == '"' ? line.Substring(i + 1, end - i - 1) : line.Substring(i, end - i));
                i = end + 1;
            }
            return words.ToArray();
        }
    }
}
