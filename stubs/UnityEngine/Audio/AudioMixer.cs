// Stand-in for Unity's UnityEngine.Audio.AudioMixer/AudioMixerGroup: exposed floats stored, groups found by name.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly AudioMixerGroup[] groups;
        private readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public AudioMixer(string name, params string[] groupNames)
        {
            this.name = name;
            groups = groupNames.Select(g => new AudioMixerGroup(g, this)).ToArray();
        }

        /// <summary>
        /// Always true here, while Unity returns false when no exposed parameter has that name.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }

        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            return groups.Where(g => g.name.Contains(subPath)).ToArray();
        }
    }

    public class AudioMixerGroup : Object
    {
        internal AudioMixerGroup(string name, AudioMixer mixer)
        {
            this.name = name;
        }
    }
}
