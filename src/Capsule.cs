/*
 * Tracks a rescue capsule through three states: free and collectable, armed after the player
 * releases it, and collected before it is destroyed. Update drifts it with decaying velocity and
 * counts the armed cooldown down in game time. When the cooldown ends, the capsule becomes
 * collectable again. Its destruction tells LDGameManager to refresh the capsule list shown in the
 * UI.
 */
using UnityEngine;

public class Capsule : MonoBehaviour
{
    public bool collected = false;
    public bool collectable = true;
    bool _armed = false;
    public Vector3 velocity = new Vector2();

    [SerializeField]
    float _coolDown;

    [SerializeField]
    float _coolDownValue = 3;

    [SerializeField]
    Color _defaultColor;
    [SerializeField]
    Color _armedColor;

    public bool armed { get { return _armed; } }

    private void Awake()
    {
        // Removes the "(Clone)" suffix that Instantiate adds, so spawned capsules keep the
        // prefab's name.
        name = name.Replace("(Clone)", string.Empty);
    }

    // Update is called once per frame
    void Update()
    {
        if (!collected)
        {
            transform.Rotate(0, 0, Time.deltaTime * 15 * LDTime.Instance.gameSpeed);
        }

        transform.position += velocity * Time.deltaTime * LDTime.Instance.gameSpeed;
        velocity *= 0.98f;

        // The cooldown only counts while positive. Release sets it to _coolDownValue (3 by
        // default), and reaching zero disarms the capsule.
        if (_coolDown >0)
        {
            _coolDown -= Time.deltaTime * LDTime.Instance.gameSpeed;
            if(_coolDown <= 0)
            {
                collectable = true;
                GetComponent<SpriteRenderer>().color = _defaultColor;
                _armed = false;
            }
        }
    }

    /// <summary>
    /// While armed and not collectable, a capsule that an Enemy eats costs that enemy 25 health.
    /// </summary>
    public void Release()
    {
        collected = false;
        collectable = false;
        _coolDown = _coolDownValue;
        transform.rotation = Quaternion.EulerRotation(0, 0, 0);
        _armed = true;
        GetComponent<SpriteRenderer>().color = _armedColor;
    }

    public void OnEatten()
    {

    }

    public void OnCollect()
    {
        velocity *= 0.5f;
        collectable = false;
        collected = false;
        _armed = false;
        GetComponent<SpriteRenderer>().color = _defaultColor;
        // Once collected, the capsule lingers for 1.5 seconds before being destroyed. Its
        // OnDestroy then updates the UI count.
        Destroy(gameObject, 1.5f);
    }   

    private void OnDestroy()
    {
        LDGameManager.Instance.UpdateCapsules();
    }
}
