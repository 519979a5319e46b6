// Part of the stand-in for the Unity engine: the UI controls (UnityEngine.UI), EventSystem and two namespaces the scripts import.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Text : MonoBehaviour
    {
        public string text { get; set; } = "";
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }

        /// <summary>
        /// Leaves the size as it is; Unity sizes the image to its sprite.
        /// </summary>
        public void SetNativeSize()
        {
        }
    }

    public class InputField : MonoBehaviour
    {
        public string text { get; set; } = "";
    }

    public class Slider : MonoBehaviour
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float m_Value;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        // Kept within 0..1; a change raises onValueChanged.
        public float value
        {
            get { return m_Value; }
            set
            {
                // The range is fixed here; Unity clamps to the slider's minValue and maxValue,
                // which are 0 and 1 only by default.
                float v = Math.Clamp(value, 0f, 1f);
                if (v == m_Value)
                    return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Toggle : MonoBehaviour
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool m_IsOn;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (value == m_IsOn)
                    return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }

        public void SetIsOnWithoutNotify(bool value)
        {
            m_IsOn = value;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
    }
}

namespace UnityEngine.U2D
{
    internal static class Placeholder
    {
    }
}

namespace UnityEngine.SocialPlatforms
{
    internal static class Placeholder
    {
    }
}
