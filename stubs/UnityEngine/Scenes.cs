// Stand-in for the Unity engine's API (UnityEngine.SceneManagement, UnityEngine.Events,
// UnityEngine.Video, UnityEngine.EventSystems): only what the game's scripts call. A scene is
// built by the host's scene method, at the end of the frame that asked for it.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; private set; }

        public Scene(string name)
        {
            this.name = name;
        }
    }

    public static class SceneManager
    {
        internal static Scene activeScene;

        public static void LoadScene(string sceneName)
        {
            Engine.RequestScene(sceneName);
        }

        public static Scene GetActiveScene()
        {
            return activeScene;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}

namespace UnityEngine.Video
{
    /// <summary>A video placeholder: there is no decoder, so each clip plays for a second.</summary>
    public class VideoClip : Object
    {
        public double length = 1.0;
    }

    /// <summary>Prepares at once and plays for its clip's length.</summary>
    public class VideoPlayer : Behaviour
    {
        private float playStart = -1f;
        private VideoClip current;

        public VideoClip clip
        {
            get { return current; }
            set
            {
                current = value;
                playStart = -1f;
                // A new clip has to be prepared again, as in Unity.
                isPrepared = false;
            }
        }

        public bool isPrepared { get; private set; }
        public Texture texture { get; private set; }

        public bool isPlaying
        {
            get { return playStart >= 0f && current != null && Time.time < playStart + current.length; }
        }

        public void Prepare()
        {
            isPrepared = current != null;
            texture = current == null ? null : new Texture2D(1, 1) { name = current.name };
        }

        public void Play()
        {
            Prepare();
            playStart = Time.time;
        }

        public void Stop()
        {
            playStart = -1f;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
    }
}
