using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;

/// <summary>
/// The start: does the host's part that Unity plays for the games. It loads one scene, built in
/// code as the game's scene would hold it, and runs frames while it reads typed commands.
/// </summary>
public static class Host
{
    /// <summary>
    /// The command words Run matches; keep this list in step with its switch.
    /// </summary>
    private const string Commands = "Commands: look, click NAME, hover NAME, leave NAME, wait SECONDS, quit";

    public static int Main(string[] args)
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        if (args.Length == 0)
        {
            Console.WriteLine("usage: dotnet run --project example -- <Scene>   (storage NAME [VALUE] for the key store)");
            Console.WriteLine("scenes: " + string.Join(", ", Scenes.Names));
            return 0;
        }
        if (args[0] == "storage")
        {
            return Scenes.Storage(args.Skip(1).ToArray());
        }
        if (!Scenes.Load(args[0]))
        {
            Console.WriteLine("Unknown scene: " + args[0] + ". Scenes: " + string.Join(", ", Scenes.Names));
            return 1;
        }
        Console.WriteLine("Scene " + args[0] + " loaded. " + Commands);
        // One frame before the first prompt runs Start on every active behaviour, so the first
        // look already shows the started scene.
        PlayerLoop.Step();
        string line;
        // Ends at end of input, where ReadLine gives null, as well as on quit.
        while ((line = Console.ReadLine()) != null && Run(line.Trim()))
        {
        }
        return 0;
    }

    /// <summary>
    /// Runs one command; false on quit.
    /// </summary>
    private static bool Run(string line)
    {
        // Splits into at most two parts, so the argument keeps inner spaces: "click big ball"
        // targets "big ball".
        string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        // Trim drops spaces that can stay in front of the remainder when words are split by
        // several spaces.
        string argument = words.Length > 1 ? words[1].Trim() : "";
        switch (command)
        {
            case "":
                return true;
            case "quit":
                return false;
            case "look":
                foreach (string shown in Scenes.Look())
                {
                    Console.WriteLine(shown);
                }
                return true;
            case "click":
            case "hover":
            case "leave":
                GameObject target = Scenes.Find(argument);
                if (target == null)
                {
                    Console.WriteLine("No such object: " + argument + " (type look)");
                    return true;
                }
                bool delivered = command == "click" ? PlayerLoop.Click(target)
                    : command == "hover" ? PlayerLoop.Hover(target) : PlayerLoop.Leave(target);
                if (!delivered)
                {
                    Console.WriteLine("Nothing happens.");
                }
                // One frame after each message lets the handlers' follow-up work run before the
                // next command.
                PlayerLoop.Step();
                return true;
            case "wait":
                // InvariantCulture makes "1.5" parse whatever the machine's locale; negative times
                // are refused.
                if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) || seconds < 0)
                {
                    Console.WriteLine("wait takes a number of seconds, e.g. wait 1.5");
                    return true;
                }
                var clock = Stopwatch.StartNew();
                // Rounds up, so a part frame still runs. With a 0.02 s frame, wait 1.5 runs 75
                // frames.
                int frames = (int)Math.Ceiling(seconds / Time.deltaTime);
                for (int i = 1; i <= frames; i++)
                {
                    PlayerLoop.Step();
                    // Frame i is due at i frame times after the start; it sleeps only when ahead
                    // of the clock. A late frame is never skipped; later frames just do not sleep.
                    int ahead = (int)(i * Time.deltaTime * 1000 - clock.ElapsedMilliseconds);
                    if (ahead > 0)
                    {
                        Thread.Sleep(ahead);
                    }
                }
                return true;
            default:
                Console.WriteLine("Unknown command: " + command + ". " + Commands);
                return true;
        }
    }
}
