// Part of the plain Unity stand-in: the engine's own part that the host drives (scenes, the frame loop, input, records).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static List<string> Log = new List<string>();
        public static List<string> GuiDraws = new List<string>();
        public static List<string> Sounds = new List<string>();
        public static string OpenedUrl;
        public static bool QuitRequested;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool inFrame;
        internal static bool resetting;
        internal static string pendingLoad;
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static string sceneName = "";

        // Input waiting for the next frame: key events in order (KeyCode.Mouse0 stands for mouse button 0).
        static List<KeyValuePair<KeyCode, bool>> pendingKeys = new List<KeyValuePair<KeyCode, bool>>();
        static Vector3? pendingMouse;
        static Touch[] pendingTouches;
        static HashSet<KeyCode> releaseAtEnd = new HashSet<KeyCode>();

        public static string SceneName
        {
            get { return sceneName; }
        }

        // Live scene objects (not assets), in creation order.
        public static IEnumerable<GameObject> Objects
        {
            get
            {
                for (int i = 0; i < objects.Count; i++)
                {
                    GameObject g = objects[i];
                    if (!g.destroyed && !g.isAsset)
                    {
                        yield return g;
                    }
                }
            }
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        // Destroys the current scene's objects (not DontDestroyOnLoad ones, not assets), then builds the scene.
        public static void LoadScene(string name)
        {
            Action build;
            if (!scenes.TryGetValue(name, out build))
            {
                Log.Add("Scene '" + name + "' is not registered; not loaded.");
                return;
            }
            foreach (GameObject g in new List<GameObject>(Objects))
            {
                if ((object)g.transform.parent == null && !g.dontDestroy)
                {
                    Object.DestroyImmediate(g);
                }
            }
            sceneName = name;
            build();
        }

        public static void Frame()
        {
            inFrame = true;
            Input.down.Clear();
            Input.up.Clear();
            foreach (KeyValuePair<KeyCode, bool> e in pendingKeys)
            {
                if (e.Value && Input.held.Add(e.Key))
                {
                    Input.down.Add(e.Key);
                }
                else if (!e.Value && Input.held.Contains(e.Key))
                {
                    Input.up.Add(e.Key);
                    if (Input.down.Contains(e.Key))
                    {
                        releaseAtEnd.Add(e.Key);
                    }
                    else
                    {
                        Input.held.Remove(e.Key);
                    }
                }
            }
            pendingKeys.Clear();
            if (pendingMouse.HasValue)
            {
                Input.mousePos = pendingMouse.Value;
                pendingMouse = null;
            }
            if (pendingTouches != null)
            {
                Input.touchList = pendingTouches;
                pendingTouches = null;
            }
            // Each frame is a fixed 1/60 s and Time.time is frameCount / 60, so frame 90 is at 1.5
            // s. Unity measures the real time between frames instead.
            Time.frameCount++;
            Time.deltaTime = 1f / 60f;
            Time.time = Time.frameCount / 60f;

            objects.RemoveAll(delegate(GameObject g) { return g.destroyed || g.isAsset; });
            behaviours.RemoveAll(delegate(MonoBehaviour b) { return b.destroyed; });
            MonoBehaviour[] list = behaviours.ToArray();
            foreach (MonoBehaviour b in list)
            {
                if (!b.started && Runs(b))
                {
                    b.started = true;
                    IEnumerator routine = Call(b, "Start") as IEnumerator;
                    if (routine != null)
                    {
                        b.StartCoroutine(routine);
                    }
                }
            }
            foreach (MonoBehaviour b in list)
            {
                if (b.started && Runs(b))
                {
                    Call(b, "Update");
                }
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                }
                else if (Time.frameCount > c.waitFrame && Time.time >= c.resumeAt && (c.waitFor == null || c.waitFor.done))
                {
                    Step(c);
                }
            }
            coroutines.RemoveAll(delegate(Coroutine c) { return c.done; });
            GuiDraws.Clear();
            foreach (MonoBehaviour b in list)
            {
                if (b.started && Runs(b))
                {
                    // Called once a frame here, unlike Unity, which calls OnGUI several times a
                    // frame, once for each GUI event such as layout and repaint.
                    Call(b, "OnGUI");
                }
            }
            Input.held.ExceptWith(releaseAtEnd);
            releaseAtEnd.Clear();
            inFrame = false;
            if (pendingLoad != null)
            {
                string name = pendingLoad;
                pendingLoad = null;
                LoadScene(name);
            }
        }

        // Destroys everything (DontDestroyOnLoad objects and assets too) and forgets scenes, assets and the Resolver.
        public static void Reset()
        {
            resetting = true;
            foreach (GameObject g in objects.ToArray())
            {
                Object.DestroyImmediate(g);
            }
            foreach (List<Object> list in Resources.assets.Values)
            {
                foreach (Object asset in list)
                {
                    Object.DestroyImmediate(asset);
                }
            }
            resetting = false;
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            scenes.Clear();
            Resources.assets.Clear();
            Resources.Resolver = null;
            sceneName = "";
            pendingLoad = null;
            inFrame = false;
            pendingKeys.Clear();
            pendingMouse = null;
            pendingTouches = null;
            releaseAtEnd.Clear();
            Input.held.Clear();
            Input.down.Clear();
            Input.up.Clear();
            Input.mousePos = new Vector3(0f, 0f, 0f);
            Input.touchList = new Touch[0];
            Input.multiTouchEnabled = true;
            Time.frameCount = 0;
            Time.deltaTime = 0f;
            Time.time = 0f;
            SetScreen(800, 480);
            TouchScreenKeyboard.last = null;
            GUI.color = Color.white;
            Log.Clear();
            GuiDraws.Clear();
            Sounds.Clear();
            OpenedUrl = null;
            QuitRequested = false;
        }

        public static void KeyDown(KeyCode key)
        {
            pendingKeys.Add(new KeyValuePair<KeyCode, bool>(key, true));
        }

        public static void KeyUp(KeyCode key)
        {
            pendingKeys.Add(new KeyValuePair<KeyCode, bool>(key, false));
        }

        public static void MouseDown(Vector2 screenPos)
        {
            pendingMouse = new Vector3(screenPos.x, screenPos.y, 0f);
            KeyDown(KeyCode.Mouse0);
        }

        public static void MouseUp()
        {
            KeyUp(KeyCode.Mouse0);
        }

        public static void SetTouches(params Vector2[] positions)
        {
            // Touches here leave mouse button 0 and the mouse position alone. In Unity a touch by
            // default also presses mouse button 0, through Input.simulateMouseWithTouches.
            pendingTouches = new Touch[positions.Length];
            for (int i = 0; i < positions.Length; i++)
            {
                // Finger ids are the array indexes, so a finger keeps its id only while its
                // position stays at the same place in the arguments. In Unity a fingerId stays
                // with its finger for the whole touch.
                pendingTouches[i].fingerId = i;
                pendingTouches[i].position = positions[i];
            }
        }

        public static void SetScreen(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
            Screen.orientation = width >= height ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;
        }

        public static void TypeText(string text)
        {
            if (TouchScreenKeyboard.last == null)
            {
                Log.Add("TypeText: no keyboard is open.");
                return;
            }
            TouchScreenKeyboard.last.text = text;
            TouchScreenKeyboard.last.done = true;
        }

        static bool Runs(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && !b.go.isAsset && b.go.activeInHierarchy;
        }

        // Awake, once, for the behaviours of an object and its children that are active in the hierarchy.
        internal static void AwakeTree(GameObject g)
        {
            if (g.isAsset || !g.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in g.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb != null && !mb.awoken && !mb.destroyed)
                {
                    mb.awoken = true;
                    Call(mb, "Awake");
                }
            }
            foreach (Transform child in g.transform.children.ToArray())
            {
                AwakeTree(child.go);
            }
        }

        // Runs a coroutine to its next yield and notes what it waits for.
        internal static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Log.Add(e.ToString());
                more = false;
            }
            if (!more)
            {
                c.done = true;
                return;
            }
            object y = c.routine.Current;
            WaitForSeconds w = y as WaitForSeconds;
            c.resumeAt = w != null ? Time.time + w.seconds : 0f;
            c.waitFrame = Time.frameCount;
            c.waitFor = y as Coroutine;
        }

        // The parameterless method of that name declared by the component's own classes (public or not).
        internal static MethodInfo FindMethod(Type type, string name)
        {
            Dictionary<string, MethodInfo> byName;
            if (!methods.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo>();
                methods[type] = byName;
            }
            MethodInfo m;
            if (byName.TryGetValue(name, out m))
            {
                return m;
            }
            for (Type t = type; m == null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            }
            byName[name] = m;
            return m;
        }

        // As in Unity, an exception in a script is logged and the frame goes on.
        internal static object Call(Component c, string name)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(c, null);
            }
            catch (TargetInvocationException e)
            {
                Log.Add(e.InnerException.ToString());
                return null;
            }
        }
    }
}
