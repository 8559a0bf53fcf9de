using UnityEngine;

using Platformer;

/// <summary>
/// Starts the XNA game and drives it. Every scene holds one: the first creates the one
/// PlatformerGame (a second would throw in Accelerometer.Initialize) and the others run the same
/// game. Each frame Update runs one game Tick (Update and Draw), and OnGUI draws what its
/// SpriteBatch queued since the game's Draw cleared the device.
/// </summary>
public class XNATest : MonoBehaviour
{
    public static PlatformerGame game;

    void Awake()
    {
        if (game == null)
        {
            game = new PlatformerGame();
            game.Run();
        }
    }

    void Update()
    {
        game.Tick();
    }

    void OnGUI()
    {
        DrawQueue queue = game.GraphicsDevice.DrawQueue;
        Color guiColor = GUI.color;
        foreach (DrawQueue.Item item in queue.Items)
        {
            GUI.color = item.Color;
            if (item.Text != null)
            {
                GUI.Label(item.Rect, item.Text);
            }
            else
            {
                GUI.DrawTexture(item.Rect, item.Texture);
            }
        }
        GUI.color = guiColor;
    }
}
