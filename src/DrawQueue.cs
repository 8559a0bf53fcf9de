using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One frame's SpriteBatch draws, in call order: images (Texture) and strings (Text), each with its
/// GUI rectangle (pixels, y down from the top left) and tint. XNATest.OnGUI draws them with Unity's
/// GUI and clears the queue; GraphicsDevice.Clear clears it too.
/// </summary>
public class DrawQueue
{
    public class Item
    {
        public Rect Rect;
        public Texture Texture;
        /// <summary>
        /// Null for an image.
        /// </summary>
        public string Text;
        public Color Color;
    }

    public readonly List<Item> Items = new List<Item>();

    public void AddTexture(Rect rect, Texture texture, Color color)
    {
        Item item = new Item();
        item.Rect = rect;
        item.Texture = texture;
        item.Color = color;
        Items.Add(item);
    }

    public void AddText(Rect rect, string text, Color color)
    {
        Item item = new Item();
        item.Rect = rect;
        item.Text = text;
        item.Color = color;
        Items.Add(item);
    }

    public void Clear()
    {
        Items.Clear();
    }
}
