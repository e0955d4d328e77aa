// Stands in for the engine's AudioClip and AudioSource. A clip has a name and a length. A source holds its clip,
// volume, pitch, loop, mute and play position; it plays from Play (or after PlayDelayed's delay) until Stop, or for a
// non-looping clip until the clip's length has passed (at pitch), advancing in real time each frame; Pause holds the
// position, and Play goes on from it. The console is the speaker: a clip that starts playing prints its name (and a
// pitch other than 1) in the frame it is first heard: the source enabled on an active object, volume above 0, not muted.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency > 0 ? (float)samples / frequency : 0;

        AudioClip() { }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
    }

    public sealed class AudioSource : Behaviour
    {
        AudioClip m_Clip;
        float m_Volume = 1, m_Time;
        public float pitch = 1;
        public bool loop, mute;
        public bool playOnAwake = true;
        [NonSerialized] bool m_Playing, m_Paused, m_Starting;
        [NonSerialized] float m_Delay;

        public AudioClip clip
        {
            get => m_Clip;
            set { if (value != m_Clip) Stop(); m_Clip = value; }
        }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public float time
        {
            get => m_Time;
            set => m_Time = m_Clip == null ? 0 : Mathf.Clamp(value, 0, m_Clip.length);
        }
        public bool isPlaying => m_Playing && !m_Paused;

        public void Play() => PlayDelayed(0);
        public void PlayDelayed(float delay)
        {
            if (m_Clip == null) return;
            m_Playing = m_Starting = true;
            m_Paused = false;
            m_Delay = delay;
        }
        public void Stop() { m_Playing = m_Paused = false; m_Time = 0; m_Delay = 0; }
        public void Pause() { if (m_Playing) m_Paused = true; }

        internal override void OnEngineAwake() { if (playOnAwake) Play(); }

        internal override void EngineUpdate()
        {
            if (!isPlaying) return;
            float dt = Time.unscaledDeltaTime;
            if (m_Delay > 0) { m_Delay -= dt; if (m_Delay > 0) return; dt = -m_Delay; m_Delay = 0; }
            if (m_Starting && m_Volume > 0 && !mute)
                Console.WriteLine("Sound: " + m_Clip.name + (pitch != 1 ? " at pitch " + pitch.ToString("0.###") : ""));
            m_Starting = false;
            m_Time += dt * Math.Abs(pitch);
            float length = m_Clip.length;
            if (length <= 0 || m_Time < length) return;
            if (loop) m_Time %= length;
            else Stop();
        }
    }
}
