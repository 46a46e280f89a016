// Stand-in for Unity's Resources and TextAsset (UnityEngine): text assets read from Resources/<path>.json or .txt beside the program.
using System;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset()
        {
            text = "";
        }

        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public static class Resources
    {
        private static readonly string[] TextExtensions = { ".json", ".txt" };

        /// <summary>
        /// Loads a TextAsset from Resources/&lt;path&gt;.json (or .txt) under AppContext.BaseDirectory;
        /// null when there is no such file or T cannot hold a TextAsset.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            if (!typeof(T).IsAssignableFrom(typeof(TextAsset)) || string.IsNullOrEmpty(path))
            {
                return null;
            }
            string basePath = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('/', Path.DirectorySeparatorChar));
            foreach (string extension in TextExtensions)
            {
                string file = basePath + extension;
                if (File.Exists(file))
                {
                    return (T)(Object)new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                }
            }
            return null;
        }
    }
}
