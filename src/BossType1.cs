/*
 * Runs a multi-part boss that drifts, flashes when hurt and loses one body part each time its
 * health runs out. Bullets and capsules that reach it reduce its health. OnDamage then either
 * plays a hit sound or strips the last remaining part, refilling health, until no parts are left
 * and the boss itself is destroyed.
 */
using UnityEngine;

public class BossType1 : MonoBehaviour
{
    [SerializeField]
    SpriteRenderer _colorBody;
    [SerializeField]
    Color _startColor;
    [SerializeField]
    Color _hurtColor;

    [SerializeField]
    GameObject[] _bodyParts;

    float _hurtTimer;
    public float health = 15;
    Vector3 _velocity = new Vector3();
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        transform.position += _velocity * Time.deltaTime * LDTime.Instance.gameSpeed;
        // Damping is applied per frame, not per second, so velocity decays faster at higher frame
        // rates.
        _velocity *= 0.98f;

        if(_hurtTimer > 0)
        {
            _hurtTimer -= Time.deltaTime * LDTime.Instance.gameSpeed;
            // _hurtTimer starts at 1 and counts down, so the colour fades from _hurtColor back to
            // _startColor over one second of game time.
            _colorBody.color = Color.Lerp(_startColor, _hurtColor, _hurtTimer / 1f);
        }
    }
    /// <summary>
    /// A capsule costs 100 health, far more than a bullet's default damage of 5.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collider)
    {
        switch (collider.tag)
        {
            case "PlayerBullet":
                BulletScript bullet = collider.GetComponent<BulletScript>();
                health -= bullet.damage;
                Destroy(collider.gameObject);
                OnDamage();
                break;
            case "RescueElement":
                Capsule cap = collider.GetComponent<Capsule>();
                cap.OnEatten();
                if(!cap.collectable)
                {
                    print("Player just launched it");
                }
                LDGameManager.Instance.player.OnCapsuleEatten(cap);
                LDAudioManager.Instance.PlaySfx(Audio.AudioFile.CapsuleEatten);
                LDAudioManager.Instance.PlaySfx(Audio.AudioFile.EnemyHit);
                Destroy(collider.gameObject);
                health -= 100;
                OnDamage();
                break;
        }
    }

    /// <summary>
    /// Each time health reaches zero, the loop walks _bodyParts from the end and destroys the first
    /// non-null part, then refills health to 200 and returns. Only when every slot is null does the
    /// boss object go. For example, with three parts the boss must be emptied four times: the
    /// default 15 and then 200 three times.
    /// </summary>
    void OnDamage()
    {
        _hurtTimer = 1;

        if(health <= 0)
        {
            LDAudioManager.Instance.PlaySfx(Audio.AudioFile.EnemyDestroy);
            for (int i = _bodyParts.Length - 1; i >= 0; i--)
            {
                if(_bodyParts[i] != null)
                {
                    Destroy(_bodyParts[i].gameObject);
                    _bodyParts[i] = null;
                    health = 200;
                    return;
                }
            }
            Destroy(gameObject);
        }
        else
            LDAudioManager.Instance.PlaySfx(Audio.AudioFile.EnemyHit);
    }
}
