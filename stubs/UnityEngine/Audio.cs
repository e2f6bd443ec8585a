// Stand-in for the Unity engine: sound. There is no sound device here: a source records what it
// played, at what volume, and the mixer keeps each value under its name.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public static List<string> played = new List<string>();
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;

        public void Play()
        {
            played.Add(clip.name + " (volume " + volume + ")");
        }

        public void Stop()
        {
            played.Add(clip.name + " stopped");
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return values.TryGetValue(name, out value);
        }
    }
}
