// Stand-in for the Unity engine: objects, components, transforms and behaviours, written from what
// src/ calls. No rendering, sound or real physics.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        internal virtual bool Dead
        {
            get { return destroyed; }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.Dead;
        }

        // A destroyed object compares equal to null, as in Unity.
        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            // Compares by reference only, so a destroyed object does not equal null here, unlike
            // Unity, whose Equals treats it as null as == does.
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // A component given as original becomes null through the as cast, unlike Unity, which
            // copies the component's whole GameObject and returns the copy's component.
            return (T)(Object)Engine.Copy(original as GameObject, position, rotation);
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0);
        }

        public static void Destroy(Object obj, float t)
        {
            Engine.Destroy(obj, t);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        internal override bool Dead
        {
            get { return destroyed || gameObject.destroyed; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true;
        internal bool scene;
        internal readonly List<Component> components = new List<Component>();

        public Transform transform { get; }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            scene = inScene;
            if (inScene)
            {
                Engine.objects.Add(this);
            }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transform.parent;
                return active && (ReferenceEquals(parent, null) || parent.gameObject.activeInHierarchy);
            }
        }

        // Deactivating stops the coroutines of its behaviours and its children's for good.
        public void SetActive(bool value)
        {
            // Neither change calls OnEnable, OnDisable or a pending Awake, unlike Unity.
            active = value;
            if (!value)
            {
                Engine.timers.RemoveAll(t => t.routine != null && !t.owner.gameObject.activeInHierarchy);
            }
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return null;
        }

        // Host part: a component added to a scene object gets Awake at once.
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            if (scene && activeInHierarchy && c is MonoBehaviour b)
            {
                Engine.Call(b, "Awake");
            }
            return c;
        }

        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject g in Engine.objects)
            {
                if (g.tag == tag && g.activeInHierarchy)
                {
                    return g;
                }
            }
            // A tag that is not defined gives null here, unlike Unity, which throws.
            return null;
        }

        internal void SetScene(bool inScene)
        {
            if (scene != inScene)
            {
                scene = inScene;
                if (inScene)
                {
                    Engine.objects.Add(this);
                }
                else
                {
                    Engine.objects.Remove(this);
                }
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.SetScene(inScene);
            }
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal readonly List<Transform> children = new List<Transform>();
        Transform up;

        // Host part: the child keeps its local position and rotation and follows its parent.
        public Transform parent
        {
            get { return up; }
            set
            {
                // Setting null throws here, where Unity detaches to the root; the old parent also
                // keeps this transform among its children.
                up = value;
                value.children.Add(this);
                gameObject.SetScene(value.gameObject.scene);
            }
        }

        public Vector3 position
        {
            get { return ReferenceEquals(up, null) ? localPosition : up.position + up.rotation * localPosition; }
            set { localPosition = ReferenceEquals(up, null) ? value : Quaternion.Inverse(up.rotation) * (value - up.position); }
        }

        public Quaternion rotation
        {
            get { return ReferenceEquals(up, null) ? localRotation : up.rotation * localRotation; }
            set { localRotation = ReferenceEquals(up, null) ? value : Quaternion.Inverse(up.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position);
        }

        public void LookAt(Vector3 worldPosition)
        {
            rotation = Quaternion.LookRotation(worldPosition - position);
        }

        public void Rotate(Vector3 eulers)
        {
            Rotate(eulers.x, eulers.y, eulers.z);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(new Engine.Timer { owner = this, routine = routine });
        }

        public void Invoke(string methodName, float time)
        {
            Engine.Schedule(new Engine.Timer { owner = this, method = methodName }, time);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.Schedule(new Engine.Timer { owner = this, method = methodName, repeat = repeatRate }, time);
        }

        public void CancelInvoke()
        {
            Engine.timers.RemoveAll(t => ReferenceEquals(t.owner, this) && t.method != null);
        }
    }
}
