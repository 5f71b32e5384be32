// Stand-in for the Unity engine: the built-in components, Time, Input and Application. There is no
// renderer and no sound device: colours and sounds are only kept.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// No gravity, mass or drag: the engine moves a body only by velocity and angularVelocity,
    /// unlike Unity, where useGravity is on by default.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }
    }

    // A box of its transform's scale around its position.
    public class Collider : Component
    {
    }

    public class Material
    {
        public Color color;
    }

    public class Renderer : Component
    {
        Material own;

        public Material material
        {
            get { return own ?? (own = new Material()); }
        }
    }

    public class AudioSource : Component
    {
        public bool isPlaying;

        /// <summary>
        /// isPlaying is never cleared here; in Unity it becomes false again when the clip ends.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
        }
    }

    public class Camera : Component
    {
        public static Camera main
        {
            get
            {
                foreach (GameObject g in Engine.objects)
                {
                    Camera c = g.GetComponent<Camera>();
                    if (g.tag == "MainCamera" && g.activeInHierarchy && c != null)
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        // Field of view 60 on an 800 x 600 screen; s.z is the depth in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            float k = (float)Math.Tan(Math.PI / 6) / 300 * s.z;
            return transform.position + transform.rotation * new Vector3((s.x - 400) * k, (s.y - 300) * k, s.z);
        }
    }

    public class GUIText : Component
    {
        string shown;

        public string text
        {
            get { return shown; }
            set { shown = Engine.Show(this, shown, value); }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
    }

    public enum KeyCode
    {
        None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Space, Return, Escape
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> buttons = new HashSet<string>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Vector3 mousePosition;

        public static float GetAxis(string axisName)
        {
            axes.TryGetValue(axisName, out float value);
            return value;
        }

        public static bool GetButton(string buttonName)
        {
            return buttons.Contains(buttonName);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keys.Contains(key);
        }

        // Host part: the input that a player would give.
        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        public static void SetButton(string buttonName, bool held)
        {
            if (held)
            {
                buttons.Add(buttonName);
            }
            else
            {
                buttons.Remove(buttonName);
            }
        }

        // Pressed for the next frame only.
        public static void PressKey(KeyCode key)
        {
            keys.Add(key);
        }

        internal static void Clear(bool all)
        {
            keys.Clear();
            if (all)
            {
                axes.Clear();
                buttons.Clear();
                mousePosition = new Vector3(0, 0, 0);
            }
        }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        public static void LoadLevel(string name)
        {
            // An unknown name gives index -1 here, which queues nothing and loads nothing without
            // a word, while Unity logs an error.
            LoadLevel(Engine.scenes.FindIndex(s => s.Key == name));
        }

        // Takes effect at the end of the frame.
        public static void LoadLevel(int index)
        {
            Engine.pendingLoad = index;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        string shown;
        public Color color = Color.white;

        public string text
        {
            get { return shown; }
            set { shown = Engine.Show(this, shown, value); }
        }
    }
}
