using System;
using System.IO;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GameTests
{
    /// <summary>One run of the start: a fresh GAME_DATA_DIR and seed, a scene, typed commands and the screen.</summary>
    public sealed class Play : IDisposable
    {
        private readonly string dataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        private readonly StringWriter output = new StringWriter();
        public Host Host { get; }

        public Play(string scene, Action prefs = null)
        {
            Directory.CreateDirectory(dataDir);
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
            PlayerPrefs.Reload();
            prefs?.Invoke();
            UnityEngine.Random.InitState(1);
            Host = new Host(output);
            Host.Start(scene);
        }

        /// <summary>Runs the commands, one a line, and returns what they printed.</summary>
        public string Do(string commands)
        {
            output.GetStringBuilder().Clear();
            foreach (string line in commands.Split('\n')) Host.Run(line);
            return output.ToString();
        }

        public string Screen() => Do("screen");

        public T Find<T>(string name) where T : Component => GameObject.Find(name)?.GetComponent<T>();

        public void Dispose()
        {
            UnityEngine.PlayerLoop.Reset();
            Directory.Delete(dataDir, true);
        }
    }
}
