// Part of the plain Unity stand-in: UnityEngine.Object (names, destruction, the "destroyed equals null" rule, cloning, finding).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objName = "";
        internal bool destroyed;
        internal bool isAsset;

        // A component shares its object's name, as in Unity.
        public string name
        {
            get
            {
                Component c = this as Component;
                return (object)c != null && (object)c.go != null ? c.go.name : objName;
            }
            set
            {
                Component c = this as Component;
                if ((object)c != null && (object)c.go != null)
                {
                    c.go.name = value;
                }
                else
                {
                    objName = value;
                }
            }
        }

        // As in Unity: a destroyed object equals null.
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = (object)x == null || x.destroyed;
            bool yNull = (object)y == null || y.destroyed;
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object o)
        {
            return !((object)o == null || o.destroyed);
        }

        public static void Destroy(Object obj)
        {
            // Destroys at once here, unlike Unity, which waits until the end of the current frame.
            DestroyImmediate(obj);
        }

        // Of a GameObject: it and its children; of a Component: removes it from its object. Assets are kept, as in Unity.
        public static void DestroyImmediate(Object obj)
        {
            if ((object)obj == null || obj.destroyed)
            {
                return;
            }
            if (obj.isAsset && !Engine.resetting)
            {
                Engine.Log.Add("Destroying assets is not permitted: " + obj.name);
                return;
            }
            GameObject g = obj as GameObject;
            Component c = obj as Component;
            if ((object)g != null)
            {
                g.transform.SetParentRaw(null);
                g.Kill();
            }
            else if (c is Transform)
            {
                Engine.Log.Add("Cannot destroy the Transform of " + c.name);
            }
            else if ((object)c != null)
            {
                c.go.components.Remove(c);
                c.destroyed = true;
            }
            else
            {
                obj.destroyed = true;
            }
        }

        // A GameObject (or a component's GameObject) is cloned with its children and components; references
        // inside the cloned hierarchy point at the clones. Other objects are copied field by field.
        public static Object Instantiate(Object original)
        {
            GameObject g = original as GameObject;
            Component comp = original as Component;
            if ((object)g == null && (object)comp == null)
            {
                Object copy = (Object)original.MemberwiseClone();
                copy.isAsset = false;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject src = (object)g != null ? g : comp.go;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(src, null, map);
            clone.name = src.name + "(Clone)";
            clone.transform.localPosition = src.transform.position;
            foreach (Object o in map.Values)
            {
                if (o is Component && !(o is Transform))
                {
                    Remap(o, map);
                }
            }
            Engine.AwakeTree(clone);
            return (object)g != null ? clone : map[comp];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(src.name);
            g.tag = src.tag;
            g.isStatic = src.isStatic;
            g.selfActive = src.selfActive;
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localScale = src.transform.localScale;
            g.transform.SetParentRaw(parent);
            map[src] = g;
            map[src.transform] = g.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                // MemberwiseClone copies every field, private ones included, and shares arrays and
                // lists with the original, unlike Unity, which copies serialized fields by value
                // and leaves the others at their initial values.
                Component k = (Component)c.MemberwiseClone();
                k.isAsset = false;
                g.components.Add(k);
                map[c] = k;
                MonoBehaviour mb = k as MonoBehaviour;
                if ((object)mb != null)
                {
                    mb.awoken = false;
                    mb.started = false;
                    Engine.behaviours.Add(mb);
                }
            }
            foreach (Transform child in src.transform.children)
            {
                CloneTree(child.go, g.transform, map);
            }
            return g;
        }

        static void Remap(Object target, Dictionary<Object, Object> map)
        {
            for (Type t = target.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only fields that hold an Object directly are remapped, unlike Unity, where
                    // references inside arrays and lists also point at the clones.
                    Object v = f.GetValue(target) as Object;
                    Object m;
                    if ((object)v != null && map.TryGetValue(v, out m))
                    {
                        f.SetValue(target, m);
                    }
                }
            }
        }

        // Live GameObjects and components of active scene objects that are of the type.
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject g in Engine.Objects)
            {
                if (!g.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(g))
                {
                    found.Add(g);
                }
                foreach (Component c in g.components)
                {
                    if (type.IsInstanceOfType(c))
                    {
                        found.Add(c);
                    }
                }
            }
            return found.ToArray();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            Object[] found = FindObjectsOfType(typeof(T));
            T[] typed = new T[found.Length];
            Array.Copy(found, typed, found.Length);
            return typed;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject;
            if ((object)g == null && target is Component)
            {
                g = ((Component)target).go;
            }
            if ((object)g != null)
            {
                // Any object is flagged here, unlike Unity, where this works only for root
                // GameObjects and components on them.
                g.dontDestroy = true;
            }
        }
    }
}
