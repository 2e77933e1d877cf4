using System;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The game keeps singletons and the engine one scene: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds the example's scene afresh, runs its first frame, and records what the game prints.</summary>
public abstract class GameTest : IDisposable
{
    /// <summary>Starts a game and flies the ship off the base at 0,0 to about 6,0, where it stops, facing right.</summary>
    protected const string FlyOffBase = "click Play\naim 1280 360\nmove 1 0\nwait 0.5\nmove 0 0\nwait 3";

    protected readonly Scene scene;
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest(bool boss = false)
    {
        Console.SetOut(output);
        Engine.Unload();
        scene = Scene.Build(1, boss);
        Engine.Frame();
    }

    public void Dispose()
    {
        Engine.Unload();
        Console.SetOut(console);
    }

    protected Vector3 Ship => scene.player.transform.position;

    protected T Spawn<T>(T prefab, Vector3 at) where T : Object
        => Object.Instantiate(prefab, at, Quaternion.identity, scene.space);

    /// <summary>A capsule that the ship has just touched.</summary>
    protected Capsule Tow()
    {
        Capsule capsule = Spawn(scene.capsulePrefab, Ship);
        Engine.Frame();
        return capsule;
    }

    /// <summary>Enemies touch the ship until the game is over and back at the title.</summary>
    protected void LoseAllLives()
    {
        for (int i = 0; i < 5 && scene.game.activeSelf; i++)
        {
            Spawn(scene.enemyPrefabs[0], Ship);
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
