/*
 * Steers a boss toward the player. Each frame it turns its rigidbody to face the player and pushes
 * it along the offset between them, scaled by frame time and game speed.
 */
using UnityEngine;

public class BossAI : MonoBehaviour
{
    [SerializeField]
    float _travelSpeed = 30;

    [SerializeField]
    GameObject[] _tail;

    [SerializeField]
    Rigidbody2D _rigidbody;
    private void Start()
    {
        
    }

    private void Update()
    {
        if (LDGameManager.Instance.player.isActiveAndEnabled)
        {
            Vector3 dir = LDGameManager.Instance.player.transform.position - transform.position;
            float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            _rigidbody.rotation = angle;

            // The offset is not normalised, so the push grows with distance. While the player is
            // inactive, the else branch pushes along the boss's own position, away from the world
            // origin.
            _rigidbody.AddForce(dir * Time.deltaTime * LDTime.Instance.gameSpeed * _travelSpeed);
        }
        else
            _rigidbody.AddForce(transform.position * Time.deltaTime * LDTime.Instance.gameSpeed * 100);
    }
}
