/*
 * Each frame, searches a radius that grows by 1.25 units per capsule the player carries, so a
 * radius of 3 with two capsules gives 5.5. Every capsule found is passed to the enemy as a target,
 * and the search stops at the first player found. Colliders that share this object's tag are
 * skipped.
 */
using UnityEngine;

public class SearchSystem : MonoBehaviour
{
  Collider2D[] area;

  [SerializeField]
  private float searchRadius = 3.0f;
  [SerializeField]
  private Enemy _enemy;
  [SerializeField]
  private Player _player;


  // Start is called before the first frame update
  void Start()
  {
    _player = LDGameManager.Instance.player;
  }

  // Update is called once per frame
  void Update()
  {
    area = Physics2D.OverlapCircleAll(transform.position, searchRadius + _player.capsules.Count * 1.25f);

    foreach(Collider2D collider in area)
    {
      if(collider.tag == tag)
        continue;

      switch(collider.tag)
      {
        case "Player":
          _enemy.FoundTarget(collider.transform);
          return;

        case "RescueElement":
          _enemy.FoundTarget(collider.transform);
          continue;

        default:
          continue;

      }
    }
  }
}
