// Stand-in for the Unity engine (UnityEngine.dll): cameras, and renderers, particles, audio and
// animators kept as the data that the game sets and reads back. Nothing is drawn or heard.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
        internal Vector2 size;
    }

    public class Texture : Object { }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class TextAsset : Object { }

    public class AudioClip : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
        public Material[] materials = { new Material() };
        /// <summary>
        /// Always a zero-size box at the transform's position; Unity works out a renderer's bounds
        /// from what it draws.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public override Bounds bounds
        {
            get
            {
                Vector2 s = sprite == null ? Vector2.zero : sprite.size;
                Vector3 scale = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x * scale.x), Mathf.Abs(s.y * scale.y), 0));
            }
        }
    }

    public class TrailRenderer : Renderer
    {
        public float startWidth = 1, endWidth = 1;
    }

    public class ParticleRenderer : Renderer { }

    public class EllipsoidParticleEmitter : Component
    {
        public bool emit = true;
        public float minSize = 0.1f, maxSize = 0.1f;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Ignores withChildren, and isPlaying never turns false again; Unity also plays the child
        /// systems when asked, and isPlaying turns false once a non-looping system ends.
        /// </summary>
        public void Play(bool withChildren) { isPlaying = true; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        internal readonly List<string> played = new List<string>();
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Pause because no clip ever ends here; Unity clears it when
        /// the clip finishes.
        /// </summary>
        public void Play() { isPlaying = true; if (clip) played.Add(clip.name); }
        public void Pause() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { if (clip) played.Add(clip.name); }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) { return state == name; }
    }

    public class Animator : Behaviour
    {
        internal string state = "";
        internal readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out var v) && v; }
        public void SetTrigger(string name) { parameters[name] = true; }
        /// <summary>
        /// Switches the state at once and ignores the duration; Unity blends into the new state
        /// over that time.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration) { state = stateName; }
        public void CrossFade(string stateName, float transitionDuration, int layer) { state = stateName; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = state }; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                return Host.AllObjects().Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
                    .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }

        float PixelsPerUnit { get { return Screen.height / (2 * orthographicSize); } }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(d.x * PixelsPerUnit + Screen.width / 2f, d.y * PixelsPerUnit + Screen.height / 2f, d.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 c = transform.position;
            var origin = new Vector3(c.x + (position.x - Screen.width / 2f) / PixelsPerUnit, c.y + (position.y - Screen.height / 2f) / PixelsPerUnit, c.z);
            return new Ray(origin, transform.forward);
        }
    }
}
