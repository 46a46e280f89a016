// Stand-in for Unity's audio (UnityEngine AudioClip/AudioSource, UnityEngine.Audio.AudioMixer): no sound, only state and a log of clips started.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : MonoBehaviour
    {
        private static readonly List<string> played = new List<string>();

        public AudioClip clip { get; set; }
        /// <summary>Starts clip; a disabled or inactive source, or one with no clip, stays silent.</summary>
        public void Play()
        {
            if (clip == null || !isActiveAndEnabled)
            {
                return;
            }
            played.Add(clip.name);
        }

        /// <summary>Plays clip once without replacing this source's clip; a null clip is ignored.</summary>
        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null || !isActiveAndEnabled)
            {
                return;
            }
            played.Add(clip.name);
        }

        /// <summary>Host-facing, not Unity API: names of the clips started by Play and PlayOneShot since the last call, oldest first.</summary>
        public static List<string> TakePlayed()
        {
            List<string> taken = new List<string>(played);
            played.Clear();
            return taken;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> exposed = new Dictionary<string, float>();

        /// <summary>Host-facing, not Unity API: declares an exposed parameter with its value.</summary>
        public void Expose(string name, float value)
        {
            exposed[name] = value;
        }

        /// <summary>False, changing nothing, when the parameter is not exposed.</summary>
        public bool SetFloat(string name, float value)
        {
            if (!exposed.ContainsKey(name))
            {
                return false;
            }
            exposed[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return exposed.TryGetValue(name, out value);
        }
    }
}
