// Part of the plain Unity stand-in: Resources, filled by the host (Register) or answered by its Resolver.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        // The assets under each path, the latest registered first (a path can hold assets of several types, as in Unity).
        internal static Dictionary<string, List<Object>> assets = new Dictionary<string, List<Object>>();

        // Asked when nothing of the asked type is registered under the path; its answer is registered. Null = not found.
        public static Func<string, Type, Object> Resolver;

        // A GameObject (with its children, and what is added to it later) becomes an asset: out of the scene, never woken;
        // Instantiate gives scene clones.
        public static void Register(string path, Object asset)
        {
            List<Object> list;
            if (!assets.TryGetValue(path, out list))
            {
                list = new List<Object>();
                assets[path] = list;
            }
            list.Insert(0, asset);
            MakeAsset(asset);
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            List<Object> list;
            if (assets.TryGetValue(path, out list))
            {
                foreach (Object asset in list)
                {
                    if (systemTypeInstance.IsInstanceOfType(asset))
                    {
                        return asset;
                    }
                }
            }
            Object found = Resolver != null ? Resolver(path, systemTypeInstance) : null;
            if ((object)found == null || !systemTypeInstance.IsInstanceOfType(found))
            {
                return null;
            }
            Register(path, found);
            return found;
        }

        internal static void MakeAsset(Object asset)
        {
            asset.isAsset = true;
            GameObject g = asset as GameObject;
            if ((object)g == null)
            {
                return;
            }
            foreach (Component c in g.components)
            {
                c.isAsset = true;
            }
            foreach (Transform child in g.transform.children)
            {
                MakeAsset(child.go);
            }
        }
    }
}
