using UnityEngine;

public class Chain : MonoBehaviour
{
    public Transform parentOject;
    public Transform target;
    public Transform hinge;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Keeps the hinge a quarter unit behind the parent along its facing direction.
        hinge.position = parentOject.transform.position + parentOject.transform.right * -.25f;
    }
}
