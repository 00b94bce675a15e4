// Stand-in for the Unity engine's UI and audio, not the engine itself: the state that the scripts
// set and read, with nothing drawn or played.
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
    }

    public class Slider : Behaviour
    {
        public float minValue, maxValue = 1;
        float current;

        public float value
        {
            get => current;
            set => current = Math.Clamp(value, minValue, maxValue);
        }
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        // What the scene's OnClick calls: a script's public handler, with its int argument where it
        // has one.
        public string onClick;
        public Image image => GetComponent<Image>();
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}
