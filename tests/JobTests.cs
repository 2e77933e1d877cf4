using Xunit;

/// <summary>One short test a job of the design, played as the player would.</summary>
public class JobTests : GameTest
{
    [Fact]
    public void StartShowsTheTitleWithItsMusicAndNoGame()
    {
        string shown = Play("show");
        Assert.Contains("music: title", shown);
        Assert.Contains("Play: Play", shown);
        Assert.DoesNotContain("lives:", shown);
        Assert.False(scene.game.activeSelf);
    }

    [Fact]
    public void PlayMakesTheWorldAroundChunkZeroAndFadesGo()
    {
        string shown = Play("click Play\nshow");
        Assert.Contains("music: game", shown);
        Assert.Contains("GO: GO!", shown);
        Assert.Contains("Location: 0,0", shown);
        Assert.Contains("base(Clone) (Base) at 0, 0", shown);
        Assert.DoesNotContain("Play: Play", shown);
        Assert.NotNull(scene.chunks.GetChunkAt(1, 0));
        Assert.NotNull(scene.chunks.GetChunkAt(-1, -1));
        Assert.Contains("GO: GO!", Play("wait 1.9\nshow"));
        Assert.DoesNotContain("GO: GO!", Play("wait 0.2\nshow"));
    }
}
