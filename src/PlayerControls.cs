/*
 * Moves and aims the player's ship from input. It accumulates axis input into a clamped, decaying
 * velocity that slows with each carried capsule. It turns the ship toward the mouse, fires bullets
 * on left click, and releases a capsule on right click. Clear stops the drift, for example on
 * respawn.
 */
using UnityEngine;

public class PlayerControls : MonoBehaviour
{
    Vector3 _newMousePoint = new Vector3(0, 0);
    Vector3 _velocity = new Vector3(0, 0);
    public BulletScript bulletInstance;

    public KeyCode moveLeft;
    public KeyCode moveRight;
    public KeyCode moveUp;
    public KeyCode moveDown;

    [SerializeField]
    Player _player;
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        _velocity.x += Input.GetAxis("Horizontal");
        _velocity.y += Input.GetAxis("Vertical");

        // Each axis is clamped to ±5 units per second before scaling.
        if (_velocity.x > 5)
            _velocity.x = 5;

        if (_velocity.x < -5)
            _velocity.x = -5;

        if (_velocity.y > 5)
            _velocity.y = 5;

        if (_velocity.y < -5)
            _velocity.y = -5;


        // Every carried capsule removes 15% per frame. Two capsules multiply the velocity by 0.7,
        // on top of the usual 0.98 damping.
        if (_player.capsules.Count > 0)
            _velocity *= 1f - 0.15f * _player.capsules.Count;

        transform.position += _velocity * Time.deltaTime * LDTime.Instance.gameSpeed;
        _velocity *= 0.98f;

        _newMousePoint = Input.mousePosition;
        // The aim angle comes from the mouse offset in screen pixels relative to the ship's screen
        // position, so it follows the cursor whatever the camera's position.
        Vector3 screenPoint = Camera.main.WorldToScreenPoint(this.transform.position);
        _newMousePoint.x -= screenPoint.x;
        _newMousePoint.y -= screenPoint.y;

        float angle = Mathf.Atan2(_newMousePoint.y, _newMousePoint.x) * Mathf.Rad2Deg;
        this.transform.rotation = Quaternion.Euler(0, 0, angle);

        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            // The bullet takes the ship's rotation, so BulletScript's move along its right axis
            // sends it toward the cursor.
            Instantiate(bulletInstance, transform.position, transform.rotation, transform.parent);
            LDAudioManager.Instance.PlaySfx(Audio.AudioFile.Shoot);
        }

        if (Input.GetKeyDown(KeyCode.Mouse1) && _player.capsules.Count > 0)
        {
            _player.ReleaseCapsule();
        }
    }

    public void Clear()
    {
        _velocity = Vector2.zero;
    }
}
