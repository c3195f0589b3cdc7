using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game on example's scene, as a player would, and plays it through typed commands.
/// </summary>
public abstract class Play : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    protected Program game;

    protected Play()
    {
        PlayerPrefs.DeleteAll();
        GameUI.useJoystick = true;
        Console.SetOut(output);
        game = new Program();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Printed();
    }

    // What the game printed since the last call.
    protected string Printed()
    {
        string text = output.ToString();
        output.GetStringBuilder().Clear();
        Assert.False(text.Contains("Exception"), text);
        return text;
    }

    protected void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            game.Run(line);
        }
    }

    protected static GameObject Find(string name)
    {
        return Engine.Roots.SelectMany(r => r.GetComponentsInChildren<Transform>()).Select(t => t.gameObject).FirstOrDefault(g => g.name == name);
    }

    protected static PlayerScript Player { get { return MapControll.Get().player; } }

    // Opens the grid and starts the level of the given box, up to the end of the fly-in.
    protected void StartLevel(int box)
    {
        Run("frames 2", "click Play", "click Season01", "frames 2", "click New Game Object " + box, "frames 160");
    }
}
