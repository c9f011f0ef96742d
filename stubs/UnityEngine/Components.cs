// Stand-in for the Unity engine's API (Camera, AudioSource, Animator, ParticleSystem, renderers):
// they hold their state as set. The camera is orthographic and looks down the world's -Y: screen x
// follows world x, screen y follows world z, Screen.height / (2 * orthographicSize) pixels a unit.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c.enabled)
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        private float PixelsPerUnit
        {
            get { return Screen.height / (2f * orthographicSize); }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3((position.x - c.x) * PixelsPerUnit + Screen.width / 2f,
                               (position.z - c.z) * PixelsPerUnit + Screen.height / 2f,
                               c.y - position.y);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - Screen.width / 2f) / PixelsPerUnit,
                               c.y - position.z,
                               c.z + (position.y - Screen.height / 2f) / PixelsPerUnit);
        }
    }

    public class AudioSource : Behaviour
    {
        private float playStart = -1f;
        private float playLength;

        public AudioClip clip;
        public float volume = 1f;
        public bool loop;

        /// <summary>True for the clip's length after Play (for ever when it loops), until Stop.</summary>
        public bool isPlaying
        {
            get { return playStart >= 0f && (loop || Time.time < playStart + playLength); }
        }

        public void Play()
        {
            playStart = Time.time;
            playLength = clip == null ? 0f : clip.length;
        }

        public void PlayOneShot(AudioClip c)
        {
        }

        public void Stop()
        {
            playStart = -1f;
        }

        public void Pause()
        {
            playStart = -1f;
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        /// <summary>The last trigger set: there are no animation clips to play it.</summary>
        public string lastTrigger;

        public void SetTrigger(string name) { lastTrigger = name; }
        public void SetBool(string name, bool value) { bools[name] = value; }

        public bool GetBool(string name)
        {
            bool v;
            return bools.TryGetValue(name, out v) && v;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Renderer : Component
    {
        private Material mat;
        public bool enabled = true;

        public Material material
        {
            get { return mat ?? (mat = new Material()); }
            set { mat = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}
