/*
 * Moves a bullet along its right axis at travelSpeed, scaled by game speed, and removes it 1.5
 * seconds after Start.
 */
using UnityEngine;

public class BulletScript : MonoBehaviour
{
    public float damage = 5;
    public float travelSpeed = 10f;
    void Start()
    {
        Destroy(gameObject, 1.5f);
    }

    // Update is called once per frame
    void Update()
    {
        transform.position += transform.right * LDTime.Instance.gameSpeed * Time.deltaTime * travelSpeed;
    }
}
