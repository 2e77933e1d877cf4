using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Placeholder component with empty lifecycle methods.
/// </summary>
public class MenuButton : MonoBehaviour
{
  // Start is called before the first frame update
  void Start()
  {
    
  }

  // Update is called once per frame
  void Update()
  {
    
  }
}
