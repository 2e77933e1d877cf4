/*
 * Builds the whole game scene in code and returns a Scene holding the parts the host reads and
 * drives. Each component's private or public fields are set by name through Engine.Set. Prefabs go
 * under an inactive root so that only their clones ever run. After them come the live objects:
 * audio, camera, chunk manager, title screens with sliders, the player with chains and HUD, and
 * the optional boss. The LDGameManager comes last, since its fields point at all of these. The
 * back-links from the chunk manager and HUD to the manager are set only once it exists.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: the scene that the Unity editor would hold, built in code with every serialized
/// field set. Prefabs are kept under an inactive "Prefabs" object, so they never wake.
/// </summary>
public class Scene
{
    public LDGameManager manager;
    public LDAudioManager audio;
    public TitleScreen title;
    public Slider music, sound;
    public GameObject game;
    public Transform space, homeArrow;
    public Player player;
    public GameUI hud;
    public GameObject[] lives;
    public ChunkMananger chunks;
    public ParticleSystem enemyDeath;
    public Capsule capsulePrefab;
    public Enemy[] enemyPrefabs;
    public BossType1 boss;

    static readonly Color White = new Color(1, 1, 1), Red = new Color(1, 0, 0), Clear = new Color(1, 1, 1, 0);

    public static Scene Build(int seed = 1, bool withBoss = false)
    {
        // Seeded before anything is built, so every later Random.Range draw follows the seed.
        Random.InitState(seed);
        var s = new Scene();
        Transform prefabs = Make("Prefabs").transform;
        // The inactive root means its children are never active in the hierarchy, so Engine never
        // wakes them. A clone copies the prefab's own activeSelf (true), so a clone made outside
        // this root is active and wakes at once.
        prefabs.gameObject.SetActive(false);

        GameObject bullet = Make("bullet", prefabs, "PlayerBullet");
        Collider(bullet, 0.1f, true);
        GameObject capsule = Make("capsule", prefabs, "RescueElement");
        s.capsulePrefab = Add<Capsule>(capsule, "_coolDownValue", 3f, "_defaultColor", White, "_armedColor", Red);
        capsule.AddComponent<SpriteRenderer>();
        Collider(capsule, 0.3f, true);
        s.enemyPrefabs = new Enemy[3];
        // Enemy i (0 to 2) gets colour (0, 1 - 0.4i, 0.4i), speed 1 + 0.5i and health 15(i + 1).
        // That gives green at speed 1 with 15 health, then (0, 0.6, 0.4) at 1.5 with 30, then (0,
        // 0.2, 0.8) at 2 with 45.
        for (int i = 0; i < 3; i++)
        {
            GameObject enemy = Make("enemy" + (i + 1), prefabs, "Enemy");
            GameObject body = Make("body", enemy.transform);
            body.AddComponent<Animator>();
            s.enemyPrefabs[i] = Add<Enemy>(enemy, "_animationBody", body.transform, "_colorBody", body.AddComponent<SpriteRenderer>(),
                "_startColor", new Color(0, 1 - i * 0.4f, i * 0.4f), "_hurtColor", Red, "_travelSpeed", 1 + i * 0.5f);
            s.enemyPrefabs[i].health = 15 * (i + 1);
            Add<SearchSystem>(enemy, "searchRadius", 3f, "_enemy", s.enemyPrefabs[i]);
            Collider(enemy, 0.5f, false);
        }
        GameObject safeBase = Make("base", prefabs, "Base");
        Collider(safeBase, 1.5f, true);
        Chunk chunk = Make("chunk", prefabs).AddComponent<Chunk>();
        chunk.capsulePrefab = s.capsulePrefab;
        // Chunks are given only the first enemy prefab; the manager below gets all three.
        chunk.enemyPrefab = s.enemyPrefabs[0];
        // The base's SafeBase is added here, and the manager later takes the same component from
        // chunk.basePrefab.
        chunk.basePrefab = safeBase.AddComponent<SafeBase>();

        Make("LDTime").AddComponent<LDTime>();
        GameObject audio = Make("LDAudioManager");
        s.audio = audio.AddComponent<LDAudioManager>();
        s.audio.musicSource = audio.AddComponent<AudioSource>();
        s.audio.soundSource = audio.AddComponent<AudioSource>();
        s.audio.musicTracks = new[] { new AudioClip { name = "title" }, new AudioClip { name = "game" } };
        // One effect per Audio.AudioFile name, in declaration order, each clip named after its
        // value and at volume 1. The stub AudioSource prints that name when the clip plays.
        s.audio.soundEffects = System.Enum.GetNames(typeof(Audio.AudioFile))
            .Select(n => new LDAudioFile { clip = new AudioClip { name = n }, volume = 1 }).ToArray();

        GameObject camera = Make("Camera");
        // At z -10, objects at z 0 lie ten units in front, and WorldToScreenPoint gives them z 10.
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        s.space = Make("Space").transform;
        s.chunks = Add<ChunkMananger>(Make("ChunkMananger"), "_chunkPrefab", chunk, "_space", s.space);
        s.enemyDeath = Make("EnemyDeath").AddComponent<ParticleSystem>();
        ParticleSystem playerDeath = Make("PlayerDeath").AddComponent<ParticleSystem>();
        // Left inactive, so it stays asleep until something activates it.
        playerDeath.gameObject.SetActive(false);

        GameObject title = Make("Title");
        // Labels come in pairs of object name and text, so the object HowToPlay shows "How to
        // Play". Program finds buttons by object name, so the command is click HowToPlay.
        Transform menu = Screen("Menu", title, "Play", "Play", "Options", "Options", "HowToPlay", "How to Play", "Quit", "Quit");
        Transform options = Screen("Options", title, "Back", "Back");
        s.music = Make("Music", options).AddComponent<Slider>();
        s.sound = Make("Sound", options).AddComponent<Slider>();
        Transform howToPlay = Screen("HowToPlay", title,
            "Controls", "Fly with the arrow keys, aim with the mouse, left click shoots, right click launches a capsule", "Back", "Back");
        // screens lists the three screens in the order menu, options, how to play.
        s.title = Add<TitleScreen>(title, "screens", new[] { menu, options, howToPlay }, "_musicSlider", s.music,
            "_soundSlider", s.sound, "_musicSource", s.audio.musicSource, "_soundSource", s.audio.soundSource);

        s.game = Make("Game");
        GameObject ship = Make("Player", s.game.transform, "Player");
        s.player = ship.AddComponent<Player>();
        s.player.capsules = new List<Capsule>();
        s.player.chains = new Chain[4];
        for (int i = 0; i < 4; i++)
        {
            Chain chain = s.player.chains[i] = Make("chain" + (i + 1), ship.transform).AddComponent<Chain>();
            chain.parentOject = ship.transform;
            chain.hinge = Make("hinge", chain.transform).transform;
            chain.target = Make("target", chain.hinge).transform;
            // Each chain's target sits 0.75 further back under its hinge: local x -0.75, -1.5,
            // -2.25 and -3.
            chain.target.localPosition = new Vector3(-0.75f * (i + 1), 0);
        }
        // bulletInstance is the BulletScript on the inactive bullet prefab, not a live bullet.
        Add<PlayerControls>(ship, "_player", s.player).bulletInstance = bullet.AddComponent<BulletScript>();
        Collider(ship, 0.5f, false);

        GameObject hud = Make("HUD", s.game.transform);
        s.homeArrow = Make("HomeArrow", hud.transform).transform;
        // Starts inactive, and Show prints the arrow only once it is active in the hierarchy.
        s.homeArrow.gameObject.SetActive(false);
        s.lives = new[] { Make("Life1", hud.transform), Make("Life2", hud.transform), Make("Life3", hud.transform) };
        TMP_Text remaining = Make("Remaining", hud.transform).AddComponent<TMP_Text>();
        TMP_Text collected = Make("Collected", hud.transform).AddComponent<TMP_Text>();
        TMP_Text location = Make("Location", hud.transform).AddComponent<TMP_Text>();
        location.text = "0,0";
        // Life1 to Life3 form the lives array, and Show counts the active ones.
        s.hud = Add<GameUI>(hud, "_player", s.player, "_miniMapLocator", s.homeArrow, "lives", s.lives,
            "_capsulesRemaining", remaining, "_collectedCapsules", collected, "_chunkLocation", location,
            "_goMessage", Message("GO", "GO!", hud), "_gameOver", Message("GameOver", "GAME OVER", hud));

        if (withBoss)
        {
            GameObject boss = Make("boss", s.game.transform, "Enemy");
            // The boss starts 15 units above the origin, with its tail links 1.5, 3 and 4.5 units
            // behind it along local x.
            boss.transform.position = new Vector3(0, 15);
            GameObject[] tail = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                tail[i] = Make("tail" + (i + 1), boss.transform);
                tail[i].transform.localPosition = new Vector3(-1.5f * (i + 1), 0);
            }
            // tail.ToArray() gives BossType1 and BossAI separate arrays over the same three
            // objects.
            s.boss = Add<BossType1>(boss, "_colorBody", boss.AddComponent<SpriteRenderer>(), "_startColor", White,
                "_hurtColor", Red, "_bodyParts", tail.ToArray());
            Add<BossAI>(boss, "_travelSpeed", 30f, "_tail", tail.ToArray(), "_rigidbody", boss.AddComponent<Rigidbody2D>());
            Collider(boss, 1, false);
        }

        // Made last, once every object its fields point at exists.
        s.manager = Make("LDGameManager").AddComponent<LDGameManager>();
        s.manager.capsulePrefab = s.capsulePrefab;
        s.manager.enemyPrefab = s.enemyPrefabs;
        s.manager.chunkPrefab = chunk;
        s.manager.basePrefab = chunk.basePrefab;
        // _titleScreen is the Title object and _gameScene the Game root; _capsuleList starts
        // empty.
        Set(s.manager, "_enemyDeath", s.enemyDeath, "_player", s.player, "_cameraTransform", camera.transform,
            "_space", s.space, "_ui", s.hud, "_chunkManager", s.chunks, "_capsuleList", new Capsule[0],
            "_titleScreen", title, "_gameScene", s.game, "_playerDeath", playerDeath);
        // The chunk manager and HUD get their link back to the manager only now that it exists.
        Set(s.chunks, "lDGameManager", s.manager);
        Set(s.hud, "lDGameManager", s.manager);
        return s;
    }

    static GameObject Make(string name, Transform parent = null, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent);
        return go;
    }

    static void Set(Object target, params object[] fields)
    {
        // Fields come in name, value pairs. An odd count throws IndexOutOfRangeException, and a
        // name that no class in the type's chain declares throws MissingFieldException from
        // Engine.Set.
        for (int i = 0; i < fields.Length; i += 2)
            Engine.Set(target, (string)fields[i], fields[i + 1]);
    }

    static T Add<T>(GameObject go, params object[] fields) where T : Component, new()
    {
        T component = go.AddComponent<T>();
        Set(component, fields);
        return component;
    }

    /// <summary>
    /// The stub collider is a circle. When two start to overlap, a pair with at least one trigger
    /// gets OnTriggerEnter2D, and any other pair gets OnCollisionEnter2D.
    /// </summary>
    static void Collider(GameObject go, float radius, bool trigger)
    {
        Collider2D collider = go.AddComponent<Collider2D>();
        collider.radius = radius;
        collider.isTrigger = trigger;
    }

    /// <summary>A title screen: pairs of label object name and label text.</summary>
    static Transform Screen(string name, GameObject title, params string[] labels)
    {
        Transform screen = Make(name, title.transform).transform;
        for (int i = 0; i < labels.Length; i += 2)
            Make(labels[i], screen).AddComponent<Text>().text = labels[i + 1];
        return screen;
    }

    /// <summary>
    /// An end message such as GO! or GAME OVER: a Text with a FadeGrow from White to Clear (white
    /// at zero alpha), left inactive until shown.
    /// </summary>
    static GameObject Message(string name, string text, GameObject hud)
    {
        GameObject message = Make(name, hud.transform);
        Text label = message.AddComponent<Text>();
        label.text = text;
        Add<FadeGrow>(message, "_startColor", White, "_endColor", Clear, "_goText", label);
        message.SetActive(false);
        return message;
    }
}
