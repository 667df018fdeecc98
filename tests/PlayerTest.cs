using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A new game in the Player, with its own PlayerPrefs file; Run types commands and returns what was printed.
/// </summary>
public abstract class PlayerTest
{
    readonly StringWriter output = new StringWriter();

    protected PlayerTest()
    {
        System.Console.SetOut(output);
        Player.Start(Path.GetTempFileName());
    }

    protected string Run(params string[] commands)
    {
        output.GetStringBuilder().Clear();
        foreach (string command in commands)
        {
            Player.Execute(command);
        }
        Assert.DoesNotContain("error", output.ToString());
        return output.ToString();
    }

    /// <summary>
    /// Starts the level in the ingame scene and runs its first frames.
    /// </summary>
    protected CarParkGameRule Play(int level)
    {
        Main.Sington().GetUserData().nowlevel = level;
        Run("load ingame", "wait 0.1");
        return CarParkGameRule.instanse;
    }

    protected static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    protected static T The<T>()
    {
        return Object.FindObjectsOfType<T>().First();
    }
}
