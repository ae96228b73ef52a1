// Stand-in for UnityEngine.UI's Selectable, Button and Slider (Unity UI, not available here): state and click event, no drawing.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        // Serialized, so Instantiate copies its persistent listeners.
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
    }

    public class Slider : Selectable
    {
        [SerializeField] float m_MaxValue = 1;
        [SerializeField] float m_Value;

        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; m_Value = Clamp(m_Value); } }
        public float value { get => m_Value; set => m_Value = Clamp(value); }

        // Between 0 (the minimum value) and maxValue.
        float Clamp(float v) => v < 0 ? 0 : v > m_MaxValue ? m_MaxValue : v;
    }
}
