/*
 * Runs the title menu. The screens array holds the panels, and each navigation handler hides all
 * of them, shows one by index (0 title, 1 options, 2 how to play) and plays a button sound. Start
 * shows the title panel with track 0 and matches the sliders to the audio source volumes, which
 * the slider callbacks then set. Play starts the game and switches to track 1.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TitleScreen : MonoBehaviour
{
  [SerializeField]
  private Transform[] screens;

  [SerializeField]
  private Slider _musicSlider, _soundSlider;

  [SerializeField]
  private AudioSource _musicSource, _soundSource;


  // Start is called before the first frame update
  void Start()
  {
    OnShowTitleScreen();
    // The sliders are set from the sources so they open at the current volumes.
    _musicSlider.value = _musicSource.volume;
    _soundSlider.value = _soundSource.volume;
  }

  // Update is called once per frame
  void Update()
  {
      
  }

  public void OnShowTitleScreen()
  {
    LDAudioManager.Instance.PlayTrack(0);
    OnBack();
  }

  public void OnPlay()
  {
    LDGameManager.Instance.StartGame();
    LDAudioManager.Instance.PlayTrack(1);
    LDAudioManager.Instance.PlaySfx(Audio.AudioFile.ButtonFx);
  }

  public void OnOptions()
  {
    foreach(Transform child in screens)
    {
      child.gameObject.SetActive(false);
    }
    screens[1].gameObject.SetActive(true);
    LDAudioManager.Instance.PlaySfx(Audio.AudioFile.ButtonFx);
  }
  public void OnHowToPlay()
  {
    foreach(Transform child in screens)
    {
      child.gameObject.SetActive(false);
    }
    screens[2].gameObject.SetActive(true);
    LDAudioManager.Instance.PlaySfx(Audio.AudioFile.ButtonFx);
  }

  public void OnBack()
  {
    foreach(Transform child in screens)
    {
      child.gameObject.SetActive(false);
    }
    screens[0].gameObject.SetActive(true);
    LDAudioManager.Instance.PlaySfx(Audio.AudioFile.ButtonFx);
  }


  public void OnMouseEnter(Object eventData)
  {
    GameObject gameObject = (GameObject)eventData;
    Text text = gameObject.GetComponent<Text>();

    // Hovering marks a label with a leading underscore, added only if one is not already there, so
    // Play becomes _Play.
    if(text.text[0] != '_')
      text.text = "_" + text.text;
  }

  public void OnMouseLeave(Object eventData)
  {
    GameObject gameObject = (GameObject)eventData;
    Text text = gameObject.GetComponent<Text>();

    // Replace removes every underscore in the label, not just the leading one added on hover.
    if(text.text[0] == '_')
      text.text = text.text.Replace("_", string.Empty);
  }

  public void OnQuit()
  {
    LDAudioManager.Instance.PlaySfx(Audio.AudioFile.ButtonFx);
    Application.Quit();
  }

  public void OnMusicVolume()
  {
    _musicSource.volume = _musicSlider.value;
  }

  public void OnSoundVolume()
  {
    _soundSource.volume = _soundSlider.value;
  }

}
