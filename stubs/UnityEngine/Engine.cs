// Stand-in for the Unity engine: the host part, used by example/ and tests/ only. It keeps the
// scene, calls the behaviours' messages by name, runs coroutines and invokes in game time, moves
// rigidbodies and sends box triggers, and loads the scenes that the host adds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Timer
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public string method;
            public float repeat = -1;
            public double due;
            public int frame;
        }

        const double Epsilon = 1e-5;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        internal static readonly List<Timer> timers = new List<Timer>();
        internal static int pendingLoad = -1;
        static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static double now, fixedNow;
        static int frame;

        // Called with a Text or GUIText and the new text it shows.
        public static Action<Component, string> TextShown;

        public static void AddScene(string name, Action build)
        {
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        // A GameObject outside the scene, for Instantiate.
        public static GameObject Prefab(string name)
        {
            return new GameObject(name, false);
        }

        public static List<GameObject> Objects()
        {
            return objects.ToList();
        }

        public static void Clear()
        {
            objects.Clear();
            scenes.Clear();
            timers.Clear();
            destroys.Clear();
            touching.Clear();
            pendingLoad = -1;
            now = fixedNow = 0;
            frame = 0;
            Time.time = Time.deltaTime = 0;
            Time.timeScale = 1;
            Time.fixedDeltaTime = 0.02f;
            Application.loadedLevel = 0;
            Input.Clear(true);
            TextShown = null;
        }

        public static void Run(float seconds)
        {
            double end = now + seconds;
            while (now < end - Epsilon)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            frame++;
            // Every frame advances a fixed 0.02 seconds times timeScale, whereas Unity's deltaTime
            // follows the real time between frames.
            Time.deltaTime = 0.02f * Time.timeScale;
            now += Time.deltaTime;
            Time.time = (float)now;
            Each("Start", false);
            while (fixedNow + Time.fixedDeltaTime <= now + Epsilon)
            {
                fixedNow += Time.fixedDeltaTime;
                Each("FixedUpdate", true);
                Physics(Time.fixedDeltaTime);
            }
            Each("Update", true);
            foreach (Timer t in timers.ToArray())
            {
                if (t.frame <= frame && t.due <= now + Epsilon && timers.Remove(t) && !t.owner.Dead)
                {
                    Fire(t);
                }
            }
            Each("LateUpdate", true);
            foreach (var d in destroys.ToArray())
            {
                if (d.Value <= now + Epsilon && destroys.Remove(d))
                {
                    Kill(d.Key);
                }
            }
            objects.RemoveAll(g => g.destroyed);
            if (pendingLoad >= 0)
            {
                Load();
            }
            Input.Clear(false);
        }

        static void Each(string message, bool started)
        {
            foreach (GameObject g in objects.ToArray())
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (c is MonoBehaviour b && b.started == started && !b.Dead && g.activeInHierarchy)
                    {
                        b.started = true;
                        Call(b, message);
                    }
                }
            }
        }

        internal static void Call(MonoBehaviour b, string message, params object[] args)
        {
            if (!methods.TryGetValue((b.GetType(), message), out MethodInfo m))
            {
                m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[(b.GetType(), message)] = m;
            }
            try
            {
                m?.Invoke(b, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                // The exception escapes Frame and ends the run, whereas Unity logs an exception
                // thrown in a message and carries on.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        static void Fire(Timer t)
        {
            if (t.routine != null)
            {
                Resume(t);
                return;
            }
            Call(t.owner, t.method);
            if (t.repeat >= 0)
            {
                Schedule(t, t.repeat);
            }
        }

        internal static void Schedule(Timer t, float delay)
        {
            t.due = now + delay;
            t.frame = frame + 1;
            timers.Add(t);
        }

        // Runs the coroutine up to its next yield.
        internal static void Resume(Timer t)
        {
            if (t.routine.MoveNext())
            {
                Schedule(t, t.routine.Current is WaitForSeconds wait ? wait.seconds : 0);
            }
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (!ReferenceEquals(obj, null))
            {
                destroys.Add(new KeyValuePair<Object, double>(obj, now + delay));
            }
        }

        static void Kill(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject g)
            {
                // Objects and components are removed without any OnDestroy message, which Unity
                // would send.
                foreach (Transform child in g.transform.children)
                {
                    Kill(child.gameObject);
                }
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
            }
        }

        static void Load()
        {
            int index = pendingLoad;
            pendingLoad = -1;
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
            }
            objects.Clear();
            timers.Clear();
            destroys.Clear();
            Application.loadedLevel = index;
            scenes[index].Value();
            // The level's own colliders start out touching, as static colliders do in Unity: walls
            // that meet send each other nothing.
            touching = Overlapping();
        }

        static void Physics(float step)
        {
            foreach (GameObject g in objects.ToArray())
            {
                Rigidbody body = g.GetComponent<Rigidbody>();
                if (body != null && g.activeInHierarchy)
                {
                    body.position = body.position + body.velocity * step;
                    float turn = body.angularVelocity.magnitude;
                    if (turn > 0)
                    {
                        body.rotation = Quaternion.AngleAxis(turn * step * 180 / (float)Math.PI, body.angularVelocity) * body.rotation;
                    }
                }
            }
            HashSet<(Collider, Collider)> overlapping = Overlapping();
            foreach (var pair in overlapping.Where(p => !touching.Contains(p)).ToList())
            {
                Trigger(pair, "OnTriggerEnter");
            }
            foreach (var pair in touching.Where(p => !overlapping.Contains(p)).ToList())
            {
                Trigger(pair, "OnTriggerExit");
            }
            touching = overlapping;
        }

        static HashSet<(Collider, Collider)> Overlapping()
        {
            // Only the first Collider of each object counts, and every overlapping pair is
            // reported; Unity sends triggers only when one collider is a trigger and a Rigidbody
            // is involved.
            List<Collider> colliders = objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Collider>()).Where(c => c != null).ToList();
            var overlapping = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if (Overlap(colliders[i].transform, colliders[j].transform))
                    {
                        overlapping.Add((colliders[i], colliders[j]));
                    }
                }
            }
            return overlapping;
        }

        static bool Overlap(Transform a, Transform b)
        {
            Vector3 d = a.position - b.position, s = a.localScale, t = b.localScale;
            // The boxes stay aligned to the world axes and ignore rotation, unlike Unity's
            // BoxCollider, which turns with its transform.
            return Math.Abs(d.x) * 2 < Math.Abs(s.x) + Math.Abs(t.x) && Math.Abs(d.y) * 2 < Math.Abs(s.y) + Math.Abs(t.y)
                && Math.Abs(d.z) * 2 < Math.Abs(s.z) + Math.Abs(t.z);
        }

        // Sent to every behaviour on both objects, while both are there and active.
        static void Trigger((Collider, Collider) pair, string message)
        {
            Collider a = pair.Item1, b = pair.Item2;
            if (!a.Dead && !b.Dead && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
            {
                Send(a.gameObject, message, b);
                Send(b.gameObject, message, a);
            }
        }

        static void Send(GameObject g, string message, Collider other)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (c is MonoBehaviour b)
                {
                    Call(b, message, other);
                }
            }
        }

        internal static string Show(Component text, string old, string value)
        {
            if (value != old)
            {
                TextShown?.Invoke(text, value);
            }
            return value;
        }

        // Copies the object with its children; fields that point inside the original point at the copy.
        internal static GameObject Copy(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component c)
                {
                    // Only public fields are carried over, whereas Unity's Instantiate also copies
                    // private serialized fields.
                    foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                    {
                        object value = f.GetValue(c);
                        f.SetValue(pair.Value, value is Object o && map.TryGetValue(o, out Object inside) ? inside : value);
                    }
                }
            }
            copy.name = original.name + "(Clone)";
            copy.active = true;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (GameObject g in map.Values.OfType<GameObject>().Where(g => g.activeInHierarchy).ToList())
            {
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                {
                    Call(b, "Awake");
                }
            }
            return copy;
        }

        static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { tag = original.tag, active = original.active };
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component c in original.components)
            {
                var n = (Component)Activator.CreateInstance(c.GetType());
                n.gameObject = copy;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in original.transform.children)
            {
                CopyTree(child.gameObject, map).transform.parent = copy.transform;
            }
            return copy;
        }
    }
}
