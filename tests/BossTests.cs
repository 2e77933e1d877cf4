/*
 * Tests a scene built with a boss. Once play starts, the boss is expected to turn toward the ship
 * and move down from 0,15. It should lose body parts as capsules are spawned on it, and be
 * destroyed only when none is left. FeedCapsules drops capsules on the boss one at a time, waiting
 * 0.05 seconds after each, so every capsule is handled in its own frames.
 */
using Xunit;

/// <summary>The boss that the example places at 0,15 with the argument `boss`.</summary>
public class BossTests : GameTest
{
    public BossTests() : base(boss: true) { }

    void FeedCapsules(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Spawn(scene.capsulePrefab, scene.boss.transform.position);
            Play("wait 0.05");
        }
    }

    [Fact]
    public void TheBossChasesTheShipAndShedsABodyPartAtZeroHealth()
    {
        Play("click Play\naim 640 720\nwait 0.1\nshoot\nwait 0.1");
        Assert.Equal(270, scene.boss.transform.rotation.eulerAngles.z, 1);
        Assert.True(scene.boss.transform.position.y < 15);
        Play("wait 1.2");
        Assert.Equal(10, scene.boss.health);
        FeedCapsules(1);
        Assert.Equal(200, scene.boss.health);
        Assert.Null(scene.boss.transform.Find("tail3"));
        Assert.NotNull(scene.boss.transform.Find("tail2"));
    }

    [Fact]
    public void TheBossIsDestroyedOnlyAfterItsLastBodyPart()
    {
        Play("click Play");
        FeedCapsules(5);
        Assert.True(scene.boss != null);
        Assert.Null(scene.boss.transform.Find("tail1"));
        FeedCapsules(2);
        Assert.True(scene.boss == null);
    }
}
