// Stand-in for UnityEngine's Animator, RuntimeAnimatorController, AnimatorStateInfo, AnimatorClipInfo, AnimationClip and the legacy Animation (engine stand-in, not the real engine).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorConditionMode
    {
        If = 1,
        IfNot = 2,
        Greater = 3,
        Less = 4,
        Equals = 6,
        NotEqual = 7,
    }

    // One condition of a transition: a parameter compared with a threshold (If on a trigger consumes it).
    public struct AnimatorCondition
    {
        public string parameter;
        public AnimatorConditionMode mode;
        public float threshold;

        public AnimatorCondition(string parameter, AnimatorConditionMode mode, float threshold = 0f)
        {
            this.parameter = parameter;
            this.mode = mode;
            this.threshold = threshold;
        }
    }

    // The state machine the Animator runs: states (name, length) and transitions, built by the host.
    public class RuntimeAnimatorController : Object
    {
        internal class State
        {
            public string name;
            public int hash;
            public float length;
        }

        internal class Transition
        {
            public State from;
            public State to;
            public float exitTime;
            public AnimatorCondition[] conditions;
        }

        internal readonly List<State> states = new List<State>();
        internal readonly List<Transition> transitions = new List<Transition>();

        public void AddState(string stateName, float length = 1f)
        {
            states.Add(new State { name = stateName, hash = Animator.StringToHash(stateName), length = length });
        }

        // from null = Any State; exitTime < 0 = no exit time (conditions only).
        public void AddTransition(string from, string to, float exitTime, params AnimatorCondition[] conditions)
        {
            transitions.Add(new Transition { from = from == null ? null : Find(Animator.StringToHash(from)), to = Find(Animator.StringToHash(to)), exitTime = exitTime, conditions = conditions });
        }

        internal State Find(int hash)
        {
            foreach (State s in states)
            {
                if (s.hash == hash)
                {
                    return s;
                }
            }
            return null;
        }
    }

    public struct AnimatorStateInfo
    {
        internal int shortHash;
        internal int fullHash;
        internal float time;
        internal float stateLength;

        public int shortNameHash { get { return shortHash; } }

        public int fullPathHash { get { return fullHash; } }

        public float normalizedTime { get { return time; } }

        public float length { get { return stateLength; } }

        public bool IsName(string name)
        {
            int h = Animator.StringToHash(name);
            return h == shortHash || h == fullHash;
        }
    }

    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
    }

    public struct AnimatorClipInfo
    {
        internal AnimationClip clipValue;

        public AnimationClip clip { get { return clipValue; } }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, float> values = new Dictionary<int, float>();
        readonly HashSet<int> triggers = new HashSet<int>();
        RuntimeAnimatorController controller;
        RuntimeAnimatorController.State current;
        float normalized;
        AnimationClip currentClip;

        public float speed { get; set; } = 1f;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return controller; }
            set
            {
                controller = value;
                current = null;
            }
        }

        static readonly uint[] crcTable = MakeCrcTable();

        static uint[] MakeCrcTable()
        {
            uint[] t = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                }
                t[n] = c;
            }
            return t;
        }

        // Unity hashes state and parameter names with CRC32.
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name))
            {
                crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            }
            return (int)(crc ^ 0xFFFFFFFFu);
        }

        // One layer only: "Base Layer" is layer 0.
        public int GetLayerIndex(string layerName)
        {
            return layerName == "Base Layer" ? 0 : -1;
        }

        /// <summary>
        /// Floats, integers and bools share one store keyed by hash. Any name is accepted, and a
        /// value set as one type reads back as another: SetBool true gives GetFloat 1. Unity keeps
        /// typed parameters and only warns for a name its controller lacks.
        /// </summary>
        public void SetFloat(string name, float value) { values[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { values[id] = value; }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id)
        {
            float v;
            return values.TryGetValue(id, out v) ? v : 0f;
        }

        public void SetInteger(string name, int value) { values[StringToHash(name)] = value; }
        public void SetInteger(int id, int value) { values[id] = value; }
        public int GetInteger(string name) { return (int)GetFloat(StringToHash(name)); }
        public int GetInteger(int id) { return (int)GetFloat(id); }

        public void SetBool(string name, bool value) { values[StringToHash(name)] = value ? 1f : 0f; }
        public void SetBool(int id, bool value) { values[id] = value ? 1f : 0f; }
        public bool GetBool(string name) { return GetFloat(StringToHash(name)) != 0f; }
        public bool GetBool(int id) { return GetFloat(id) != 0f; }

        public void SetTrigger(string name) { triggers.Add(StringToHash(name)); }
        public void SetTrigger(int id) { triggers.Add(id); }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            int h = StringToHash(stateName);
            RuntimeAnimatorController.State s = controller == null ? null : controller.Find(h);
            // An unknown state is made up here with length 1 and entered. Unity only logs a
            // warning and stays in its current state.
            if (s == null)
            {
                s = new RuntimeAnimatorController.State { name = stateName, hash = h, length = 1f };
            }
            Enter(s, normalizedTime);
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            RuntimeAnimatorController.State s = controller == null ? null : controller.Find(stateNameHash);
            if (s == null)
            {
                s = new RuntimeAnimatorController.State { name = null, hash = stateNameHash, length = 1f };
            }
            Enter(s, normalizedTime);
        }

        void Enter(RuntimeAnimatorController.State s, float normalizedTime)
        {
            bool same = current != null && current.hash == s.hash;
            if (float.IsNegativeInfinity(normalizedTime))
            {
                normalizedTime = same ? normalized : 0f;
            }
            current = s;
            normalized = normalizedTime;
            if (currentClip == null || !same)
            {
                // The clip is built from the state, with the state's name and length, rather than
                // taken from an animation clip asset as in Unity.
                currentClip = new AnimationClip { name = s.name ?? "", length = s.length };
            }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            EnsureState();
            AnimatorStateInfo info = new AnimatorStateInfo();
            if (current != null)
            {
                info.shortHash = current.hash;
                info.fullHash = current.name == null ? current.hash : StringToHash("Base Layer." + current.name);
                info.time = normalized;
                info.stateLength = current.length;
            }
            return info;
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            EnsureState();
            if (current == null)
            {
                return new AnimatorClipInfo[0];
            }
            return new AnimatorClipInfo[] { new AnimatorClipInfo { clipValue = currentClip } };
        }

        void EnsureState()
        {
            // Before any state is entered, the first state added stands in as the default. Unity
            // starts at the default state set on the layer, which need not be the first.
            if (current == null && controller != null && controller.states.Count > 0)
            {
                Enter(controller.states[0], 0f);
            }
        }

        bool Met(AnimatorCondition c)
        {
            int h = StringToHash(c.parameter);
            float v = GetFloat(h);
            switch (c.mode)
            {
                case AnimatorConditionMode.If: return triggers.Contains(h) || v != 0f;
                case AnimatorConditionMode.IfNot: return v == 0f;
                case AnimatorConditionMode.Greater: return v > c.threshold;
                case AnimatorConditionMode.Less: return v < c.threshold;
                case AnimatorConditionMode.Equals: return v == c.threshold;
                default: return v != c.threshold;
            }
        }

        // One animation step: time runs on, then the first transition whose conditions hold is taken.
        void Advance(float deltaTime)
        {
            EnsureState();
            if (current == null)
            {
                return;
            }
            normalized += deltaTime * speed / (current.length > 0f ? current.length : 1f);
            if (controller == null)
            {
                return;
            }
            foreach (bool anyState in new[] { true, false })
            {
                foreach (RuntimeAnimatorController.Transition t in controller.transitions)
                {
                    if (t.to == null || (anyState ? t.from != null || t.to == current : t.from != current))
                    {
                        continue;
                    }
                    if (t.exitTime >= 0f && normalized < t.exitTime)
                    {
                        continue;
                    }
                    bool ok = true;
                    foreach (AnimatorCondition c in t.conditions)
                    {
                        ok &= Met(c);
                    }
                    if (!ok)
                    {
                        continue;
                    }
                    foreach (AnimatorCondition c in t.conditions)
                    {
                        if (c.mode == AnimatorConditionMode.If)
                        {
                            triggers.Remove(StringToHash(c.parameter));
                        }
                    }
                    // The switch is instant and happens within a single step, with no blend. In
                    // Unity, a transition with a duration keeps the source as the current state
                    // until the blend ends.
                    Enter(t.to, 0f);
                    return;
                }
            }
        }

        // Called once a frame after Update (EngineHost.FrameUpdate): advances every live Animator.
        public static void AdvanceAll()
        {
            foreach (Animator a in FindObjectsOfType<Animator>())
            {
                if (a.enabled)
                {
                    a.Advance(Time.deltaTime);
                }
            }
        }
    }

    public class AnimationState
    {
        internal float startTime;
        internal bool playing;

        public AnimationClip clip { get; internal set; }

        public string name { get; internal set; }
    }

    // Legacy Animation: named clips that play for their length on the game clock.
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                return states.TryGetValue(name, out s) ? s : null;
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            states[newName] = new AnimationState { clip = clip, name = newName };
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in states.Values)
                {
                    if (s.playing && Time.time - s.startTime < s.clip.length)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool Play(string animation)
        {
            AnimationState s = this[animation];
            if (s == null)
            {
                return false;
            }
            Stop();
            s.playing = true;
            s.startTime = Time.time;
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState s in states.Values)
            {
                s.playing = false;
            }
        }
    }
}
