/*
 * Builds and manages the grid of chunks around the player. LDGameManager calls CreateChunk and
 * GenerateSurrounding to seed a match, then LocatePlayer whenever the player's cell changes. That
 * fills in nearby cells, links neighbours both ways, and activates only chunks near the player.
 * Every chunk created is kept in _chunkList, which GetChunkAt searches linearly and Clear empties.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChunkMananger : MonoBehaviour
{
    [SerializeField]
    Chunk _chunkPrefab;

    [SerializeField]
    Transform _space;

    [SerializeField]
    LDGameManager lDGameManager;

    /// <summary>
    /// Cooldown, in game time, for the capsule voice cue, so the cue does not repeat every time a
    /// rescue chunk is made.
    /// </summary>
    float _capsuleTimer;

    List<Chunk> _chunkList = new List<Chunk>();
    private void Update()
    {
        if(_capsuleTimer > 0)
        {
            _capsuleTimer -= Time.deltaTime * LDTime.Instance.gameSpeed;
        }
    }
    public Chunk CreateChunk(int x, int y)
    {
        // Cells are spaced one play area apart, so cell (2, -1) sits at world position (26, -7.5)
        // with the default 13 by 7.5 area.
        Chunk theChunk = Instantiate(_chunkPrefab, new Vector3(x * lDGameManager.playAreaWidth, y * lDGameManager.playAreaHeight, 0), Quaternion.identity, _space);
        _chunkList.Add(theChunk);
        theChunk.x = x;
        theChunk.y = y;

        // Diagonal cells whose index is a multiple of 3 become bases, such as (0,0), (3,3) and
        // (-3,-3). The starting cell is therefore always a base.
        if(x == y && x % 3 == 0)
        {
            theChunk.CreateChunk(Chunk.ChunkType.Base);
            return theChunk;
        }

        theChunk.CreateChunk(Random.Range(0f,1f) < 0.5f ? Chunk.ChunkType.Enemies : Chunk.ChunkType.Rescues);

        if(theChunk.chunkType == Chunk.ChunkType.Rescues && _capsuleTimer <= 0)
        {
            // The timer is at or below zero here, so adding 10 leaves at most ten seconds before
            // the cue can play again.
            _capsuleTimer += 10;
            LDAudioManager.Instance.PlaySfx(Audio.AudioFile.CapsuleVox);
        }

        return theChunk;
    }

    /// <summary>
    /// For each missing link, this reuses an existing chunk at that cell or creates one, then sets
    /// the link on both sides. Recursion into all four neighbours happens only when the source's x
    /// and y distances from the player's cell are equal and below 2. That means the player's cell
    /// or a diagonal neighbour. Starting from the player at (0,0), the call fills (0,±1) and
    /// (±1,0). Each of those then fills its own neighbours without recursing further, giving every
    /// cell within two steps.
    /// </summary>
    public void GenerateSurrounding(Chunk sourceChunk)
    {
        if (sourceChunk == null)
            return;

        // A null source returns at once, which lets the recursive calls pass unset links.
        Chunk newChunk = null;
        if (sourceChunk.up == null)
        {
            newChunk = GetChunkAt(sourceChunk.x, sourceChunk.y + 1);
            if (newChunk == null)
            {
                newChunk = CreateChunk(sourceChunk.x, sourceChunk.y + 1);
            }
            newChunk.down = sourceChunk;
            sourceChunk.up = newChunk;
        }

        if (sourceChunk.down == null)
        {
            newChunk = GetChunkAt(sourceChunk.x, sourceChunk.y - 1);
            if (newChunk == null)
            {
                newChunk = CreateChunk(sourceChunk.x, sourceChunk.y - 1);
            }
            newChunk.up = sourceChunk;
            sourceChunk.down = newChunk;
        }

        if (sourceChunk.left == null)
        {
            newChunk = GetChunkAt(sourceChunk.x - 1, sourceChunk.y);
            if (newChunk == null)
            {
                newChunk = CreateChunk(sourceChunk.x - 1, sourceChunk.y);
            }
            newChunk.right = sourceChunk;
            sourceChunk.left = newChunk;
        }

        if (sourceChunk.right == null)
        {
            newChunk = GetChunkAt(sourceChunk.x + 1, sourceChunk.y);
            if (newChunk == null)
            {
                newChunk = CreateChunk(sourceChunk.x + 1, sourceChunk.y);
            }
            newChunk.left = sourceChunk;
            sourceChunk.right = newChunk;
        }

        int deltaX = (int)Mathf.Abs(sourceChunk.x - lDGameManager.playerChunkLocation.x);
        int deltaY = (int)Mathf.Abs(sourceChunk.y - lDGameManager.playerChunkLocation.y);
        if(Mathf.Abs(deltaX - deltaY) < 1 && deltaX < 2 && deltaY < 2)
        {
            GenerateSurrounding(sourceChunk.left);
            GenerateSurrounding(sourceChunk.right);
            GenerateSurrounding(sourceChunk.up);
            GenerateSurrounding(sourceChunk.down);
        }
    }
    
    /// <summary>
    /// Both steps use the chunk at the player's current cell, so LDGameManager must update
    /// playerChunkLocation before calling this.
    /// </summary>
    public void LocatePlayer()
    {
        Chunk chunkAtPlayer = GetChunkAt((int)lDGameManager.playerChunkLocation.x, (int)lDGameManager.playerChunkLocation.y);
        GenerateSurrounding(chunkAtPlayer);
        CheckSurroundings(chunkAtPlayer);
    }

    void CheckSurroundings(Chunk currentLocation)
    {
        foreach (Chunk chunk in _chunkList)
        {
            if(currentLocation == chunk)
            {
                chunk.gameObject.SetActive(true);
                continue;
            }

            int deltaX = (int)Mathf.Abs(chunk.x - lDGameManager.playerChunkLocation.x);
            int deltaY = (int)Mathf.Abs(chunk.y - lDGameManager.playerChunkLocation.y);
            // When both distances are at most 2, their difference is too, so this keeps a 5 by 5
            // block around the player active. Chunks outside it are disabled along with their
            // children.
            chunk.gameObject.SetActive(Mathf.Abs(deltaX - deltaY) <= 2 && deltaX <= 2 && deltaY <= 2);
        }
    }

    public void Clear()
    {
        for(int i = _chunkList.Count - 1; i >= 0; i--)
        {
            // Walks backwards while destroying, then empties the list, so GetChunkAt finds nothing
            // afterwards.
            Destroy(_chunkList[i].gameObject);
        }
        _chunkList.Clear();
    }
    /// <summary>
    /// Returns the first chunk with matching coordinates, or null if that cell was never created.
    /// </summary>
    public Chunk GetChunkAt(int x, int y)
    {
        foreach (Chunk chunk in _chunkList)
        {
            if (chunk.x == x && chunk.y == y)
                return chunk;
        }
        return null;
    }
}
