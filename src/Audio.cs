/// <summary>
/// Names the sound effects; PlaySfx uses each value's integer position as an index into
/// LDAudioManager.soundEffects, so the order matters.
/// </summary>
public class Audio
{
public enum AudioFile
    {
        GoMessage, GameOverMessage, DeathSound, Shoot, CapsuleVox, CapsuleCollect1, CapsuleCollect2, CapsuleCollect3, CapsuleCollect4, CapsuleCollect5, EnemyHit, 
        CapsuleLaunched, CapsuleEatten, EnemyDestroy, CapsuleReturn1, CapsuleReturn2, CapsuleReturn3, CapsuleReturn4, CapsuleReturn5, EnemyEvolved, ButtonFx
    }
}
