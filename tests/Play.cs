using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a scene as the example does, from a prefs file of the given lines, and drives it
/// with the example's input commands.</summary>
static class Play
{
    public static readonly List<string> logs = new List<string>();
    public static string prefsFile;

    public static void Start(string scene, string prefs = "")
    {
        prefsFile = Path.GetTempFileName();
        File.WriteAllText(prefsFile, prefs);
        Restart(scene);
    }

    /// <summary>The next run of the program, with the same prefs file.</summary>
    public static void Restart(string scene)
    {
        logs.Clear();
        Host.log = logs.Add;
        Program.Start(scene, prefsFile, 1);
    }

    public static void Run(params string[] commands)
    {
        foreach (string c in commands) Program.Execute(c);
        Assert.Empty(Host.errors);
    }

    public static GameObject Find(string name) { return Host.Find(name); }

    public static T Get<T>(string name) { return Host.Find(name).GetComponent<T>(); }

    public static bool Active(string name) { return Host.Find(name).activeInHierarchy; }

    public static string SampleFile(int count, Func<float, string> line)
    {
        string file = Path.GetTempFileName();
        string[] lines = new string[count];
        for (int i = 0; i < count; i++) lines[i] = line(i * 0.02f);
        File.WriteAllLines(file, lines);
        return file;
    }

    /// <summary>A walk: a vertical and a forward swing twice a second.</summary>
    public static string Walk(int count)
    {
        return SampleFile(count, t => FormattableString.Invariant($"0 {0.2 * Math.Sin(4 * Math.PI * t)} {0.15 * Math.Cos(4 * Math.PI * t)}"));
    }
}
