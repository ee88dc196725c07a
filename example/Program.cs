// The host's part, in place of the Unity player: starts at MainMenu, runs the player loop in real
// time and applies one typed command a line each frame, between frames (see README.md).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        var lines = new BlockingCollection<string>();
        // The reader thread only queues lines. When input ends it queues "quit", so closing the
        // console's input stops the loop. The thread is a background thread, so it does not keep
        // the process alive.
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.Add("quit");
        }) { IsBackground = true }.Start();

        Engine.Start("MainMenu");
        var clock = Stopwatch.StartNew();
        double last = 0, resume = 0;
        while (Engine.Running)
        {
            // A command is taken only after the previous wait has elapsed. For example, "wait 2"
            // applied at t = 5 sets resume to 7, and later commands stay queued while frames keep
            // running.
            if (clock.Elapsed.TotalSeconds >= resume && lines.TryTake(out string command))
                resume = clock.Elapsed.TotalSeconds + Apply(command);
            Thread.Sleep(15);
            double now = clock.Elapsed.TotalSeconds;
            // Each frame is stepped by the real time measured since the previous frame. That time
            // includes the sleep and any time Apply took.
            Engine.Step((float)(now - last));
            last = now;
        }
    }

    /// <summary>Applies one typed command; returns the seconds that `wait` asks for, else 0.</summary>
    public static float Apply(string command)
    {
        string[] a = command.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        float F(int i) => float.Parse(a[i], CultureInfo.InvariantCulture);
        try
        {
            // An empty line has no words and falls through to the help text.
            switch (a.Length > 0 ? a[0] : "")
            {
                case "tap": EventSystem.Tap(a[1]); break;
                case "down": EventSystem.Down(a[1]); break;
                case "up": EventSystem.Up(a[1]); break;
                case "drag": EventSystem.Drag(a[1], F(2), F(3)); break;
                case "tilt": Input.acceleration = new Vector3(F(1), F(2), F(3)); break;
                case "slide": Engine.Find(a[1]).GetComponent<Slider>().value = F(2); break;
                // The item is tapped only if the first tap found an active object with the given
                // name.
                case "choose": if (EventSystem.Tap(a[1])) EventSystem.Tap("Item " + a[2]); break;
                case "wait": return F(1);
                case "show":
                    foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
                        Console.WriteLine("  " + t.name + ": " + t.text.Replace("\n", "\\n"));
                    break;
                // This clears Engine.Running. The next Step then does nothing and the while loop
                // exits.
                case "quit": Application.Quit(); break;
                default:
                    Console.WriteLine("Commands: tap|down|up NAME, drag NAME X Y, tilt X Y Z, slide NAME VALUE, choose NAME INDEX, wait SECONDS, show, quit");
                    break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is NullReferenceException)
        {
            // A missing argument, an unparsable number, or a slide target that is absent or has no
            // Slider is reported here, and the loop carries on. Any other exception leaves Main.
            Console.WriteLine("Can't apply '" + command + "': " + e.Message);
        }
        return 0;
    }
}
