using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the example as a player does: its typed commands, and a look at the scene's objects.
/// </summary>
public static class Play
{
    public static Player Player => Find<Player>();

    public static void Level()
    {
        Time.timeScale = 1;
        Do("move 0 0", "look 0 0", "mouse 0 0", "release Run", "release Aim", "release Sprint");
        Program.Start();
        Do("click Play", "wait 0.05");
    }

    public static void Do(params string[] lines)
    {
        foreach (var line in lines)
        {
            Program.Run(line);
        }
    }

    /// <summary>Runs the lines and returns what they printed.</summary>
    public static string Printed(params string[] lines)
    {
        var output = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        Do(lines);
        Console.SetOut(output);
        return printed.ToString();
    }

    /// <summary>Puts the player at a point, as if it had walked there, and runs a frame.</summary>
    public static void At(float x, float z, float y = 0)
    {
        Player.transform.position = new Vector3(x, y, z);
        Do("wait 0.02");
    }

    public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindFirstObjectByType<T>();

    public static GameObject Named(string name) =>
        UnityEngine.Object.FindObjectsByType<Transform>(FindObjectsSortMode.None).Select(t => t.gameObject).FirstOrDefault(g => g.name == name);

    public static AudioSource Source(string clip) =>
        UnityEngine.Object.FindObjectsByType<AudioSource>(FindObjectsSortMode.None).First(s => s.clip?.name == clip);

    public static T Field<T>(object target, string field) => (T)Scenes.Field(target.GetType(), field).GetValue(target);
}
