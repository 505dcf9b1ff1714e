// Stand-in for the Unity player's executable: the program's start.
//   dotnet run --project stubs/Player -- [options]
// starts the server stand-in on 127.0.0.1, points the game's server setting at it, registers the
// scene table, loads StartScene and runs frames. Options, taken in order:
//   --click PATH        click the object at PATH (e.g. UIRoot/AnchorCenter/buttonGuest) once it is
//                       active and the screen has settled
//   --type PATH=TEXT    type TEXT into the UIInput at PATH and submit it
//   --drag PATH=PATH2   drag the object at PATH and drop it on the object at PATH2 (UICamera.Drag)
//   --pick PATH=ENTRY   choose ENTRY in the UIPopupList at PATH (its value: onChange runs)
//   --frames N          frames to run after the last click or typing (default 300)
//   --wait N            frames to wait at most for a click's object (default 3000)
//   --settle N          frames to run once it is there, before the click (default 10)
//   --dump              print the screen before each click or typing, once each new scene has
//                       settled, and at the end
//   --data DIR          the game's persistent data folder (default: a new empty one)
//   --answer PAGE=FILE  the server answers PAGE (e.g. page/LoginPage/login.aspx) with the JSON of
//                       FILE instead of its data file
//   --verbose           the engine's log and every request the server answers
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        private class Action
        {
            public string kind;
            public string path;
            public string text;
        }

        public static int Main(string[] args)
        {
            List<Action> actions = new List<Action>();
            int frames = 300;
            int wait = 3000;
            int settle = 10;
            bool dump = false;
            bool verbose = false;
            string data = null;
            Dictionary<string, string> answers = new Dictionary<string, string>();
            try
            {
                for (int i = 0; i < args.Length; i++)
                {
                    switch (args[i])
                    {
                        case "--click":
                            actions.Add(new Action { kind = "click", path = args[++i] });
                            break;
                        case "--type":
                        case "--drag":
                        case "--pick":
                            string kind = args[i].Substring(2);
                            string value = args[++i];
                            int eq = value.IndexOf('=');
                            if (eq <= 0)
                            {
                                throw new ArgumentException("--" + kind + " takes PATH=" + (kind == "type" ? "TEXT" : kind == "pick" ? "ENTRY" : "PATH"));
                            }
                            actions.Add(new Action { kind = kind, path = value.Substring(0, eq), text = value.Substring(eq + 1) });
                            break;
                        case "--frames":
                            frames = int.Parse(args[++i]);
                            break;
                        case "--wait":
                            wait = int.Parse(args[++i]);
                            break;
                        case "--settle":
                            settle = int.Parse(args[++i]);
                            break;
                        case "--dump":
                            dump = true;
                            break;
                        case "--data":
                            data = args[++i];
                            break;
                        case "--answer":
                            string answer = args[++i];
                            int at = answer.IndexOf('=');
                            if (at <= 0)
                            {
                                throw new ArgumentException("--answer takes PAGE=FILE");
                            }
                            answers[answer.Substring(0, at)] = System.IO.File.ReadAllText(answer.Substring(at + 1));
                            break;
                        case "--verbose":
                            verbose = true;
                            break;
                        case "--help":
                        case "-h":
                            Usage();
                            return 0;
                        default:
                            throw new ArgumentException("unknown option " + args[i]);
                    }
                }
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException
                || e is System.IO.IOException)
            {
                Console.Error.WriteLine(e.Message);
                Usage();
                return 2;
            }

            Engine.Verbose = verbose;
            using (PlayerSession session = PlayerSession.Start(data))
            {
                if (verbose)
                {
                    session.Server.Log = line => Console.WriteLine("server: " + line);
                    foreach (string missing in SceneTable.Missing)
                    {
                        Console.WriteLine("scene table: not in the build: " + missing);
                    }
                }
                foreach (KeyValuePair<string, string> answer in answers)
                {
                    session.Server.SetAnswer(answer.Key, answer.Value);
                }
                Console.WriteLine("server stand-in at " + session.Server.Url);
                Console.WriteLine("data folder " + Engine.DataPath);

                // A new scene is dumped once it has settled (or before the next click, if sooner).
                int sceneDumpAt = -1;
                session.SceneLoaded = scene =>
                {
                    Console.WriteLine("-- scene " + scene + " (frame " + session.Frame + ")");
                    if (dump)
                    {
                        sceneDumpAt = session.Frame + settle * 6;
                    }
                };
                void StepOne()
                {
                    session.Step();
                    if (sceneDumpAt >= 0 && session.Frame >= sceneDumpAt)
                    {
                        sceneDumpAt = -1;
                        PrintScreen("screen of " + session.SceneName + " at frame " + session.Frame);
                    }
                }

                session.LoadScene("StartScene");
                foreach (Action action in actions)
                {
                    GameObject target = null;
                    int waited = 0;
                    // An object that leaves while the screen settles (one being replaced) is waited for again.
                    while (target == null)
                    {
                        for (; waited < wait && target == null && !Engine.QuitRequested; waited++)
                        {
                            target = PlayerSession.Find(action.path);
                            if (target == null)
                            {
                                StepOne();
                            }
                        }
                        if (target == null)
                        {
                            Console.Error.WriteLine("not found after " + wait + " frames: " + action.path);
                            PrintScreen("screen at frame " + session.Frame);
                            return 1;
                        }
                        for (int i = 0; i < settle && !Engine.QuitRequested; i++)
                        {
                            StepOne();
                        }
                        target = PlayerSession.Find(action.path);
                    }
                    if (dump)
                    {
                        sceneDumpAt = -1;
                        PrintScreen("screen at frame " + session.Frame + ", before " + action.kind + " " + action.path);
                    }
                    // An exception in the game's handler is logged and the run goes on, as the engine does.
                    try
                    {
                        if (action.kind == "click")
                        {
                            Console.WriteLine("click " + action.path + " (frame " + session.Frame + ")");
                            session.Click(action.path);
                        }
                        else if (action.kind == "drag")
                        {
                            Console.WriteLine("drag " + action.path + " to " + action.text + " (frame " + session.Frame + ")");
                            UICamera.Drag(PlayerSession.Find(action.path), PlayerSession.Find(action.text));
                        }
                        else if (action.kind == "pick")
                        {
                            Console.WriteLine("pick " + action.path + " \"" + action.text + "\" (frame " + session.Frame + ")");
                            session.Pick(action.path, action.text);
                        }
                        else
                        {
                            Console.WriteLine("type " + action.path + " \"" + action.text + "\" (frame " + session.Frame + ")");
                            session.Type(action.path, action.text);
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
                for (int i = 0; i < frames && !Engine.QuitRequested; i++)
                {
                    StepOne();
                }
                if (Engine.QuitRequested)
                {
                    Console.WriteLine("the game quit (frame " + session.Frame + ")");
                }
                if (dump)
                {
                    PrintScreen("screen of " + session.SceneName + " at the end, frame " + session.Frame);
                }
                Console.WriteLine("ran " + session.Frame + " frames; scene " + session.SceneName);
            }
            return 0;
        }

        private static void PrintScreen(string title)
        {
            Console.WriteLine("==== " + title);
            Console.Write(PlayerSession.Dump());
            Console.WriteLine("====");
        }

        private static void Usage()
        {
            Console.WriteLine("usage: dotnet run --project stubs/Player -- [options]");
            Console.WriteLine("  --click PATH      click the object at PATH once it is active and settled");
            Console.WriteLine("  --type PATH=TEXT  type TEXT into the UIInput at PATH and submit it");
            Console.WriteLine("  --drag PATH=PATH2 drag the object at PATH and drop it on the object at PATH2");
            Console.WriteLine("  --pick PATH=ENTRY choose ENTRY in the popup list at PATH");
            Console.WriteLine("  --frames N        frames to run after the last action (default 300)");
            Console.WriteLine("  --wait N          frames to wait at most for an action's object (default 3000)");
            Console.WriteLine("  --settle N        frames to run once it is there, before the action (default 10)");
            Console.WriteLine("  --dump            print the screen before each action, once each scene has settled, and at the end");
            Console.WriteLine("  --data DIR        the game's persistent data folder (default: a new empty one)");
            Console.WriteLine("  --answer PAGE=FILE  the server answers PAGE with the JSON of FILE instead of its data file");
            Console.WriteLine("  --verbose         the engine's log and the server's requests");
        }
    }
}
