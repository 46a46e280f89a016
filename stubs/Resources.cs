// Stand-in for Unity's Resources and TextAsset (UnityEngine): text assets read from Resources/<path>.json beside the program.
using System;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public static class Resources
    {
        /// <summary>Loads a TextAsset from Resources/&lt;path&gt;.json under AppContext.BaseDirectory; null when there is no such file.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            return File.Exists(file) ? (T)(Object)new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } : null;
        }
    }
}
