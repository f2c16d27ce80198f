// Stand-in for the Unity engine (UnityEngine): audio. This stand-in's speaker is stdout: a source
// that starts playing, and can be heard (volume above 0, not muted), prints "play <clip name>".
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool mute;
        float m_Time;
        bool m_Playing;

        public bool isPlaying { get { return m_Playing; } }

        public void Play()
        {
            if ((object)clip == null) return;
            m_Playing = true;
            m_Time = 0f;
            if (volume > 0f && !mute) Console.WriteLine("play " + clip.name);
        }
        public void Pause() { m_Playing = false; }
        public void Stop() { m_Playing = false; m_Time = 0f; }

        internal void Advance(float dt)
        {
            if (!m_Playing || loop) return;
            m_Time += dt;
            if (m_Time >= clip.length) Stop();
        }
    }
}
