/*
 * Checks rules that the feature tests depend on. Several enemies touching together cost one life,
 * and a launched capsule has a cool-down. GetEnemy keeps working past the last level. Chunk
 * generation makes unique cells with two-way neighbour links, and a duplicated time or manager
 * object leaves the first instance in charge.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Rules and branches that the jobs rest on.</summary>
public class RuleTests : GameTest
{
    [Fact]
    public void EnemiesTouchingTheShipTogetherCostOneLife()
    {
        Play(FlyOffBase);
        Spawn(scene.enemyPrefabs[0], Ship);
        // The second enemy, 0.3 units off, touches in the same frame, yet lives drop only from 3
        // to 2.
        Spawn(scene.enemyPrefabs[0], Ship + new Vector3(0.3f, 0));
        Assert.Contains("lives: 2", Play("wait 0.1\nshow"));
    }

    [Fact]
    public void ALaunchedCapsuleIsCollectableAndUnarmedWhenItsCoolDownEnds()
    {
        Play(FlyOffBase);
        Capsule capsule = Tow();
        // The cool-down ends between 2.9 and 3.1 seconds after the launch, when the capsule turns
        // collectable and unarmed.
        Play("launch\nwait 2.9");
        Assert.True(capsule.armed);
        Play("wait 0.2");
        Assert.True(capsule.collectable);
        Assert.False(capsule.armed);
    }

    [Fact]
    public void GetEnemyKeepsTheStrongestEnemyPastTheLastLevel()
    {
        Play("click Play");
        for (int i = 0; i < 30; i++)
            Spawn(scene.capsulePrefab, Vector3.zero);
        Play("wait 0.1");
        Assert.Equal(30, scene.manager.capsulesCollected);
        Assert.Same(scene.enemyPrefabs[2], scene.manager.GetEnemy());
    }

    [Fact]
    public void GenerateSurroundingMakesEachCellOnceAndLinksNeighboursBothWays()
    {
        Play("click Play");
        scene.player.transform.position = new Vector3(13, 7.5f);
        Play("wait 0.1");
        Chunk[] made = scene.space.GetComponentsInChildren<Chunk>(true);
        // The count of distinct coordinates equals the number of chunks only if no cell was made
        // twice.
        Assert.Equal(made.Length, made.Select(c => (c.x, c.y)).Distinct().Count());
        foreach (Chunk c in made)
        {
            // Each link must point back to this chunk; a missing neighbour is allowed.
            Assert.True(!c.up || c.up.down == c);
            Assert.True(!c.down || c.down.up == c);
            Assert.True(!c.left || c.left.right == c);
            Assert.True(!c.right || c.right.left == c);
        }
    }

    [Fact]
    public void ASecondTimeOrManagerLeavesTheFirstInCharge()
    {
        LDTime time = LDTime.Instance;
        Spawn(time.gameObject, Vector3.zero);
        Spawn(scene.manager.gameObject, Vector3.zero);
        Play("click Play\nwait 0.1");
        Assert.Same(time, LDTime.Instance);
        Assert.Same(scene.manager, LDGameManager.Instance);
    }
}
