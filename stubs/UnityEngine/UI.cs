// Part of the plain Unity stand-in: UnityEngine.UI (uGUI) components as plain data; nothing is drawn.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        // The host clicks with onClick.Invoke(); like Unity's Invoke, it does not check interactable.
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Selectable
    {
        bool _isOn;

        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        // Setting a different value fires onValueChanged with the new value.
        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn == value)
                {
                    return;
                }
                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
        float _value;

        public float minValue;
        public float maxValue = 1f;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        // The value is kept within minValue and maxValue; setting a different one fires onValueChanged with it.
        public float value
        {
            get { return _value; }
            set
            {
                value = System.Math.Min(System.Math.Max(value, minValue), maxValue);
                if (_value == value)
                {
                    return;
                }
                _value = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
