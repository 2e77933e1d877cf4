/*
 * Checks that a game started after a game over begins like the first one. Capsules left in space
 * are destroyed. The ship and the location return to 0,0, even when a far base has become the
 * respawn point. The HUD shows three lives again.
 */
using UnityEngine;
using Xunit;

/// <summary>After a game over, the next game starts as the first did.</summary>
public class RestartTests : GameTest
{
    [Fact]
    public void CapsulesLeftInSpaceAreGoneAfterAGameOver()
    {
        Play(FlyOffBase);
        Capsule launched = Tow();
        Play("launch\nmove -1 0\nwait 1\nmove 0 0\nwait 1");
        LoseAllLives();
        Play("click Play\nwait 0.1");
        Assert.True(launched.gameObject == null);
    }

    [Fact]
    public void TheNextGameStartsAtTheOriginAfterAnotherBaseWasTouched()
    {
        Play("click Play");
        // Chunk 3,3 is a base chunk, so moving the ship onto it is expected to make it the respawn
        // point.
        Vector3 far = scene.chunks.CreateChunk(3, 3).transform.position;
        scene.player.transform.position = far;
        Play("wait 0.1");
        Assert.Equal(far, scene.player.respawnLocation.transform.position);
        LoseAllLives();
        string shown = Play("click Play\nwait 0.1\nshow");
        Assert.Contains("Player (Player) at 0, 0", shown);
        Assert.Contains("Location: 0,0", shown);
    }

    [Fact]
    public void TheHudShowsThreeLivesInTheNextGame()
    {
        Play("click Play");
        LoseAllLives();
        Assert.Contains("lives: 3", Play("click Play\nshow"));
    }
}
