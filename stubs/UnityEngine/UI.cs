// Stand-in for the Unity engine's UI: the components the game's screens use, holding their values.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Slider : Behaviour
    {
        float current;
        public float minValue, maxValue = 1;
        public float value { get => current; set => current = Mathf.Clamp(value, minValue, maxValue); }
    }

    public class Dropdown : Behaviour
    {
        public int value;
        public Text captionText;
        public List<string> options = new List<string>();
        // Host: what the scene wires to the dropdown's change.
        public Action<int> onValueChanged;
    }

    public class ScrollRect : Behaviour
    {
        public float verticalNormalizedPosition;
    }

    public class CanvasScaler : Behaviour
    {
        public Vector2 referenceResolution;
    }
}
