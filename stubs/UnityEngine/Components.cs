// A plain stand-in for the Unity engine: camera, colliders, bodies, renderers, sound and UI.
// There is no device: sound is printed to standard output, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>An orthographic camera of size 5 on a 1280 x 720 screen: 72 pixels a unit.</summary>
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                // Returns the first enabled camera, tagged or not; Unity's Camera.main looks for
                // the MainCamera tag.
                foreach (Camera camera in FindObjectsOfType<Camera>())
                    if (camera.enabled)
                        return camera;
                return null;
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(640 + d.x * 72, 360 + d.y * 72, d.z);
        }
    }

    /// <summary>Every collider is a circle.</summary>
    public class Collider2D : Behaviour
    {
        public float radius { get; set; } = 0.5f;
        public bool isTrigger { get; set; }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; }
        public Collision2D(GameObject gameObject) => this.gameObject = gameObject;
    }

    /// <summary>Mass 1, no drag, no gravity.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float rotation
        {
            get => transform.rotation.eulerAngles.z;
            set => transform.rotation = Quaternion.Euler(0, 0, value);
        }
        public void AddForce(Vector2 force) => velocity = new Vector2(velocity.x + force.x * Time.deltaTime, velocity.y + force.y * Time.deltaTime);
    }

    public class SpriteRenderer : Component
    {
        public Color color { get; set; } = new Color(1, 1, 1);
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> _integers = new Dictionary<string, int>();
        public void SetInteger(string name, int value) => _integers[name] = value;
    }

    public class ParticleSystem : Component
    {
        public Color startColor { get; set; }
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying never goes back to false, unlike Unity, where it ends when the system stops.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public void Play() => System.Console.WriteLine($"music: {clip?.name}");
        /// <summary>
        /// volumeScale and volume are ignored and nothing is heard; only the clip name is printed.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) => System.Console.WriteLine($"sound: {clip?.name}");
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text { get; set; } = "";
        public Color color { get; set; }
    }

    public class Slider : MonoBehaviour
    {
        public float value { get; set; }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.MonoBehaviour
    {
        public string text { get; set; } = "";
    }
}
