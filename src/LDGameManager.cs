/*
 * Runs a match from title screen to game over. It holds the shared Instance, lives, level, respawn
 * timing and the player's current chunk cell. Awake resets to the title screen, and StartGame
 * seeds the chunk grid. Each Update counts down respawns, tracks the player's cell for
 * ChunkMananger and refreshes the capsule UI. Player, Enemy and Capsule call back into
 * OnPlayerDeath, OnEnemyDeath, OnCapsuleCollect and UpdateCapsules.
 */
using System.Collections.Generic;
using UnityEngine;

public class LDGameManager : MonoBehaviour
{
    public static LDGameManager Instance;

    public Capsule capsulePrefab;
    public Enemy[] enemyPrefab;
    public Chunk chunkPrefab;
    public SafeBase basePrefab;

    [SerializeField]
    ParticleSystem _enemyDeath;

    [SerializeField]
    Player _player;

    [SerializeField]
    Transform _cameraTransform;

    [SerializeField]
    Transform _space;

    [SerializeField]
    GameUI _ui;

    [SerializeField]
    ChunkMananger _chunkManager;

    [SerializeField]
    Capsule[] _capsuleList;

    [SerializeField]
    GameObject _titleScreen;

    [SerializeField]
    GameObject _gameScene;

    [SerializeField]
    ParticleSystem _playerDeath;

    float _respawnTimer;

    public List<Chunk> chunks = new List<Chunk>();

    float _playAreaHeight = 7.5f;
    float _playAreaWidth = 13;
    float _speed = 0.125f;
    int _lives = 3;
    /// <summary>
    /// Seconds of game time between a death and the respawn or restart.
    /// </summary>
    float RESPAWNTIME = 3;

    Vector2 _playerChunkLocation = Vector2.zero;

    int _capsulesCollected;

    int _returnIndex = 0;

    int _gameLevel = 0;

    Audio.AudioFile[] collectSfx = new Audio.AudioFile[] { Audio.AudioFile.CapsuleReturn1, Audio.AudioFile.CapsuleReturn2, Audio.AudioFile.CapsuleReturn3, Audio.AudioFile.CapsuleReturn4,
                                                           Audio.AudioFile.CapsuleReturn5};
    BossType1 bossAPrefab;
    public Vector2 playerChunkLocation { get { return _playerChunkLocation; } }
    public Transform space { get { return _space; } }

    public int capsulesCollected { get { return _capsulesCollected; } }

    public float playAreaWidth { get { return _playAreaWidth; } }

    public float playAreaHeight { get { return _playAreaHeight; } }

    public ChunkMananger chunkMananger { get { return _chunkManager; } }

    public Player player { get { return _player;  } }
    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;

        // Restarting here means the game opens on the title screen. StartGame must then run to
        // build the chunks.
        RestartGame();
    }

    public void StartGame()
    {
        _gameScene.SetActive(true);
        _titleScreen.SetActive(false);
        SetupMatch();
    }

    void SetupMatch()
    {
        chunks = new List<Chunk>();
        // A fresh match starts from cell (0,0), which ChunkMananger always makes a base, and fills
        // the cells around it.
        Chunk startChunk = _chunkManager.CreateChunk(0, 0);
        _chunkManager.GenerateSurrounding(startChunk);
        UpdateCapsules();
        _ui.ShowGo();
    }
    private void OnEnable()
    {
        // Like Awake, OnEnable leaves Instance to the first manager, so a duplicate never takes it.
        if (Instance == null)
            Instance = this;
        _ui.OnUpdateLives(_lives);
    }

    // Update is called once per frame
    void Update()
    {
        // When the timer runs out, the player respawns if lives remain. Otherwise the whole game
        // resets to the title screen.
        if (_respawnTimer > 0)
        {
            _respawnTimer -= Time.deltaTime * LDTime.Instance.gameSpeed;
            if (_respawnTimer <= 0)
            {
                _playerDeath.gameObject.SetActive(false);
                if (_lives > 0)
                {
                    _ui.ShowGo();
                    _player.StartRespawn();
                }
                else
                    RestartGame();
            }
        }
        UpdateChunkLocation();
        UpdateCapsules();
    }

    void RestartGame()
    {
        _lives = 3;
        _ui.OnUpdateLives(_lives);
        _player.StartRespawn();
        _player.transform.position = Vector3.zero;
        _chunkManager.Clear();
        _gameScene.SetActive(false);
        _titleScreen.SetActive(true);
        _titleScreen.GetComponent<TitleScreen>().OnShowTitleScreen();
        _returnIndex = 0;
        _capsulesCollected = 0;
        _gameLevel = 0;
        // A local array that hides the field; it destroys the capsules' objects.
        Capsule[] _capsuleList = _space.GetComponentsInChildren<Capsule>();
        for(int i = _capsuleList.Length - 1; i >= 0; i--)
        {
            Destroy(_capsuleList[i].gameObject);
        }
        UpdateCapsules();
    }

    private void LateUpdate()
    {
        // Keeps the camera 10 units back along z, centred on the player, after all movement for
        // the frame.
        _cameraTransform.position = _player.transform.position + Vector3.forward * -10;
    }

    public void OnPlayerDeath()
    {
        // A death arriving while the respawn timer is still running is ignored, so the player
        // cannot lose two lives at once.
        if (_respawnTimer > 0)
            return;

        _playerDeath.gameObject.SetActive(true);
        _playerDeath.transform.position = _player.transform.position;
        _playerDeath.Play();
        _player.gameObject.SetActive(false);
        _lives--;
        _ui.OnUpdateLives(_lives);
        _respawnTimer = RESPAWNTIME;
        LDAudioManager.Instance.PlaySfx(Audio.AudioFile.DeathSound);
        if(_lives <= 0)
        {
            // On the last life, the timer gets one extra second, 4 in total. The game-over screen
            // appears at 1.5 seconds, well before RestartGame runs.
            _respawnTimer++;
            LDAudioManager.Instance.PlaySfx(Audio.AudioFile.GameOverMessage);
            _ui.Invoke("ShowGameOver", 1.5f);
        }
    }

    public void OnEnemyDeath(Enemy enemy)
    {
        _enemyDeath.transform.position = enemy.transform.position;
        _enemyDeath.startColor = enemy.defaultColor;
        _enemyDeath.Play();
    }

    public void OnCapsuleCollect(Capsule capsule)
    {
        _player.RemoveCapsule(capsule);
        _capsulesCollected++;

        // The index advances before playing, so the first capsule plays CapsuleReturn2 and the
        // sounds cycle through indexes 1, 2, 3, 4, 0.
        _returnIndex++;
        _returnIndex %= collectSfx.Length;
        LDAudioManager.Instance.PlaySfx(collectSfx[_returnIndex]);

        // Integer division raises the level every tenth capsule. The tenth capsule makes 10 / 10 =
        // 1, which exceeds level 0, so the evolve sound plays once per step.
        if (_gameLevel < _capsulesCollected / 10)
            LDAudioManager.Instance.PlaySfx(Audio.AudioFile.EnemyEvolved);

        _gameLevel = _capsulesCollected / 10;


    }

    public void UpdateCapsules()
    {
        // Passing true includes inactive capsules, so capsules inside disabled chunks still count
        // in the UI.
        _capsuleList = _space.GetComponentsInChildren<Capsule>(true);
        _ui.OnUpdateCapsules(_capsuleList);
    }

    void UpdateChunkLocation()
    {
        // The nearest chunk centre wins, so every chunk covers half a play area on each side.
        int newX = Mathf.RoundToInt(_player.transform.position.x / playAreaWidth);
        // For example, with a width of 13, x = 7 gives 7 / 13 ≈ 0.54, which rounds to cell 1.
        int newY = Mathf.RoundToInt(_player.transform.position.y / playAreaHeight);

        if (newX != _playerChunkLocation.x || newY != _playerChunkLocation.y)
        {
            _playerChunkLocation.x = newX;
            _playerChunkLocation.y = newY;
            _chunkManager.LocatePlayer();
            _ui.OnUpdateChunkLocation();
        }
    }

    public Enemy GetEnemy()
    {
        // Levels beyond the last prefab keep using the last one. With three prefabs, level 5 still
        // returns index 2.
        int index = _gameLevel >= enemyPrefab.Length ? enemyPrefab.Length - 1 : _gameLevel;
        return enemyPrefab[index];
    }
}
