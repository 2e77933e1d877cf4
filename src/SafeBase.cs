using UnityEngine;

public class SafeBase : MonoBehaviour
{
  // Start is called before the first frame update
  void Start()
  {
    
  }

  // Update is called once per frame
  void Update()
  {
    
  }

  /// <summary>
  /// Delivering a capsule disables its collider so it cannot trigger again, then parents it to this
  /// base.
  /// </summary>
  void OnTriggerEnter2D(Collider2D collider)
  {
    switch(collider.tag)
    {
      case "RescueElement":
        
        collider.enabled = false;
        Capsule capsule = collider.GetComponent<Capsule>();
        capsule.OnCollect();
        capsule.transform.SetParent(transform);
        LDGameManager.Instance.OnCapsuleCollect(capsule);
        
        break;
    }
  }
}
