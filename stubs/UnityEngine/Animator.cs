// Stands in for the engine's Animator and AnimatorStateInfo. It has a current state per layer (set by Play) and
// stores its parameters. In place of the controller asset the host declares what a trigger starts and what a state
// does: how long it lasts, an animation event (a method sent by SendMessage to this GameObject) at a time on the way,
// and the state after it. Each frame (scaled time) a set, declared trigger starts its state on layer 0, and every
// layer's state advances, sends its event and moves on to its next state when its length has passed.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal int m_Hash;
        internal float m_Time, m_Length;
        public int shortNameHash => m_Hash;
        public float length => m_Length;
        public float normalizedTime => m_Length > 0 ? m_Time / m_Length : m_Time;
        public bool IsName(string name) => Animator.StringToHash(name) == m_Hash;
    }

    public class Animator : Behaviour
    {
        [Serializable]
        class Step
        {
            public int trigger, state, next;
            public float length, eventTime;
            public string eventName;
        }

        List<Step> m_Steps = new List<Step>();
        List<int> m_States = new List<int> { 0 };
        List<float> m_Times = new List<float> { 0 };
        Dictionary<int, float> m_Params = new Dictionary<int, float>();
        HashSet<int> m_Triggers = new HashSet<int>();

        // FNV-1a over the name's UTF-8 bytes.
        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? "")) h = (h ^ b) * 16777619;
            return (int)h;
        }

        /// <summary>Host: setting trigger starts state, which lasts length seconds, sends eventName at eventTime
        /// (when given) and then goes to next (none when null).</summary>
        public void Declare(string trigger, string state, float length, string next, string eventName = null, float eventTime = 0)
        {
            DeclareState(state, length, next, eventName, eventTime);
            Find(StringToHash(state)).trigger = StringToHash(trigger);
        }

        /// <summary>Host: a state (reached by Play, a trigger or another state) lasts length seconds, sends eventName
        /// at eventTime (when given) and then goes to next (none when null).</summary>
        public void DeclareState(string state, float length, string next, string eventName = null, float eventTime = 0)
        {
            Step s = Find(StringToHash(state));
            if (s == null) m_Steps.Add(s = new Step { state = StringToHash(state) });
            s.length = length;
            s.next = next == null ? 0 : StringToHash(next);
            s.eventName = eventName;
            s.eventTime = eventTime;
        }

        Step Find(int state) => m_Steps.Find(s => s.state == state);

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) =>
            Play(StringToHash(stateName), layer, normalizedTime);
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Enter(Math.Max(layer, 0), stateNameHash);
            if (!float.IsNegativeInfinity(normalizedTime)) m_Times[Math.Max(layer, 0)] = normalizedTime * Length(stateNameHash);
        }

        void Enter(int layer, int state)
        {
            while (m_States.Count <= layer) { m_States.Add(0); m_Times.Add(0); }
            m_States[layer] = state;
            m_Times[layer] = 0;
        }

        float Length(int state) => Find(state)?.length ?? 1;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            layerIndex < m_States.Count
                ? new AnimatorStateInfo { m_Hash = m_States[layerIndex], m_Time = m_Times[layerIndex], m_Length = Length(m_States[layerIndex]) }
                : new AnimatorStateInfo { m_Length = 1 };

        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetTrigger(int id) => m_Triggers.Add(id);
        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public void SetBool(int id, bool value) => m_Params[id] = value ? 1 : 0;
        public bool GetBool(string name) => GetFloat(name) != 0;
        public bool GetBool(int id) => GetFloat(id) != 0;
        public void SetFloat(string name, float value) => SetFloat(StringToHash(name), value);
        public void SetFloat(int id, float value) => m_Params[id] = value;
        public float GetFloat(string name) => GetFloat(StringToHash(name));
        public float GetFloat(int id) => m_Params.TryGetValue(id, out float v) ? v : 0;
        public void SetInteger(string name, int value) => SetFloat(StringToHash(name), value);
        public void SetInteger(int id, int value) => SetFloat(id, value);
        public int GetInteger(string name) => (int)GetFloat(name);
        public int GetInteger(int id) => (int)GetFloat(id);

        internal override void EngineUpdate()
        {
            foreach (int trigger in new List<int>(m_Triggers))
            {
                Step start = m_Steps.Find(s => s.trigger == trigger);
                if (start == null) continue;
                m_Triggers.Remove(trigger);
                Enter(0, start.state);
            }
            float dt = Time.deltaTime;
            for (int layer = 0; layer < m_States.Count; layer++)
            {
                int state = m_States[layer];
                float before = m_Times[layer], after = before + dt;
                m_Times[layer] = after;
                Step s = Find(state);
                if (s == null) continue;
                if (s.eventName != null && (before < s.eventTime || before == 0) && after >= s.eventTime)
                {
                    gameObject.SendMessage(s.eventName, null, SendMessageOptions.DontRequireReceiver);
                    if (m_States[layer] != state || m_Times[layer] != after) continue;
                }
                if (s.next != 0 && after >= s.length) Enter(layer, s.next);
            }
        }
    }
}
