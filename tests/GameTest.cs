using System;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;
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

    protected T Spawn<T>(T prefab, Vector3 at) where T : Object
        => Object.Instantiate(prefab, at, Quaternion.identity, scene.space);

    /// <summary>Enemies touch the ship until the game is over and back at the title.</summary>
    protected void LoseAllLives()
    {
        for (int i = 0; i < 5 && scene.game.activeSelf; i++)
        {
            Spawn(scene.enemyPrefabs[0], scene.player.transform.position);
            Play("wait 4.1");
        }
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
