// Stand-in for the Unity engine (UnityEngine): Animation with named states and clip events.
// Nothing moves; a clip is a length and the events that fire as play passes their times.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, ClampForever = 8 }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        public float length;
        public List<AnimationEvent> events = new List<AnimationEvent>();
        public AnimationClip(string name, float length) { this.name = name; this.length = length; }
        public void AddEvent(AnimationEvent e) { events.Add(e); }
    }

    public class AnimationState
    {
        public AnimationClip clip;
        public float speed = 1f;
        public WrapMode wrapMode = WrapMode.Default;
        public float time;
        public bool enabled;
        internal bool m_JustStarted;
        public string name { get { return clip.name; } }
        public float length { get { return clip.length; } }
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();

        public void AddClip(AnimationClip c, string newName)
        {
            m_States[newName] = new AnimationState { clip = c };
            if ((object)clip == null) clip = c;
        }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                return m_States.TryGetValue(name, out s) ? s : null;
            }
        }

        public bool isPlaying { get { foreach (AnimationState s in m_States.Values) if (s.enabled) return true; return false; } }
        public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

        public bool Play() { return (object)clip != null && Play(clip.name); }
        public bool Play(string name)
        {
            AnimationState s = this[name];
            if (s == null)
            {
                Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found on " + gameObject.name);
                return false;
            }
            Stop();
            s.enabled = true;
            s.time = 0f;
            s.m_JustStarted = true;
            return true;
        }
        /// <summary>
        /// Cross-fading is instant in this stub: it just calls Play, unlike Unity, which blends
        /// into the new state over a fade time.
        /// </summary>
        public void CrossFade(string name) { Play(name); }

        public void Stop()
        {
            foreach (AnimationState s in m_States.Values)
            {
                s.enabled = false;
                s.time = 0f;
            }
        }

        // One frame of play: events whose time is passed are sent to this GameObject.
        internal void Advance(float dt)
        {
            foreach (AnimationState s in new List<AnimationState>(m_States.Values))
            {
                if (!s.enabled) continue;
                float from = s.time;
                bool first = s.m_JustStarted;
                s.m_JustStarted = false;
                s.time += dt * s.speed;
                float end = s.clip.length;
                if (s.wrapMode == WrapMode.Loop && end > 0f && s.time >= end)
                {
                    Fire(s, from, end, first);
                    s.time -= end;
                    Fire(s, 0f, s.time, true);
                    continue;
                }
                Fire(s, from, Mathf.Min(s.time, end), first);
                if (s.time >= end)
                {
                    if (s.wrapMode == WrapMode.ClampForever) s.time = end;
                    else if (s.wrapMode != WrapMode.Loop) { s.enabled = false; s.time = 0f; }
                }
            }
        }

        void Fire(AnimationState s, float from, float to, bool includeFrom)
        {
            foreach (AnimationEvent e in s.clip.events.ToArray())
            {
                if ((e.time > from || (includeFrom && e.time == from)) && e.time <= to && s.enabled)
                {
                    gameObject.SendMessage(e.functionName, null);
                }
            }
        }

        internal override void CopyFields(Component src, Dictionary<Object, Object> map)
        {
            base.CopyFields(src, map);
            foreach (KeyValuePair<string, AnimationState> pair in ((Animation)src).m_States)
            {
                m_States[pair.Key] = new AnimationState { clip = pair.Value.clip, speed = pair.Value.speed, wrapMode = pair.Value.wrapMode };
            }
        }
    }
}
