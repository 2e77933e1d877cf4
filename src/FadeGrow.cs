/*
 * Scales the object from 1x to 1.5x and blends the text colour from start to end over two
 * game-speed-scaled seconds, then hides the object; re-enabling it restarts the fade from zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeGrow : MonoBehaviour
{
  private float _fadeTime;

  [SerializeField]
  private Color    _startColor;
  [SerializeField]
  private Color    _endColor;
  [SerializeField]
  private Text     _goText;


  private void OnEnable()
  {
    _fadeTime = 0.0f;
  }

  // Update is called once per frame
  void Update()
  {
    _fadeTime += Time.deltaTime * LDTime.Instance.gameSpeed;
    transform.localScale = Vector3.Lerp(Vector3.one, Vector3.one * 1.5f, _fadeTime / 2f);
    _goText.color = Color.Lerp(_startColor, _endColor, _fadeTime/2f);

    if(_fadeTime >= 2.0f)
    {
      gameObject.SetActive(false);
    }

  }
}
