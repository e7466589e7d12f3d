// Stands in for Unity's UI Slider (left to right): value is kept within minValue..maxValue (rounded
// when wholeNumbers), and a change invokes onValueChanged. Pressing or dragging the left button over
// it sets the value from where the pointer lies across its rect on screen.
#pragma warning disable CS0649 // serialized fields: set from prefab data and copied by Instantiate
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Slider : Selectable, IPointerDownHandler, IDragHandler
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] private float m_MinValue;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private bool m_WholeNumbers;
        [SerializeField] protected float m_Value;
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

        public virtual float value
        {
            get => m_Value;
            set
            {
                float v = Mathf.Clamp(value, m_MinValue, m_MaxValue);
                if (m_WholeNumbers) v = Mathf.RoundToInt(v);
                if (v == m_Value) return;
                m_Value = v;
                m_OnValueChanged.Invoke(v);
            }
        }

        public virtual void OnPointerDown(PointerEventData eventData) => SetFromPointer(eventData);

        public virtual void OnDrag(PointerEventData eventData) => SetFromPointer(eventData);

        void SetFromPointer(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !Usable) return;
            Rect r = Canvas.ScreenRect(transform);
            if (r.width <= 0) return;
            value = Mathf.Lerp(m_MinValue, m_MaxValue, Mathf.Clamp01((eventData.position.x - r.x) / r.width));
        }
    }
}
