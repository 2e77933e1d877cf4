/*
 * Drives a basic enemy: it drifts with decaying velocity, spins its body, and flashes when hurt.
 * Each frame it re-parents itself to whichever chunk contains it. Bullets, capsules and bases
 * damage it through OnTriggerEnter2D. OnHurt either plays a hit sound or reports the death to
 * LDGameManager and destroys the enemy.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    [SerializeField]
    Transform _animationBody;
    [SerializeField]
    SpriteRenderer _colorBody;
    [SerializeField]
    Color _startColor;
    [SerializeField]
    Color _hurtColor;

    [SerializeField]
    float _travelSpeed = 1;

    float _hurtTimer;

    public Color defaultColor { get { return _startColor; } }
    public float health = 15;
    Vector3 _velocity = new Vector3();
    // Start is called before the first frame update
    void Start()
    {
        // The integer Random.Range excludes 3, so the Animator gets 0, 1 or 2.
        int animation = Random.Range(0, 3);
        GetComponentInChildren<Animator>().SetInteger("animationNumber", animation);
    }

    // Update is called once per frame
    void Update()
    {
        transform.position += _velocity * Time.deltaTime * LDTime.Instance.gameSpeed;
        _velocity *= 0.98f;

        _animationBody.Rotate(0, 0, 90 * Time.deltaTime * LDTime.Instance.gameSpeed);

        if (_hurtTimer > 0)
        {
            _hurtTimer -= Time.deltaTime * LDTime.Instance.gameSpeed;
            _colorBody.color = Color.Lerp(_startColor, _hurtColor, _hurtTimer / 1f);
        }

        // Rounds to the cell whose centre is nearest, as the player's chunk location does.
        int x = Mathf.RoundToInt(transform.position.x / LDGameManager.Instance.playAreaWidth);
        int y = Mathf.RoundToInt(transform.position.y / LDGameManager.Instance.playAreaHeight);

        // Re-parenting makes the enemy belong to the chunk it has wandered into, so it is shown or
        // hidden with that chunk. Outside any created cell, it keeps its current parent.
        Chunk chunk = LDGameManager.Instance.chunkMananger.GetChunkAt(x, y);
        if (chunk != null)
        {
            transform.SetParent(chunk.transform);
        }
    }

    /// <summary>
    /// Sets the velocity that would reach the target in one frame, then clamps each axis to
    /// ±_travelSpeed. For example, a target 2 units to the right at 0.02 s per frame gives 100,
    /// clamped to 1 by default. The velocity still decays by 0.98 each frame in Update.
    /// </summary>
    public void FoundTarget(Transform target)
    {
        _velocity.x = target.position.x - transform.position.x;
        _velocity.y = target.position.y - transform.position.y;

        _velocity *= 1 / Time.deltaTime;
        if (_velocity.x > _travelSpeed)
            _velocity.x = _travelSpeed;

        if (_velocity.x < -_travelSpeed)
            _velocity.x = -_travelSpeed;

        if (_velocity.y > _travelSpeed)
            _velocity.y = _travelSpeed;

        if (_velocity.y < -_travelSpeed)
            _velocity.y = -_travelSpeed;
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        switch (collider.tag)
        {
            case "PlayerBullet":
                BulletScript bullet = collider.GetComponent<BulletScript>();
                health -= bullet.damage;
                Destroy(collider.gameObject);
                OnHurt();
                break;
            case "RescueElement":
                print("Yum!");
                Capsule cap = collider.GetComponent<Capsule>();
                // Only an armed capsule, one the player has just released, hurts the enemy. Any
                // capsule is still eaten, removed from the player and destroyed.
                if (cap.armed)
                {
                    health -= 25;
                    OnHurt();
                }
                cap.OnEatten();
                LDGameManager.Instance.player.OnCapsuleEatten(cap);
                LDAudioManager.Instance.PlaySfx(Audio.AudioFile.CapsuleEatten);
                Destroy(collider.gameObject);
                break;
            // Touching a base kills the enemy outright, whatever its health.
            case "Base":
                health = 0;
                OnHurt();
                break;
            default:
                print(collider.tag);
                print("Dude");
                break;
        }
    }

    /// <summary>
    /// Restarts the one-second hurt flash. At zero health, it triggers the death particles through
    /// LDGameManager before the object is destroyed.
    /// </summary>
    void OnHurt()
    {
        _hurtTimer = 1;

        if(health <= 0)
        {
            LDAudioManager.Instance.PlaySfx(Audio.AudioFile.EnemyDestroy);
            LDGameManager.Instance.OnEnemyDeath(this);
            Destroy(gameObject);
        }
        else
            LDAudioManager.Instance.PlaySfx(Audio.AudioFile.EnemyHit);
    }
}
