using UnityEngine;

/// <summary>
/// The on-screen joystick of the level scenes. It draws nothing: it turns the touches (or the held
/// mouse button) into VJRnormals and Fire, which GameControl reads while playing.
/// The stick's region is a square with a side of half the screen height, in the lower right
/// corner (right stick) or the lower left corner (left stick); its centre is the stick's centre.
/// In follow mode the region is the lower left square as well, and a touch that begins in it is
/// the stick, centred where it began, for as long as it lasts. Any other touch holds Fire.
/// </summary>
public class VirtualJoystickRegion : MonoBehaviour
{
    public static Vector2 VJRnormals;
    public static bool Fire;
    public static bool VJRight = true;
    public static bool VJFollow = false;
    public static bool VJEnabled = true;

    // The mouse stands for a touch with this finger id.
    const int MouseId = -1;
    const int NoFinger = -2;

    // Follow mode: the finger that holds the stick and where its touch began.
    int _followId = NoFinger;
    Vector2 _followCentre;

    void Update()
    {
        VJRnormals = new Vector2(0, 0);
        Fire = false;
        if (!VJEnabled && !VJFollow)
        {
            _followId = NoFinger;
            return;
        }

        Touch[] touches = Input.touches;
        bool followHeld = false;
        foreach (Touch touch in touches)
        {
            followHeld |= ApplyTouch(touch.fingerId, touch.position);
        }
        // The mouse counts only when no finger touches, since Unity also reports a touch as the mouse.
        if (touches.Length == 0 && Input.GetMouseButton(0))
        {
            followHeld |= ApplyTouch(MouseId, new Vector2(Input.mousePosition.x, Input.mousePosition.y));
        }
        if (!followHeld)
        {
            _followId = NoFinger;
        }
    }

    /// <summary>
    /// Applies one touch; returns true when it is the follow stick's touch.
    /// </summary>
    bool ApplyTouch(int id, Vector2 position)
    {
        float side = Screen.height / 2.0f;
        float left = (VJRight && !VJFollow) ? Screen.width - side : 0;
        bool inside = position.x >= left && position.x <= left + side && position.y <= side;

        if (VJFollow)
        {
            if (_followId == NoFinger && inside)
            {
                _followId = id;
                _followCentre = position;
            }
            if (_followId == id)
            {
                SetStick(_followCentre, position, side / 2);
                return true;
            }
            Fire = true;
            return false;
        }

        if (inside)
        {
            SetStick(new Vector2(left + side / 2, side / 2), position, side / 2);
        }
        else
        {
            Fire = true;
        }
        return false;
    }

    /// <summary>
    /// The offset from the centre in radii, shortened to a length of at most 1.
    /// </summary>
    static void SetStick(Vector2 centre, Vector2 position, float radius)
    {
        float x = (position.x - centre.x) / radius;
        float y = (position.y - centre.y) / radius;
        float length = Mathf.Sqrt(x * x + y * y);
        if (length > 1)
        {
            x /= length;
            y /= length;
        }
        VJRnormals = new Vector2(x, y);
    }
}
