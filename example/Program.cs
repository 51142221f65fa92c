// The start: builds a scene, reads input commands (from a file, else standard input) and runs
// frames of 1/60 s, printing every Debug.Log. See README.md for the commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Pairs of [userAcceleration, rotationRate] queued by the accel command and taken one per
    /// physics step by FeedSample; Start empties it so a new run begins with no motion.
    /// </summary>
    static readonly Queue<Vector3[]> samples = new Queue<Vector3[]>();

    public static int Main(string[] args)
    {
        string prefs = "prefs.txt", input = null;
        int seed = 0;
        // Index 0 holds the scene name, so options start at 1; each option takes the next
        // argument, and any other argument becomes the input file, a later one replacing an
        // earlier one. Example: "hunt --seed 7 cmds.txt" gives seed 7 and input cmds.txt.
        for (int i = 1; i < args.Length; i++)
        {
            if (args[i] == "--prefs") prefs = args[++i];
            else if (args[i] == "--seed") seed = int.Parse(args[++i]);
            else input = args[i];
        }
        // A missing or unlisted scene name prints the list of names and exits with code 2 before
        // any engine state is touched.
        if (args.Length == 0 || Array.IndexOf(Scenes.names, args[0]) < 0)
        {
            Console.Error.WriteLine("usage: SCENE [--prefs FILE] [--seed N] [INPUT]; scenes: " + string.Join(", ", Scenes.names));
            return 2;
        }
        Start(args[0], prefs, seed);
        // An input file wins, then redirected standard input; at an interactive terminal nothing
        // is read, so the default below is what runs.
        TextReader reader = input != null ? new StreamReader(input) : Console.IsInputRedirected ? Console.In : null;
        List<string> lines = new List<string>();
        for (string line; reader != null && (line = reader.ReadLine()) != null;) lines.Add(line);
        // With no commands the scene still runs 10 s, that is 600 frames.
        if (lines.Count == 0) lines.Add("wait 10");
        foreach (string line in lines)
        {
            if (Host.quit) break;
            // A failing line prints a message and the next line still runs: a missing word indexes
            // past w, a bad number gives FormatException, an unknown command or key name gives
            // ArgumentException, an unreadable accel file gives IOException.
            try { Execute(line); }
            catch (ArgumentException e) { Console.WriteLine(e.Message); }
            catch (IndexOutOfRangeException) { Console.WriteLine("missing value: " + line); }
            catch (Exception e) when (e is IOException || e is FormatException) { Console.WriteLine(e.Message); }
        }
        // Prefs are written whether the run quit or used up its commands.
        PlayerPrefs.Save();
        Console.WriteLine(Host.quit ? "quit" : "stopped");
        return 0;
    }

    /// <summary>An empty engine with the prefs file, then the named scene.</summary>
    public static void Start(string scene, string prefsFile, int seed)
    {
        samples.Clear();
        // Reset clears onFixedStep, so the sample feed has to be hooked up after it; the screen is
        // 1080 by 1920.
        Host.Reset(prefsFile, seed, 1080, 1920);
        Host.scenes = Scenes.all;
        Host.onFixedStep = FeedSample;
        // Names and builders in Scenes sit at the same index, so the name's position is the build
        // index.
        Host.LoadScene(Array.IndexOf(Scenes.names, scene));
    }

    /// <summary>Runs one input command.</summary>
    public static void Execute(string line)
    {
        int hash = line.IndexOf('#');
        // Text after '#' is dropped and the rest is split on whitespace. Example: "wait 2.5 #
        // settle" gives ["wait", "2.5"], and Run rounds 2.5 * 60 to 150 frames.
        string[] w = (hash < 0 ? line : line.Substring(0, hash)).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        switch (w[0])
        {
            case "wait": Host.Run(Number(w[1])); break;
            case "tap": Host.Tap(); InputFrames(); break;
            case "key": Host.KeyDown((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); InputFrames(); break;
            case "press": Press(w[1], w[2], w.Length > 3 ? w[3] : null); break;
            case "gyro": Host.SetAttitude(Quaternion.Euler(Number(w[1]), Number(w[2]), Number(w[3]))); break;
            // Each line of the file gives one sample: lines with fewer than three numbers are
            // skipped, three to five give a zero rotation rate, six or more fill both vectors.
            // Samples are only queued; later frames consume them.
            case "accel":
                foreach (string s in File.ReadAllLines(w[1]))
                {
                    float[] v = s.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Select(Number).ToArray();
                    if (v.Length >= 3) samples.Enqueue(new[] { new Vector3(v[0], v[1], v[2]), v.Length >= 6 ? new Vector3(v[3], v[4], v[5]) : Vector3.zero });
                }
                break;
            case "show": Show(Console.Out); break;
            default: throw new ArgumentException("unknown command: " + line);
        }
    }

    /// <summary>Frames until a physics step has seen the input, so FixedUpdate readers get it too.</summary>
    static void InputFrames()
    {
        // Runs at least one frame. A frame with a physics step clears the input and ends the loop;
        // a frame without one (one frame in six, as 6 frames of 1/60 s hold 5 steps of 0.02 s)
        // keeps it held, so a second frame runs.
        do Host.Frame(); while (Host.inputHeld && !Host.quit);
    }

    /// <summary>
    /// Invariant culture, so "2.5" parses the same under any system locale.
    /// </summary>
    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static void FeedSample()
    {
        // Once the queue is empty every step feeds zero acceleration and rotation rate, so motion
        // stops rather than holding the last sample.
        Vector3[] s = samples.Count > 0 ? samples.Dequeue() : new[] { Vector3.zero, Vector3.zero };
        Host.SetMotion(s[0], s[1]);
    }

    /// <summary>Calls a public method on a component of the named object, as a UI button does; a
    /// component whose own class declares the method comes first (Health's Die before Player's).</summary>
    static void Press(string objectName, string method, string arg)
    {
        GameObject g = Host.Find(objectName);
        if (g == null) throw new ArgumentException("no object " + objectName);
        // The key is false for components whose own class declares a public method of that name,
        // and false sorts before true; OrderBy is stable, so ties keep component order.
        foreach (Component c in g.components.OrderBy(c => !c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Any(x => x.Name == method)))
        {
            // Inherited methods count here; the parameter count must match: none without an
            // argument, one with it.
            MethodInfo m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
            if (m == null) continue;
            // The argument text is converted to the parameter's type, so "3" becomes an int 3 for
            // an int parameter.
            m.Invoke(c, arg == null ? null : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) });
            return;
        }
        throw new ArgumentException("no method " + method + " on " + objectName);
    }

    /// <summary>Each active object's name and position, each Text, Slider and Image, every prefs key.</summary>
    public static void Show(TextWriter o)
    {
        // Application.loadedLevel is the build index, which indexes names as in Start.
        o.WriteLine("scene " + Scenes.names[Application.loadedLevel] + " at " + (Host.time).ToString("F2", CultureInfo.InvariantCulture) + " s");
        // Objects made into prefabs are no longer in Host.objects, so they are never listed.
        foreach (GameObject g in Host.objects.Where(x => x.activeInHierarchy))
        {
            RectTransform rect = g.transform as RectTransform;
            o.WriteLine("  " + g.name + " " + g.transform.position + " rot " + g.transform.rotation.eulerAngles + (rect != null ? " anchor " + rect.anchorMin : ""));
            foreach (Text t in g.components.OfType<Text>()) o.WriteLine("    text \"" + t.text + "\"");
            foreach (Slider s in g.components.OfType<Slider>()) o.WriteLine("    slider " + s.value.ToString("F3", CultureInfo.InvariantCulture));
            foreach (Image i in g.components.OfType<Image>())
                o.WriteLine("    image " + (i.enabled ? "on" : "off") + " " + i.color + (i.sprite != null ? " " + i.sprite.name : ""));
        }
        foreach (KeyValuePair<string, object> p in PlayerPrefs.values) o.WriteLine("  pref " + p.Key + " = " + p.Value);
    }
}
