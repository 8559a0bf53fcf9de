// Part of the plain Unity stand-in: GameObject (components, activity, tags, finding, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool selfActive = true;
        internal bool dontDestroy;
        Transform tr;

        public string tag = "Untagged";
        public bool isStatic;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            tr = new Transform();
            tr.go = this;
            components.Add(tr);
            Engine.objects.Add(this);
        }

        public Transform transform
        {
            get { return tr; }
        }

        public bool activeSelf
        {
            get { return selfActive; }
        }

        public bool activeInHierarchy
        {
            get { return selfActive && ((object)tr.parentTr == null || tr.parentTr.go.activeInHierarchy); }
        }

        // Becoming active in the hierarchy wakes (Awake) the behaviours not yet woken, as in Unity.
        public void SetActive(bool value)
        {
            selfActive = value;
            Engine.AwakeTree(this);
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Activator.CreateInstance(typeof(T), true);
            c.go = this;
            c.isAsset = isAsset;
            components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)mb != null)
            {
                Engine.behaviours.Add(mb);
                Engine.AwakeTree(this);
            }
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        // The first component whose class is named typeName (e.g. "Halo"); null when none.
        public Component GetComponent(string typeName)
        {
            foreach (Component c in components)
            {
                if (c.GetType().Name == typeName)
                {
                    return c;
                }
            }
            return null;
        }

        // This object first, then its children depth first; only objects active in the hierarchy, as in Unity.
        public T GetComponentInChildren<T>()
        {
            if (activeInHierarchy)
            {
                Component c = GetComponent(typeof(T));
                if ((object)c != null)
                {
                    return (T)(object)c;
                }
            }
            foreach (Transform child in tr.children)
            {
                T found = child.go.GetComponentInChildren<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        // Unity 4 shortcuts.
        public Camera camera
        {
            get { return GetComponent<Camera>(); }
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        // Calls the parameterless method of that name (public or not) on every component that has it.
        public void SendMessage(string methodName)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (!c.destroyed && Engine.FindMethod(c.GetType(), methodName) != null)
                {
                    received = true;
                    Engine.Call(c, methodName);
                }
            }
            if (!received)
            {
                Engine.Log.Add("SendMessage " + methodName + " has no receiver!");
            }
        }

        // The first active scene object of that name.
        public static GameObject Find(string name)
        {
            // A name that contains '/' is compared whole here, unlike Unity, where it is a path
            // through the hierarchy.
            foreach (GameObject g in Engine.Objects)
            {
                if (g.name == name && g.activeInHierarchy)
                {
                    return g;
                }
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array in this stub, unlike Unity, which
            // throws.
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject g in Engine.Objects)
            {
                if (g.tag == tag && g.activeInHierarchy)
                {
                    found.Add(g);
                }
            }
            return found.ToArray();
        }

        internal void Kill()
        {
            foreach (Transform child in tr.children.ToArray())
            {
                child.go.Kill();
            }
            foreach (Component c in components)
            {
                c.destroyed = true;
            }
            destroyed = true;
        }
    }
}
