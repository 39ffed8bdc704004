// Stand-in for Unity's UI components (UnityEngine.UI): what the scripts read and set, and what a player's
// drag or tap changes.
using System;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Image : Behaviour { }

    public class Slider : Behaviour
    {
        /// <summary>A persistent listener, as set in the inspector: the method called by name on the target.</summary>
        [Serializable]
        public class SliderEvent
        {
            public Object target;
            public string method;
        }

        float m_Value;
        public SliderEvent onValueChanged = new SliderEvent();

        /// <summary>Setting a new value runs onValueChanged, as a drag does.</summary>
        public float value
        {
            get => m_Value;
            set
            {
                if (m_Value == value) return;
                m_Value = value;
                if (onValueChanged.target && !Engine.building) Engine.Call(onValueChanged.target, onValueChanged.method);
            }
        }
    }
}
