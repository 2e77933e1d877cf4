/*
 * A heads-up display that the game calls through public callbacks to show chunk location, capsule
 * counts, lives and the go and game-over messages. Every frame it also turns a minimap arrow
 * toward the player's respawn base, and it hides that arrow while the player is within 10 units of
 * the base.
 */
using UnityEngine;
using TMPro;

public class GameUI : MonoBehaviour
{
  [SerializeField]
  private LDGameManager  lDGameManager;
  [SerializeField]
  private Player         _player;
  [SerializeField]
  private Transform      _miniMapLocator;
  [SerializeField]
  private GameObject[]   lives;
  [SerializeField]
  private TMP_Text       _capsulesRemaining, _collectedCapsules, _chunkLocation;
  [SerializeField]
  private GameObject     _gameOver, _goMessage;

  // Start is called before the first frame update
  void Start()
  {
      
  }



  // Update is called once per frame
  void Update()
  {
    SetMinimapPoint();
  }

  void SetMinimapPoint()
  {
    if(_player == null || _player.respawnLocation == null)
      return;

    _miniMapLocator.gameObject.SetActive(Vector3.Distance(_player.transform.position, _player.respawnLocation.transform.position) >= 10.0f);

    // Converts radians to degrees; taking 90 degrees off aligns the arrow sprite, which points up
    // at zero rotation.
    float angle = Mathf.Rad2Deg * Mathf.Atan2(_player.respawnLocation.transform.position.y - _player.transform.position.y, _player.respawnLocation.transform.position.x - _player.transform.position.x);
    _miniMapLocator.rotation = Quaternion.Euler(0.0f, 0.0f, angle - 90.0f);
  }

  public void OnUpdateChunkLocation()
  {
    _chunkLocation.text = $"{lDGameManager.playerChunkLocation.x},{lDGameManager.playerChunkLocation.y}";
  }

  public void OnUpdateCapsules(Capsule[] capsules)
  {
    // The remaining count is the length of the array passed in, while the collected count is read
    // from the manager instead.
    _capsulesRemaining.text = capsules.Length.ToString();
    _collectedCapsules.text = lDGameManager.capsulesCollected.ToString();
  }

  public void OnUpdateLives(int lives)
  {
    for(int i = 0; i < this.lives.Length; i++)
    {
      // Shows only the first "lives" icons; for example, 2 lives with three icons keeps indices 0
      // and 1 active and hides index 2.
      this.lives[i].SetActive(lives > i);
    }
  }

  public void ShowGo()
  {
    LDAudioManager.Instance.PlaySfx(Audio.AudioFile.GoMessage);
    _goMessage.gameObject.SetActive(true);
  }

  public void ShowGameOver()
  {
    _gameOver.gameObject.SetActive(true);
  }
}
