// Stand-in for the Unity engine (UnityEngine): assets and engine components that keep state only (renderer, animator, audio).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
        Dictionary<string, float> floats = new Dictionary<string, float>();
        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; floats = new Dictionary<string, float>(source.floats); }
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0f;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        Material own;
        public Material material
        {
            get
            {
                if ((object)own == null || !ReferenceEquals(own, sharedMaterial))
                {
                    own = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
                    own.name += " (Instance)";
                    sharedMaterial = own;
                }
                return own;
            }
            set { sharedMaterial = value; own = null; }
        }
        /// <summary>
        /// Unity's bounds enclose the mesh in world space. This stub instead gives a box at the
        /// position sized by the absolute lossy scale, ignoring the mesh and rotation.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, Vector3.Abs(transform.lossyScale));
    }
    public class MeshRenderer : Renderer { }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly HashSet<string> triggers = new HashSet<string>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0f;
        public void SetTrigger(string name) => triggers.Add(name);
        public void ResetTrigger(string name) => triggers.Remove(name);
        public bool GetTrigger(string name) => triggers.Contains(name);
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        bool playing;
        public bool isPlaying => playing;
        /// <summary>
        /// Here playing stays true until Stop; in Unity, isPlaying turns false when the clip ends.
        /// </summary>
        public void Play() => playing = true;
        public void Stop() => playing = false;
        public void PlayOneShot(AudioClip clip) => playing = true;
        public void PlayOneShot(AudioClip clip, float volumeScale) => playing = true;
    }
}
