// The start: loads the scene, then reads `tap <type> <method> [argument]`, `wait <seconds>`, `screen` and `quit`.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        string save = Path.Combine(Path.GetTempPath(), "save");
        // A later --save overrides an earlier one; a --save given as the last argument has no
        // value and is skipped, leaving the temp-folder default.
        for (int i = 0; i + 1 < args.Length; i++) if (args[i] == "--save") save = args[i + 1];
        scene.load(save);
        Console.WriteLine("ready");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // The limit of four pieces keeps everything after the method as one argument, inner
            // spaces included: "tap shop buy big boat" gives the argument "big boat".
            var words = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            // Only ArgumentException and its subclasses are printed, and the loop goes on; any
            // other exception leaves Main and ends the program.
            try
            {
                switch (words[0])
                {
                    case "quit": return;
                    case "screen": foreach (var l in scene.screen()) Console.WriteLine(l); break;
                    case "tap":
                        if (words.Length < 3) { Console.WriteLine("usage: tap <component type> <method> [argument]"); break; }
                        scene.tap(words[1], words[2], words.Length > 3 ? words[3] : null);
                        Console.WriteLine("ok");
                        break;
                    case "wait":
                        // Invariant culture makes "0.5" parse the same whatever the machine's
                        // locale.
                        if (words.Length < 2 || !float.TryParse(words[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float seconds)) { Console.WriteLine("usage: wait <seconds>"); break; }
                        EngineHost.run_seconds(seconds);
                        Console.WriteLine("ok");
                        break;
                    default: Console.WriteLine("commands: tap, wait, screen, quit"); break;
                }
            }
            catch (ArgumentException e) { Console.WriteLine(e.Message); }
        }
    }
}
