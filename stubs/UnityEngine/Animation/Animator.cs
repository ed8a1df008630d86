// Stand-in for the Unity engine's UnityEngine.Animator: keeps its parameters and each layer's current state, which plays the
// controller's clip of that name (a state with no clip lasts one second) and fires the clip's events as it passes them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        const float state_length = 1f;

        class LayerState { public string name = ""; public float time, fired = -1f; public int plays; }

        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        readonly Dictionary<int, int> ints = new Dictionary<int, int>();
        readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        readonly Dictionary<int, LayerState> layers = new Dictionary<int, LayerState>();
        [System.NonSerialized] float m_Speed = 1f;
        [System.NonSerialized] bool object_off = true;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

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
        AnimationClip clip(string name) => runtimeAnimatorController?.animationClips?.FirstOrDefault(c => c != null && c.name == name);
        float length_of(string name) => clip(name)?.length ?? state_length;

        public float speed { get => m_Speed; set => m_Speed = value; }

        // Switched on with its object, it starts its first clip from 0.
        void OnEnable()
        {
            var first = runtimeAnimatorController?.animationClips?.FirstOrDefault();
            if (object_off && first != null) Play(first.name, 0, 0f);
            object_off = false;
        }
        void OnDisable() { object_off = !gameObject.activeInHierarchy; }

        // Each frame after the coroutines: each layer's clip runs on to its end, firing once each event whose time it passes
        // on the scripts of this object; an event that plays another state or stops the animator ends the step.
        internal void step(float dt)
        {
            foreach (var s in layers.Values.ToArray())
            {
                var c = clip(s.name);
                s.time += dt * m_Speed;
                if (c != null && s.time >= c.length - 1e-4f) s.time = c.length;
                float from = s.fired;
                s.fired = s.time;
                if (c == null) continue;
                int plays = s.plays;
                foreach (var e in (c.events ?? new AnimationEvent[0]).Where(e => e.time > from && e.time <= s.time).OrderBy(e => e.time).ToArray())
                {
                    if (s.plays != plays || !isActiveAndEnabled) break;
                    EngineHost.last_event_frame = Time.frameCount;
                    gameObject.SendMessage(e.functionName, string.IsNullOrEmpty(e.stringParameter) ? null : e.stringParameter);
                }
            }
        }

        /// Whether a layer's clip has an event still to fire.
        internal bool pending => isActiveAndEnabled && layers.Values.Any(s => clip(s.name)?.events?.Any(e => e.time > s.fired) == true);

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
            s.time = (float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime) * length_of(stateName);
            s.fired = s.time - 1e-6f;
            s.plays++;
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
            float length = length_of(s.name);
            return new AnimatorStateInfo(StringToHash(s.name), StringToHash(full), s.time / length, length, m_Speed);
        }
    }
}
