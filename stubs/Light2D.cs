// Replacement for the third-party 2D light component (the light on the fireball prefabs' child object).
// Its delegate Light2DEvent and enum LightEventListenerType live in src/Light2D.cs.
using UnityEngine;

public class Light2D : MonoBehaviour
{
    Color _lightColor = Color.white;

    public Color LightColor
    {
        get { return _lightColor; }
        set { _lightColor = value; }
    }
}
