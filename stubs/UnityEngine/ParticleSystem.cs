// Stands in for the engine's ParticleSystem: Emit adds particles that live startLifetime seconds; while playing
// (from awake when playOnAwake) it emits emissionRate particles a second. particleCount is the number alive,
// emittedCount (for the host) all ever emitted.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public float emissionRate = 10;
        public Color startColor = Color.white;
        public float startLifetime = 5;
        public bool playOnAwake = true;
        public int emittedCount;
        public bool isPlaying { get; private set; }
        List<float> m_Ages = new List<float>();
        float m_Owed;

        public int particleCount => m_Ages.Count;

        public void Emit(int count)
        {
            for (int i = 0; i < count; i++) m_Ages.Add(0);
            emittedCount += count;
        }

        internal override void OnEngineAwake() { if (playOnAwake) isPlaying = true; }

        internal override void EngineUpdate()
        {
            float dt = Time.deltaTime;
            for (int i = 0; i < m_Ages.Count; i++) m_Ages[i] += dt;
            m_Ages.RemoveAll(age => age >= startLifetime);
            if (!isPlaying) return;
            m_Owed += emissionRate * dt;
            int n = (int)m_Owed;
            m_Owed -= n;
            Emit(n);
        }
    }
}
