using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts a scene through the host and runs its commands, keeping every line it prints.
/// </summary>
static class Game
{
    public static readonly List<string> Log = new List<string>();

    public static void Start(int scene)
    {
        Log.Clear();
        Engine.Print = Log.Add;
        Screen.SetResolution(1920, 1080, false);
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        Shell.Start(scene);
    }

    public static void Run(params string[] commands)
    {
        foreach (string command in commands) Shell.Run(command);
    }

    public static GameObject Find(string name) => Shell.Find(name);

    public static T Get<T>(string name) => Find(name).GetComponent<T>();

    public static int Line(string text) => Log.IndexOf(text);
}
