/*
 * Plays each feature of the game through typed commands and checks the printed screen, the sounds
 * and the scene objects. The features are the title menu and its screens, volume, starting a game,
 * flight, shooting and chunk generation. They also include towing, launching and delivering
 * capsules, enemies, deaths and game over, game speed and audio. Each test starts from the fresh
 * scene that the base class builds. Most begin with a game already started, or with the ship
 * already flown off the base.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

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
    public void MenuShowsOneScreenAtATimeMarksHoveredLabelsAndQuits()
    {
        string shown = Play("click Options\nshow");
        Assert.Contains("Music: 1", shown);
        Assert.DoesNotContain("Play: Play", shown);
        shown = Play("click Back\nclick HowToPlay\nshow");
        Assert.Contains("Controls: ", shown);
        Assert.DoesNotContain("Music:", shown);
        // Hovering is expected to prefix the label with an underscore, and leaving is expected to
        // remove it.
        Assert.Contains("Play: _Play\n", Play("click Back\nhover Play\nhover Play\nshow"));
        Assert.Contains("Play: Play\n", Play("leave Play\nshow"));
        // After Quit, the title menu is expected to be gone from the printed screen.
        Assert.DoesNotContain("Play: Play", Play("click Quit\nshow"));
    }

    [Fact]
    public void VolumeSlidersSetTheirSources()
    {
        Play("click Options\nmusic 0.25\nsound 0.5");
        Assert.Equal(0.25f, scene.audio.musicSource.volume);
        Assert.Equal(0.5f, scene.audio.soundSource.volume);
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
        // GO! stays shown at least 1.9 seconds into the game and is gone by 2.1; the game speed
        // test below scales this window.
        Assert.Contains("GO: GO!", Play("wait 1.9\nshow"));
        Assert.DoesNotContain("GO: GO!", Play("wait 0.2\nshow"));
    }

    [Fact]
    public void FlyingIsCappedAndSlowerWhenTowingFacingTheCursorWithTheCamera()
    {
        Play("click Play\naim 640 720\nmove 1 0\nwait 1");
        // One second of thrust to the right is expected to carry the ship 4.5 to 5 units, its
        // capped speed.
        Assert.InRange(Ship.x, 4.5f, 5f);
        // Aiming at screen point 640,720 is expected to turn the ship to face +y, at about 90
        // degrees.
        Assert.InRange(scene.player.transform.rotation.eulerAngles.z, 89, 92);
        // The camera follows the ship's x exactly.
        Assert.Equal(Ship.x, Camera.main.transform.position.x);
        Tow();
        float from = Ship.x;
        Play("wait 1");
        // The same second of flight while towing a capsule gives only 3.8 to 4.5 units.
        Assert.InRange(Ship.x - from, 3.8f, 4.5f);
    }

    [Fact]
    public void ShootingFiresAlongTheFacingAndBulletsHurtAndKillEnemies()
    {
        Play(FlyOffBase + "\naim 640 720\nshoot\nwait 0.1");
        BulletScript bullet = Object.FindObjectsOfType<BulletScript>().Single();
        // Fired after aiming upward, the bullet is expected to point at 90 degrees and to be above
        // the ship already.
        Assert.Equal(90, bullet.transform.rotation.eulerAngles.z, 1);
        Assert.True(bullet.transform.position.y > 0.5f);
        Play("wait 1.3");
        // The bullet is still alive 1.4 seconds after firing (0.1 plus 1.3) and is gone by 1.6.
        Assert.True(bullet != null);
        Play("wait 0.2");
        Assert.True(bullet == null);
        Enemy enemy = Spawn(scene.enemyPrefabs[0], Ship + new Vector3(0, 3));
        Play("shoot\nwait 0.4");
        // The enemy 3 units above is expected to be down to 10 health after one hit and to die
        // after two more.
        Assert.Equal(10, enemy.health);
        Play("shoot\nwait 0.1\nshoot\nwait 0.4");
        Assert.True(enemy == null);
        Assert.True(scene.enemyDeath.isPlaying);
        // enemy == null holds through the overloaded operator once the enemy is destroyed, but its
        // fields stay readable, so its colour can still be compared with the death effect's.
        Assert.Equal(enemy.defaultColor, scene.enemyDeath.startColor);
    }

    [Fact]
    public void ExploringMakesChunksAroundTheShipAndTurnsFarOnesOff()
    {
        Play("click Play");
        scene.player.transform.position = new Vector3(13, 0);
        Play("wait 0.1");
        scene.player.transform.position = new Vector3(26, 0);
        Assert.Contains("Location: 2,0", Play("wait 0.1\nshow"));
        Assert.NotNull(scene.chunks.GetChunkAt(3, 0));
        // Chunk -1,0 lies three columns behind chunk 2,0 and is expected to be switched off, while
        // chunk 0,0, two behind, stays on.
        Assert.False(scene.chunks.GetChunkAt(-1, 0).gameObject.activeSelf);
        Assert.True(scene.chunks.GetChunkAt(0, 0).gameObject.activeSelf);
        // Inactive chunks are included in this scan. Base chunks are expected exactly where x
        // equals y and is a multiple of 3, such as 0,0, 3,3 and -3,-3.
        foreach (Chunk chunk in scene.space.GetComponentsInChildren<Chunk>(true))
            Assert.Equal(chunk.x == chunk.y && chunk.x % 3 == 0, chunk.chunkType == Chunk.ChunkType.Base);
    }

    [Fact]
    public void RescueHangsCapsulesOnFreeChainsUntilAllAreFull()
    {
        Play(FlyOffBase);
        // The first four capsules go to chains 0 to 3 in order, each parented to its chain's
        // target.
        for (int i = 0; i < 4; i++)
            Assert.Same(scene.player.chains[i].target, Tow().transform.parent);
        Capsule left = Tow();
        // Play with no commands runs nothing, but it returns what the fifth capsule's frame
        // printed.
        Assert.Contains("No room!", Play(""));
        Assert.False(left.collected);
        Assert.Equal(4, scene.player.capsules.Count);
    }

    [Fact]
    public void LaunchSendsTheOldestCapsuleForwardArmedAndItHurtsEnemies()
    {
        Play(FlyOffBase);
        Capsule oldest = Tow();
        Capsule second = Tow();
        Enemy enemy = Spawn(scene.enemyPrefabs[1], Ship + new Vector3(2.5f, 0));
        Play("launch\nwait 0.1");
        Assert.True(oldest.armed);
        Assert.False(oldest.collectable);
        // Launch takes the oldest capsule, leaving only the second in the list.
        Assert.Equal(new[] { second }, scene.player.capsules);
        Play("wait 0.6");
        Assert.True(oldest == null);
        // The enemy from prefab 1 is expected to start with 30 health and to lose 25 to the armed
        // capsule.
        Assert.Equal(30 - 25, enemy.health);
    }

    [Fact]
    public void DeliveryCountsCapsulesRaisesTheLevelAndTheHomeArrowPointsBack()
    {
        Play(FlyOffBase);
        Capsule towed = Tow();
        // Flying left back over the base is expected to deliver the towed capsule and to make that
        // base the respawn point.
        Assert.Contains("Collected: 1", Play("aim 0 360\nmove -1 0\nwait 1.5\nmove 0 0\nshow"));
        Assert.Same(scene.chunks.GetChunkAt(0, 0).GetComponentInChildren<SafeBase>(), scene.player.respawnLocation);
        Play("wait 1.5");
        Assert.True(towed == null);
        for (int i = 0; i < 9; i++)
            Spawn(scene.capsulePrefab, Vector3.zero);
        // The one capsule delivered and the nine spawned on the base make 10 collected. This is
        // expected to play the evolved sound and switch GetEnemy to prefab 1.
        Assert.Contains("sound: EnemyEvolved", Play("wait 0.1"));
        Assert.Same(scene.enemyPrefabs[1], scene.manager.GetEnemy());
        scene.player.transform.position = new Vector3(12, 0);
        Assert.Contains("home arrow: 90°", Play("wait 0.1\nshow"));
    }

    [Fact]
    public void EnemiesChaseTheShipEatCapsulesAndDieOnBases()
    {
        Play(FlyOffBase);
        Enemy hunter = Spawn(scene.enemyPrefabs[0], Ship + new Vector3(2.5f, 0));
        Capsule food = Spawn(scene.capsulePrefab, Ship + new Vector3(-2, 3.3f));
        Enemy eater = Spawn(scene.enemyPrefabs[0], Ship + new Vector3(-4, 3.3f));
        Enemy doomed = Spawn(scene.enemyPrefabs[0], new Vector3(0, 1.8f));
        Play("wait 1");
        // The hunter starts 2.5 units ahead and is expected to close in to about 1.5 units rather
        // than reach the ship. The enemy spawned on the base at 0,1.8 is expected to die.
        Assert.InRange(hunter.transform.position.x - Ship.x, 1.4f, 1.6f);
        Assert.True(doomed == null);
        Play("wait 1.5");
        Assert.True(food == null);
        // The eater is expected to reach the capsule 2 units nearer the ship and to end at 15
        // health after eating it.
        Assert.Equal(15, eater.health);
    }

    [Fact]
    public void DeathDropsCapsulesCostsLivesAndTheLastEndsTheGame()
    {
        Play(FlyOffBase);
        Capsule towed = Tow();
        Spawn(scene.capsulePrefab, Vector3.zero);
        Spawn(scene.enemyPrefabs[0], Ship);
        string shown = Play("wait 0.05\nshow");
        // One touch costs a life (3 to 2) and drops the towed capsule into space, while the
        // capsule spawned at 0,0 counts as collected.
        Assert.Contains("lives: 2", shown);
        Assert.Contains("Collected: 1", shown);
        Assert.Same(scene.space, towed.transform.parent);
        Assert.Empty(scene.player.capsules);
        shown = Play("wait 3\nshow");
        // Three seconds later, the ship is expected back at 0,0 with GO! shown again.
        Assert.Contains("GO: GO!", shown);
        Assert.Contains("Player (Player) at 0, 0", shown);
        Spawn(scene.enemyPrefabs[0], Ship);
        Play("wait 3.1");
        Spawn(scene.enemyPrefabs[0], Ship);
        // The next two touches use up the last lives. GAME OVER shows, then after 2.5 seconds the
        // title returns with the chunks and the count cleared.
        Assert.Contains("GameOver: GAME OVER", Play("wait 1.6\nshow"));
        Assert.Contains("Play: Play", Play("wait 2.5\nshow"));
        Assert.Null(scene.chunks.GetChunkAt(0, 0));
        Assert.Equal(0, scene.manager.capsulesCollected);
    }

    [Fact]
    public void GameSpeedScalesMotionAndTimersAndZeroFreezesThem()
    {
        Play("click Play");
        LDTime.Instance.gameSpeed = 0;
        string shown = Play("move 1 0\nwait 3\nshow");
        // At speed 0, neither the ship nor the GO! timer moves during 3 seconds.
        Assert.Contains("Player (Player) at 0, 0", shown);
        Assert.Contains("GO: GO!", shown);
        LDTime.Instance.gameSpeed = 0.5f;
        // At half speed, the GO! window of 1.9 to 2.1 game seconds becomes 3.8 to 4.2 real
        // seconds, so GO! is still shown at 3.5 and gone at 4.1.
        Assert.Contains("GO: GO!", Play("move 0 0\nwait 3.5\nshow"));
        Assert.DoesNotContain("GO: GO!", Play("wait 0.6\nshow"));
    }

    [Fact]
    public void AudioPlaysEffectsAndTracksAndKeepsTheTrackForAMissingOne()
    {
        Play("");
        scene.audio.PlaySfx(Audio.AudioFile.CapsuleEatten);
        scene.audio.PlayTrack(1);
        scene.audio.PlayTrack(2);
        // Messages print in call order, and the missing track 2 leaves the game track loaded.
        Assert.Equal("sound: CapsuleEatten\nmusic: game\nTrack 2 not found.\n", Play(""));
        Assert.Equal("game", scene.audio.musicSource.clip.name);
    }
}
