using UnityEngine;

public class LDTime : MonoBehaviour
{
    public static LDTime Instance;
    public float gameSpeed = 1;
    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
    }

    private void OnEnable()
    {
        // Re-enabling reclaims the static Instance when no other LDTime holds it.
        if (Instance == null)
            Instance = this;
    }
    void Update()
    {

    }
}
