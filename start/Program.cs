// The start: plays the Unity player's part. Builds the boot scene, runs frames and takes commands on standard input:
//   frames N | until <object path> [max frames] | click <object path> | press/release <object path> | touch X Y [up] |
//   type <object path> = <text> | drag <object path> DX DY | key <KeyCode> | dump | quit
// A path names the active object where several share it.
// Options: --server <url> (game server stand-in, default http://127.0.0.1:18080), --run <folder> (device folders, default run/),
//          --scene <name> (first scene after boot, default Title).
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Start
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string server = "http://127.0.0.1:18080", run = null, scene = "Title";
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--server") server = args[i + 1];
                else if (args[i] == "--run") run = args[i + 1];
                else if (args[i] == "--scene") scene = args[i + 1];
                else { Console.Error.WriteLine("usage: Start [--server URL] [--run FOLDER] [--scene NAME]"); return 2; }
            }
            // The screen is standard output; what the game writes to the console goes to the log (standard error), as a player's does.
            TextWriter screen = Console.Out;
            Console.SetOut(Console.Error);
            string repo = Path.GetDirectoryName(Engine.DataPath);
            StartScenes.Setup(repo, Path.GetFullPath(run ?? Path.Combine(repo, "run")), server);
            StartScenes.Boot(scene);
            screen.WriteLine("booted; commands: frames N, until PATH [MAX], click PATH, press/release PATH, touch X Y [up], type PATH = TEXT, drag PATH DX DY, key KEYCODE, dump, quit");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var w = line.Trim().Split(new[] { ' ' }, 2);
                string arg = w.Length > 1 ? w[1].Trim() : "";
                switch (w[0])
                {
                    case "": break;
                    case "frames": Engine.RunFrames(int.TryParse(arg, out int n) ? n : 1); screen.WriteLine("frame " + Time.frameCount); break;
                    case "until":
                        int sp = arg.LastIndexOf(' '), max = 300;   // the path may hold spaces; a last word that is a number is the frame limit
                        string path = sp > 0 && int.TryParse(arg.Substring(sp + 1), out max) ? arg.Substring(0, sp) : arg;
                        if (path == arg) max = 300;
                        bool found = Engine.RunUntil(() => Engine.FindPath(path) != null, max);
                        screen.WriteLine((found ? "found " : "not found ") + path + " at frame " + Time.frameCount); break;
                    case "click":
                        var g = Engine.FindPath(arg);
                        if (g == null) screen.WriteLine("no object " + arg); else { Engine.Click(g); Engine.Frame(); screen.WriteLine("clicked " + arg); }
                        break;
                    case "touch":   // touch X Y [up]: a finger on (or lifted from) screen pixel X,Y, one frame
                        var t = arg.Split(' ');
                        Engine.SetTouch(new Vector2(float.Parse(t[0], CultureInfo.InvariantCulture), float.Parse(t[1], CultureInfo.InvariantCulture)), t.Length < 3 || t[2] != "up"); Engine.Frame(); screen.WriteLine("touch " + arg); break;
                    case "press": case "release":   // a button held down / let go (NGUI OnPress)
                        var b = Engine.FindPath(arg);
                        if (b == null) screen.WriteLine("no object " + arg); else { b.SendMessage("OnPress", w[0] == "press", SendMessageOptions.DontRequireReceiver); Engine.Frame(); screen.WriteLine((w[0] == "press" ? "pressed " : "released ") + arg); }
                        break;
                    case "type":   // type <object path> = <text>: the touch keyboard types the text into the input and is closed with Done
                        int eq = arg.IndexOf(" =");
                        var ti = eq > 0 ? Engine.FindPath(arg.Substring(0, eq)) : null;
                        if (ti == null || ti.GetComponent<UIInput>() == null) screen.WriteLine("no input " + (eq > 0 ? arg.Substring(0, eq) : arg));
                        else { string text = arg.Substring(eq + 2); UIInput.Type(ti, text.StartsWith(" ") ? text.Substring(1) : text); Engine.Frame(); screen.WriteLine("typed " + arg); }
                        break;
                    case "drag":   // drag <object path> DX DY: an NGUI drag on the object by DX,DY screen pixels (y up)
                        var d = arg.Split(' ');
                        var dg = d.Length >= 3 ? Engine.FindPath(string.Join(" ", d, 0, d.Length - 2)) : null;
                        if (dg == null) screen.WriteLine("no object " + arg);
                        else { Engine.Drag(dg, new Vector2(float.Parse(d[d.Length - 2], CultureInfo.InvariantCulture), float.Parse(d[d.Length - 1], CultureInfo.InvariantCulture))); Engine.Frame(); screen.WriteLine("dragged " + arg); }
                        break;
                    case "key": Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); Engine.Frame(); screen.WriteLine("pressed " + arg); break;
                    case "dump": screen.Write(Engine.Dump()); break;
                    case "quit": return 0;
                    default: screen.WriteLine("unknown command " + w[0]); break;
                }
            }
            return 0;
        }
    }
}
