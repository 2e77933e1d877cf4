/*
 * Fills one grid cell of the play area with content chosen by ChunkMananger: a safe base, one to
 * three enemies, or one to three capsules. Everything spawned is parented to the chunk, so
 * enabling or disabling the chunk's object shows or hides its contents with it. The
 * left/right/up/down links and x/y grid coordinates are written by ChunkMananger, not here.
 */
using UnityEngine;

[System.Serializable]
public class Chunk : MonoBehaviour
{
    public enum ChunkType
    {
        None, Rescues, Enemies, Base
    }
    public Enemy enemyPrefab;
    public Capsule capsulePrefab;
    public SafeBase basePrefab;

    public Chunk left;
    public Chunk right;
    public Chunk up;
    public Chunk down;
    public int x;
    public int y;

    ChunkType _chunkType;

    public ChunkType chunkType { get { return _chunkType; } }
    public void Reset()
    {
        
    }

    public void CreateChunk(ChunkType type)
    {
        _chunkType = type;

        // ChunkType.None falls through every case and spawns nothing.
        switch (_chunkType)
        {
            case ChunkType.Enemies:
                GenerateEnemies();
                break;
            case ChunkType.Rescues:
                GenerateCapsules();
                break;
            case ChunkType.Base:
                GenerateBase();
                break;
        }
    }

    void GenerateBase()
    {
        Instantiate(basePrefab, transform.position, Quaternion.Euler(0,0,0), transform);
    }

    void GenerateEnemies()
    {
        // The integer overload of Random.Range excludes its upper bound, so this yields 1, 2 or 3.
        int enemies = Random.Range(1, 4);
        Vector3 pos = transform.position;
        for(int i = 0; i < enemies; i++)
        {
            // The enemy prefab comes from LDGameManager.GetEnemy, which depends on the current
            // level, not from the enemyPrefab field. The integer x offset is one of -3 to 2, and
            // the float y offset lies between -1.5 and 1.5.
            Instantiate(LDGameManager.Instance.GetEnemy(), new Vector3(Random.Range(-3,3) + pos.x, Random.Range(-1.5f,1.5f) + pos.y, 0), Quaternion.Euler(0,0,0), transform);
        }
    }
    void GenerateCapsules()
    {
        int capsules = Random.Range(1, 4);
        Vector3 pos = transform.position;
        for (int i = 0; i < capsules; i++)
        {
            Instantiate(capsulePrefab, new Vector3(Random.Range(-3, 3) + pos.x, Random.Range(-1.5f, 1.5f) + pos.y, 0), Quaternion.Euler(0, 0, 0), transform);
        }
    }

}
