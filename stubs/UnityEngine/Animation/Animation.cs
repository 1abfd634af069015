// Stand-in for Unity's legacy Animation, AnimationState, AnimationClip: a played clip runs length/|speed| of game time.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length;

        public AnimationClip(string name, float length = 1f)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float speed = 1f;
        internal float startTime;
        internal bool playing;

        public float length => clip != null ? clip.length : 0f;
        internal bool IsRunning => playing && (speed == 0f || Time.time - startTime < length / Mathf.Abs(speed));
    }

    public class Animation : Behaviour
    {
        [SerializeField] private AnimationClip m_Animation;
        [SerializeField] private List<AnimationClip> m_Animations = new List<AnimationClip>();
        public bool playAutomatically = true;
        [System.NonSerialized] private List<AnimationState> states;

        public AnimationState this[string name] => States().Find(s => s.name == name);

        private List<AnimationState> States()
        {
            if (states != null) return states;
            states = new List<AnimationState>();
            var all = new List<AnimationClip>(m_Animations);
            if (m_Animation != null) all.Add(m_Animation);
            foreach (var c in all)
            {
                if (c != null && !states.Exists(s => s.name == c.name))
                    states.Add(new AnimationState { name = c.name, clip = c });
            }
            return states;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            var copy = new AnimationClip(newName, clip.length);
            m_Animations.RemoveAll(c => c != null && c.name == newName);
            m_Animations.Add(copy);
            States().RemoveAll(s => s.name == newName);
            states.Add(new AnimationState { name = newName, clip = copy });
        }

        public bool Play(string animation)
        {
            var state = this[animation];
            if (state == null) return false;
            foreach (var s in states) s.playing = false;
            state.playing = true;
            state.startTime = Time.time;
            return true;
        }

        /// <summary>
        /// A state counts as playing only until length/|speed| of game time passes, whatever its
        /// wrap mode, unlike Unity, where a looping clip keeps playing.
        /// </summary>
        public bool IsPlaying(string name)
        {
            var state = this[name];
            return state != null && state.IsRunning;
        }
    }

    public class Animator : Behaviour
    {
        public string[] layerNames = { "Base Layer" };
        [System.NonSerialized] private readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        [System.NonSerialized] private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [System.NonSerialized] private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        [System.NonSerialized] private readonly Dictionary<int, float> weights = new Dictionary<int, float>();

        /// <summary>
        /// Any name is stored without a check, while Unity warns when the parameter does not exist
        /// in the controller.
        /// </summary>
        public void SetInteger(string name, int value) { ints[name] = value; }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public void SetFloat(string name, float value) { floats[name] = value; }

        public int GetLayerIndex(string layerName) { return System.Array.IndexOf(layerNames, layerName); }
        public void SetLayerWeight(int layerIndex, float weight) { weights[layerIndex] = weight; }

        /// <summary>
        /// Nothing happens here, unlike Unity, which moves the given layer into the named state.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { }
    }
}
