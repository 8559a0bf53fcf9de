// Part of the plain Unity stand-in: Component, Behaviour, MonoBehaviour, Transform and the coroutine waits.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject
        {
            get { return go; }
        }

        public Transform transform
        {
            get { return (object)go != null ? go.transform : null; }
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return go.GetComponentInChildren<T>();
        }

        // Unity 4 shortcut.
        public AudioSource audio
        {
            get { return go.GetComponent<AudioSource>(); }
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            // Only the flag is stored, and no OnEnable or OnDisable is called here, unlike Unity,
            // which calls them when enabled changes on an active object.
            set { isEnabled = value; }
        }
    }

    // The engine calls Awake, Start, Update and OnGUI by name (public or not), as Unity does.
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        // Runs the routine up to its first yield now; the engine resumes it each frame.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Nothing stops a start on an inactive object here, unlike Unity, which refuses it
            // with an error. The routine still runs to its first yield, and Engine.Frame ends it
            // the next time it looks at it.
            Coroutine c = new Coroutine();
            c.routine = routine;
            c.owner = this;
            Engine.coroutines.Add(c);
            Engine.Step(c);
            return c;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal float resumeAt;
        internal int waitFrame;
        internal Coroutine waitFor;
        internal bool done;
    }

    // No rotation: position = parent's position + localPosition scaled by the parent's world scale.
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTr;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition = new Vector3(0f, 0f, 0f);
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        internal Transform()
        {
        }

        internal Vector3 lossyScale
        {
            get { return (object)parentTr == null ? localScale : Mul(parentTr.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get
            {
                if ((object)parentTr == null)
                {
                    return localPosition;
                }
                Vector3 p = parentTr.position;
                Vector3 d = Mul(localPosition, parentTr.lossyScale);
                return new Vector3(p.x + d.x, p.y + d.y, p.z + d.z);
            }
            set
            {
                if ((object)parentTr == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 p = parentTr.position;
                localPosition = Div(new Vector3(value.x - p.x, value.y - p.y, value.z - p.z), parentTr.lossyScale);
            }
        }

        // Setting it keeps the world position and scale, as in Unity; activity (and being an asset) follows the new parent.
        public Transform parent
        {
            get { return parentTr; }
            set
            {
                Vector3 p = position;
                Vector3 s = lossyScale;
                SetParentRaw(value);
                position = p;
                localScale = (object)value == null ? s : Div(s, value.lossyScale);
                if ((object)value != null && value.go.isAsset)
                {
                    Resources.MakeAsset(go);
                }
                Engine.AwakeTree(go);
            }
        }

        internal void SetParentRaw(Transform value)
        {
            if ((object)parentTr != null)
            {
                parentTr.children.Remove(this);
            }
            parentTr = value;
            if ((object)value != null)
            {
                value.children.Add(this);
            }
        }

        // A direct child by name, active or not.
        public Transform Find(string name)
        {
            // Only the exact name of a direct child matches, so a path such as "a/b" finds nothing
            // here, unlike Unity, which follows such a path down the hierarchy.
            foreach (Transform child in children)
            {
                if (child.name == name)
                {
                    return child;
                }
            }
            return null;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        static Vector3 Mul(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        // A zero scale gives 0 rather than infinity.
        static Vector3 Div(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }
    }
}
