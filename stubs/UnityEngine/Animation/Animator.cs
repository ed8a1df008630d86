// Stand-in for the Unity engine's UnityEngine.Animator: keeps its parameters and each layer's current state.
// There are no clips, so every state lasts one second at speed 1.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        const float state_length = 1f;

        class LayerState { public string name = ""; public float base_time, clock_start; }

        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        readonly Dictionary<int, int> ints = new Dictionary<int, int>();
        readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        readonly Dictionary<int, LayerState> layers = new Dictionary<int, LayerState>();
        [System.NonSerialized] float m_Speed = 1f;

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in name ?? "") h = (h ^ c) * 16777619;
                return h;
            }
        }

        LayerState layer(int index) { if (!layers.TryGetValue(index, out var s)) layers[index] = s = new LayerState(); return s; }
        float time_of(LayerState s) => s.base_time + (Time.time - s.clock_start) * m_Speed / state_length;

        public float speed
        {
            get => m_Speed;
            set { foreach (var s in layers.Values) { s.base_time = time_of(s); s.clock_start = Time.time; } m_Speed = value; }
        }

        public void SetFloat(string name, float value) => SetFloat(StringToHash(name), value);
        public void SetFloat(int id, float value) => floats[id] = value;
        public float GetFloat(string name) => GetFloat(StringToHash(name));
        public float GetFloat(int id) => floats.TryGetValue(id, out var v) ? v : 0f;
        public void SetInteger(string name, int value) => SetInteger(StringToHash(name), value);
        public void SetInteger(int id, int value) => ints[id] = value;
        public int GetInteger(string name) => GetInteger(StringToHash(name));
        public int GetInteger(int id) => ints.TryGetValue(id, out var v) ? v : 0;
        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public void SetBool(int id, bool value) => bools[id] = value;
        public bool GetBool(string name) => GetBool(StringToHash(name));
        public bool GetBool(int id) => bools.TryGetValue(id, out var v) && v;
        // A trigger stays set until reset, as there is no controller to consume it.
        public void SetTrigger(string name) => SetBool(name, true);
        public void SetTrigger(int id) => SetBool(id, true);
        public void ResetTrigger(string name) => SetBool(name, false);
        public void ResetTrigger(int id) => SetBool(id, false);

        // Without a normalized time, playing the current state again leaves it running.
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            var s = this.layer(Mathf.Max(layer, 0));
            if (float.IsNegativeInfinity(normalizedTime) && s.name == stateName) return;
            s.name = stateName;
            s.base_time = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
            s.clock_start = Time.time;
        }

        // The fade is not blended: the new state becomes current at once.
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity)
        {
            var s = this.layer(Mathf.Max(layer, 0));
            if (s.name == stateName) return;
            Play(stateName, layer, float.IsNegativeInfinity(normalizedTimeOffset) ? 0f : normalizedTimeOffset);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            var s = layer(layerIndex);
            string full = (layerIndex == 0 ? "Base Layer" : "Layer " + layerIndex) + "." + s.name;
            return new AnimatorStateInfo(StringToHash(s.name), StringToHash(full), time_of(s), state_length, m_Speed);
        }
    }
}
