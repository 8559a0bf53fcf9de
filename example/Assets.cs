// The example host standing in for Unity's editor-made assets: it serves blank placeholder art, silent
// clips, a font, materials and the prefabs (with the children and components the scripts look up) for
// whatever Resources.Load asks for. Nothing here is the game's own art.
using System;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Stands in for Unity's built-in Halo component, which the wizard prefab carries as his shield
    /// glow (Wizard.cs looks it up by the name "Halo" and switches it on and off).
    /// </summary>
    public class Halo : Behaviour
    {
    }

    public static class Assets
    {
        const int TextureSize = 16;
        const int ClipFrequency = 44100;

        public static void Register()
        {
            Resources.Resolver = Resolve;
        }

        /// <summary>
        /// A blank placeholder for the path, by the type asked for; registered by Resources itself.
        /// Untyped requests outside Prefabs/ are guessed from the folder.
        /// </summary>
        static UnityEngine.Object Resolve(string path, Type type)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            bool untyped = type == null || type == typeof(UnityEngine.Object);
            if (path.StartsWith("Prefabs/") && (untyped || type == typeof(GameObject)))
            {
                return CreatePrefab(name);
            }
            if (type == typeof(AudioClip) || (untyped && path.StartsWith("Sounds/")))
            {
                return Clip(name);
            }
            if (type == typeof(Font) || (untyped && path.StartsWith("Fonts/")))
            {
                return new Font(name);
            }
            if (type == typeof(Material))
            {
                return BlankMaterial(name);
            }
            if (type == typeof(Sprite))
            {
                return BlankSprite(name);
            }
            if (untyped || type == typeof(Texture) || type == typeof(Texture2D))
            {
                return Texture(name);
            }
            return null;
        }

        public static Texture2D Texture(string name)
        {
            Texture2D texture = new Texture2D(TextureSize, TextureSize);
            texture.name = name;
            return texture;
        }

        /// <summary>
        /// A silent clip one second long.
        /// </summary>
        public static AudioClip Clip(string name)
        {
            return AudioClip.Create(name, ClipFrequency, 1, ClipFrequency, false);
        }

        static Sprite BlankSprite(string name)
        {
            return Sprite.Create(Texture(name), new Rect(0, 0, TextureSize, TextureSize), new Vector2(0.5f, 0.5f), 100f);
        }

        /// <summary>
        /// The prefab named by the last part of a Prefabs/ path, shaped as GameScreen, Map, Wizard and
        /// Fire use it: tiles are cubes with faces, everything else is a sprite.
        /// </summary>
        static GameObject CreatePrefab(string name)
        {
            GameObject prefab = new GameObject(name);
            switch (name)
            {
                case "Cube":
                    // Floor and wall cell: three faces and a collider that a passable wall turns off.
                    Face(prefab, "Bottom");
                    Face(prefab, "Front");
                    Face(prefab, "Left");
                    prefab.AddComponent<BoxCollider>();
                    break;
                case "Platform":
                case "Door1":
                case "Door2":
                    Face(prefab, "Bottom");
                    Face(prefab, "Front");
                    break;
                case "Stairs":
                case "Tree":
                    // A single mesh; CreateTile gives it the map's stairs or tree material.
                    prefab.AddComponent<MeshRenderer>().sharedMaterial = BlankMaterial(name);
                    break;
                case "LampLight":
                case "LampLight2":
                    prefab.AddComponent<Light>();
                    prefab.tag = "LampLight";
                    break;
                default:
                    prefab.AddComponent<SpriteRenderer>().sprite = BlankSprite(name);
                    prefab.AddComponent<Animator>();
                    if (name == "Wizard")
                    {
                        prefab.AddComponent<Halo>();
                    }
                    if (name.StartsWith("Fire") && name != "FireGen")
                    {
                        // The fireball's glow: the child that Fire.cs tints with the ball's colour.
                        GameObject glow = new GameObject("Light");
                        glow.transform.parent = prefab.transform;
                        glow.AddComponent<Light2D>();
                    }
                    break;
            }
            return prefab;
        }

        static void Face(GameObject parent, string name)
        {
            GameObject face = new GameObject(name);
            face.transform.parent = parent.transform;
            face.AddComponent<MeshRenderer>().sharedMaterial = BlankMaterial(name);
        }

        static Material BlankMaterial(string name)
        {
            Material material = new Material(Shader.Find("Diffuse"));
            material.name = name;
            return material;
        }
    }
}
