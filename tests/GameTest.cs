using System;
using System.IO;
using UnityEngine;
using Xunit;

// The game keeps singletons and the engine one scene: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds the example's scene afresh, runs its first frame, and records what the game prints.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly Scene scene;
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Console.SetOut(output);
        Engine.Unload();
        scene = Scene.Build();
        Engine.Frame();
    }

    public void Dispose()
    {
        Engine.Unload();
        Console.SetOut(console);
    }

    /// <summary>Plays the commands as typed into the example; returns all printed since the last call.</summary>
    protected string Play(string commands)
    {
        Program.Run(scene, new StringReader(commands));
        string printed = output.ToString();
        output.GetStringBuilder().Clear();
        return printed;
    }
}
