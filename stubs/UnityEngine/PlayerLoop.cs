// Stand-in for the Unity engine (UnityEngine): the player loop that a host drives. Load wakes the
// scene (Awake); each Frame then runs, in Unity's order, Start where due, FixedUpdate, Update, the
// due Invokes and coroutines, animations and sounds, and LateUpdate. Messages are found by name,
// private ones too, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static List<GameObject> s_Objects = new List<GameObject>();
        static bool s_Loaded;

        // Exceptions thrown by scripts: Unity logs them and goes on; a test can look here.
        public static List<Exception> Exceptions = new List<Exception>();

        class Timed
        {
            public MonoBehaviour owner;
            public string method;
            public IEnumerator routine;
            public Object target;
            public float due;
        }
        static List<Timed> s_Timed = new List<Timed>();
        static Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

        // A new, empty world: no objects, no assets, time at zero.
        public static void Reset()
        {
            s_Objects.Clear();
            s_Timed.Clear();
            Exceptions.Clear();
            Resources.s_Assets.Clear();
            s_Loaded = false;
            Time.time = 0f;
            Application.HasQuit = false;
            Input.s_KeysDown.Clear();
            Input.s_Down = Input.s_Held = Input.s_Up = false;
        }

        // Takes a tree out of the scene: an asset to instantiate, never updated.
        public static GameObject Prefab(GameObject root)
        {
            foreach (GameObject go in root.Tree())
            {
                go.m_IsPrefab = true;
                s_Objects.Remove(go);
            }
            return root;
        }

        public static void Load()
        {
            s_Loaded = true;
            foreach (GameObject go in s_Objects.ToArray()) Activated(go);
        }

        // Awake for the components of a tree that are now active, once each.
        internal static void Activated(GameObject root)
        {
            if (!s_Loaded || root.m_IsPrefab || !root.activeInHierarchy) return;
            foreach (GameObject go in root.Tree())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.m_Awoken) continue;
                    mb.m_Awoken = true;
                    Call(mb, "Awake", null);
                }
            }
        }

        static List<T> Live<T>() where T : Component
        {
            List<T> list = new List<T>();
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components) if (c is T) list.Add((T)c);
            }
            return list;
        }

        static void Send(string message, List<MonoBehaviour> list)
        {
            foreach (MonoBehaviour mb in list)
            {
                if (!mb.m_Destroyed && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, message, null);
            }
        }

        public static void Frame()
        {
            Time.time += Time.deltaTime;
            List<MonoBehaviour> behaviours = Live<MonoBehaviour>();
            StartNew(behaviours);
            Send("FixedUpdate", behaviours);
            Send("Update", behaviours);
            RunTimed();
            foreach (Animation a in Live<Animation>()) if (a.enabled && !a.m_Destroyed) a.Advance(Time.deltaTime);
            foreach (AudioSource s in Live<AudioSource>()) s.Advance(Time.deltaTime);
            behaviours = Live<MonoBehaviour>();
            StartNew(behaviours);
            Send("LateUpdate", behaviours);
            Input.s_KeysDown.Clear();
            Input.s_Down = Input.s_Up = false;
        }

        // Start, before a script's first update, made this frame too.
        static void StartNew(List<MonoBehaviour> behaviours)
        {
            foreach (MonoBehaviour mb in behaviours)
            {
                if (mb.m_Started || !mb.enabled || mb.m_Destroyed) continue;
                mb.m_Started = true;
                Call(mb, "Start", null);
            }
        }

        // Frames of Time.deltaTime for that long.
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / Time.deltaTime);
            for (int i = 0; i < frames && !Application.HasQuit; i++) Frame();
        }

        // OnApplicationFocus / OnApplicationPause and the like, to every live script.
        public static void Broadcast(string message, object value)
        {
            foreach (MonoBehaviour mb in Live<MonoBehaviour>()) if (!mb.m_Destroyed) Call(mb, message, value);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
        {
            s_Timed.Add(new Timed { owner = owner, method = method, due = Time.time + delay });
        }

        internal static void CancelInvoke(MonoBehaviour owner)
        {
            s_Timed.RemoveAll(t => t.owner == owner && t.method != null);
        }

        internal static void DestroyLater(Object target, float delay)
        {
            s_Timed.Add(new Timed { target = target, due = Time.time + delay });
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Step(new Timed { owner = owner, routine = routine });
        }

        static void Step(Timed t)
        {
            if (!t.routine.MoveNext()) return;
            t.due = Time.time + 0.0001f;
            s_Timed.Add(t);
        }

        // What is due now, in order; what these add waits for the next frame.
        static void RunTimed()
        {
            List<Timed> due = s_Timed.FindAll(t => t.due <= Time.time + 1e-4f);
            due.Sort((a, b) => a.due.CompareTo(b.due));
            foreach (Timed t in due)
            {
                s_Timed.Remove(t);
                if (t.target != null) Object.Destroy(t.target);
                else if (t.owner == null) continue;
                else if (t.routine != null)
                {
                    if (t.owner.gameObject.activeInHierarchy) Step(t);
                }
                else Call(t.owner, t.method, null);
            }
        }

        // Calls a script's method by name, as Unity sends messages; a missing one is skipped.
        public static void Call(Component target, string method, object value)
        {
            Type type = target.GetType();
            string key = type.FullName + "." + method + (value == null ? "" : "+");
            MethodInfo m;
            if (!s_Methods.TryGetValue(key, out m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                {
                    foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        int n = candidate.GetParameters().Length;
                        if (candidate.Name == method && (n == (value == null ? 0 : 1) || (value == null && n == 1 && candidate.GetParameters()[0].IsDefined(typeof(ParamArrayAttribute), false))))
                        {
                            m = candidate;
                            break;
                        }
                    }
                }
                s_Methods[key] = m;
            }
            if (m == null) return;
            object[] args = m.GetParameters().Length == 0 ? null : new object[] { value ?? new string[0] };
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                // Unity logs an exception in a script and goes on with the next one.
                Exceptions.Add(e.InnerException);
                Debug.LogError(e.InnerException);
            }
        }
    }
}
