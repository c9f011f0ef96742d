// The tests' start: every test begins from a fresh engine with a data folder of its own, loads a
// scene through the host's scene methods and drives it with the host's commands, stepping frames
// at once instead of in real time.
using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Games.Tests
{
    public abstract class SceneTest : IDisposable
    {
        /// <summary>One folder for the whole run: the scripts keep file paths in static fields.</summary>
        protected static readonly string dataPath = Path.Combine(Path.GetTempPath(), "games-tests-" + Environment.ProcessId);

        protected SceneTest()
        {
            Directory.CreateDirectory(dataPath);
            foreach (string f in Directory.GetFiles(dataPath))
            {
                File.Delete(f);
            }
            Application.persistentDataPath = dataPath;
            Engine.Reset();
            Engine.sceneBuilder = Scenes.Build;
            Commands.wait = seconds => Engine.Run(seconds);
        }

        /// <summary>Loads the scene and runs its first frames.</summary>
        protected void Load(string scene)
        {
            Assert.True(Engine.LoadScene(scene));
            Engine.Run(0.5f);
        }

        protected static T Find<T>(string path)
        {
            GameObject go = Commands.Find(path);
            Assert.True(go != null, "no object at " + path);
            return go.GetComponent<T>();
        }

        public void Dispose()
        {
            Engine.Reset();
        }
    }
}
