// Part of the plain Unity stand-in: cameras, lights, renderers, materials, textures, sprites, animator,
// colliders, the old GUI components and lightmaps. Plain data that the code reads back; nothing renders.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ScreenOrientation
    {
        Portrait = 1,
        LandscapeLeft = 3
    }

    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    public enum LightShadows
    {
        None = 0,
        Hard = 1,
        Soft = 2
    }

    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        public float orthographicSize = 5f;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);

        // The first enabled camera (on an active object) tagged "MainCamera" or named "Main Camera"; null if none.
        public static Camera main
        {
            get
            {
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                {
                    if (c.enabled && (c.gameObject.tag == "MainCamera" || c.gameObject.name == "Main Camera"))
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public int pixelWidth
        {
            get { return (int)(Screen.width * rect.width); }
        }

        public int pixelHeight
        {
            get { return (int)(Screen.height * rect.height); }
        }
    }

    public class Light : Behaviour
    {
        public LightShadows shadows = LightShadows.None;
    }

    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            Shader shader = new Shader();
            shader.name = name;
            return shader;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;
        public Vector2 mainTextureOffset;

        // The renderer whose own copy this is (see Renderer.material); null for a shared material.
        internal Renderer instanceOwner;

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            color = source.color;
            mainTexture = source.mainTexture;
            mainTextureOffset = source.mainTextureOffset;
        }
    }

    public class Renderer : Component
    {
        Material _material;

        public bool enabled = true;
        public bool receiveShadows = true;
        public bool castShadows = true;
        public string sortingLayerName = "Default";

        public Material sharedMaterial
        {
            get { return _material; }
            set { _material = value; }
        }

        // As in Unity: the first read gives this renderer its own copy of the shared material,
        // so changing it leaves other renderers alone. A clone of this renderer makes its own copy too.
        public Material material
        {
            get
            {
                if (_material != null && !ReferenceEquals(_material.instanceOwner, this))
                {
                    Material copy = new Material(_material);
                    copy.name = _material.name + " (Instance)";
                    copy.instanceOwner = this;
                    _material = copy;
                }
                return _material;
            }
            set
            {
                sharedMaterial = value;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;

        public SpriteRenderer()
        {
            // Unity gives a new sprite renderer its default sprite material.
            sharedMaterial = new Material(Shader.Find("Sprites/Default"));
            sharedMaterial.name = "Sprites-Default";
        }
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Font : Object
    {
        public Font()
        {
        }

        public Font(string name)
        {
            this.name = name;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            Sprite sprite = new Sprite();
            sprite.texture = texture;
            sprite.rect = rect;
            if (texture != null)
            {
                sprite.name = texture.name;
            }
            return sprite;
        }
    }

    public class Animator : Behaviour
    {
        // Replaced, never changed in place, on SetInteger: a clone made by copying fields then
        // gets its own parameters at its first SetInteger.
        Dictionary<string, int> _integers = new Dictionary<string, int>();

        public int GetInteger(string name)
        {
            int value;
            _integers.TryGetValue(name, out value);
            return value;
        }

        public void SetInteger(string name, int value)
        {
            Dictionary<string, int> integers = new Dictionary<string, int>(_integers);
            integers[name] = value;
            _integers = integers;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
    }

    public class GUITexture : Behaviour
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset;
    }

    public class GUILayer : Behaviour
    {
    }

    public class Canvas : Behaviour
    {
    }

    public class LightmapData
    {
        public Texture2D lightmapFar;
    }

    public class LightmapSettings : Object
    {
        public static LightmapData[] lightmaps = new LightmapData[0];
    }
}
