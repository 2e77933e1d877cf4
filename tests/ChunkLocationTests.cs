/*
 * Checks that positions near x 10 fall in chunk 1,0. For the ship, flown right for two seconds,
 * this is read from the printed location. For a spawned enemy, it is expected to be reparented
 * under that chunk's transform after one frame.
 */
using UnityEngine;
using Xunit;

/// <summary>A position belongs to the chunk whose centre is nearest.</summary>
public class ChunkLocationTests : GameTest
{
    [Fact]
    public void TheShipAtTenIsOverChunkOneZero()
    {
        string shown = Play("click Play\naim 1280 360\nmove 1 0\nwait 2\nshow");
        Assert.InRange(scene.player.transform.position.x, 6.6f, 12.9f);
        Assert.Contains("Location: 1,0", shown);
    }

    [Fact]
    public void AnEnemyAtTenBelongsToChunkOneZero()
    {
        Play("click Play");
        Enemy enemy = Spawn(scene.enemyPrefabs[0], new Vector3(10, 0));
        Play("wait 0.1");
        Assert.Same(scene.chunks.GetChunkAt(1, 0).transform, enemy.transform.parent);
    }
}
