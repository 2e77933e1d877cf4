/*
 * Handles the player's capsule pickups. Touching a collectable capsule attaches it to the first
 * chain target that has no child named capsule, records it in the capsules list and plays a
 * rotating collect sound. Touching a base stores it as the respawn point. Capsules leave the list
 * when launched, removed or eaten, and an enemy hit detaches them all before the death is
 * reported. StartRespawn then moves the player to the stored base, or to the origin if none was
 * stored.
 */
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour
{
  public Chain[]         chains;
  public List<Capsule>   capsules;

  private SafeBase     _safeBase;
  private int          _collectionIndex;
  private Audio.AudioFile[]  _collectionSong = { Audio.AudioFile.CapsuleCollect1, Audio.AudioFile.CapsuleCollect2,
                                           Audio.AudioFile.CapsuleCollect3, Audio.AudioFile.CapsuleCollect4, Audio.AudioFile.CapsuleCollect5 };

  public SafeBase respawnLocation
  {
    get { return _safeBase; }
  }


  // Start is called before the first frame update
  void Start()
  {
    
  }

  // Update is called once per frame
  void Update()
  {
    
  }



  void OnTriggerEnter2D(Collider2D collider)
  {
    switch(collider.tag)
    {
      case "RescueElement":

        Transform destination = null;

        for(int i = 0; i < chains.Length; i++)
        {
          // A chain target counts as free while it has no direct child named capsule. Because the
          // capsule is then parented under that target, the next pickup skips it.
          if(chains[i].target.Find("capsule") == null)
          {
            destination = chains[i].target;
            break;
          }
        }

        Capsule capsule = collider.GetComponent<Capsule>();

        if(!capsule.collectable || capsule.collected)
          return;

        if(destination == null)
        {
          print("No room!");
          return;
        }

        capsule.collected = true;

        collider.transform.parent = destination;
        collider.transform.localPosition = new Vector3(0, 0, 0);
        // The index advances before the sound plays, so the first pickup plays the second sound;
        // with five sounds the indices cycle 1, 2, 3, 4, 0.
        _collectionIndex = (_collectionIndex + 1) % _collectionSong.Length;
        LDAudioManager.Instance.PlaySfx(_collectionSong[_collectionIndex]);

        if(capsules.IndexOf(capsule) == -1)
        {
          capsules.Add(capsule);
        }
        
        break;


      case "PlayerBullet":
        break;


      case "Base":
        print("Release the capsules" + collider);
        _safeBase = collider.GetComponentInParent<SafeBase>();
        break;


      default:
        print("Yeah");
        break;

    }
  }

  public void DisconnectCapsule()
  {
    foreach(Capsule c in capsules)
    {
      c.transform.SetParent(LDGameManager.Instance.space);
    }
  }

  public void OnCapsuleEatten(Capsule capsule)
  {
    if(capsules.IndexOf(capsule) != -1)
      capsules.Remove(capsule);
  }

  public void ReleaseCapsule()
  {
    if(capsules.Count < 1)
      return;

    // The oldest entry in the list is launched first, along the player's right direction at speed
    // 5.
    Capsule capsule = capsules[0];
    capsule.velocity = transform.right * 5.0f;
    capsule.Release();
    capsule.transform.SetParent(LDGameManager.Instance.space);
    RemoveCapsule(capsule);
    LDAudioManager.Instance.PlaySfx(Audio.AudioFile.CapsuleLaunched);
  }

  public void RemoveCapsule(Capsule capsule)
  {
    if(capsules.IndexOf(capsule) != -1)
      capsules.Remove(capsule);
  }

  void OnCollisionEnter2D(Collision2D collision)
  {
    switch(collision.gameObject.tag)
    {
      case "Enemy":
        foreach(Capsule c in capsules)
        {
          c.transform.SetParent(LDGameManager.Instance.space);
        }
        capsules.Clear();
        LDGameManager.Instance.OnPlayerDeath();
        break;

    }
  }

  public void StartRespawn()
  {
    GetComponent<PlayerControls>().Clear();
    // If no base has been touched yet, the player respawns at the world origin.
    transform.position = _safeBase ? _safeBase.transform.position : Vector3.zero;
    gameObject.SetActive(true);
  }
}
