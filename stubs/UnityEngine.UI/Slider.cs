// Stand-in for Unity UI's Slider (UnityEngine.UI), left to right: a value between minValue and
// maxValue (whole numbers if asked), raising onValueChanged when it changes; a move left or right on
// a selected slider steps it by a tenth of the range (1 for whole numbers), as in Unity. The fill
// rect's anchors follow the value. Pointer dragging needs layout and is left out.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Unlike Unity's Slider, there is no direction or handleRect property, so the value cannot run
    /// reversed or vertically and no handle is positioned. There is also no OnPointerDown, so
    /// pressing on the track does not set the value as it does in Unity.
    /// </summary>
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField]
        private RectTransform m_FillRect;

        [SerializeField]
        private float m_MinValue;

        [SerializeField]
        private float m_MaxValue = 1f;

        [SerializeField]
        private bool m_WholeNumbers;

        [SerializeField]
        protected float m_Value;

        [SerializeField]
        private SliderEvent m_OnValueChanged = new SliderEvent();

        public RectTransform fillRect
        {
            get { return m_FillRect; }
            set
            {
                m_FillRect = value;
                UpdateVisuals();
            }
        }

        /// <summary>Setting it clamps the value again (raising onValueChanged if that changes it).</summary>
        public float minValue
        {
            get { return m_MinValue; }
            set
            {
                if (m_MinValue == value)
                {
                    return;
                }
                m_MinValue = value;
                Set(m_Value, true);
                UpdateVisuals();
            }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set
            {
                if (m_MaxValue == value)
                {
                    return;
                }
                m_MaxValue = value;
                Set(m_Value, true);
                UpdateVisuals();
            }
        }

        public bool wholeNumbers
        {
            get { return m_WholeNumbers; }
            set
            {
                if (m_WholeNumbers == value)
                {
                    return;
                }
                m_WholeNumbers = value;
                Set(m_Value, true);
                UpdateVisuals();
            }
        }

        public virtual float value
        {
            get { return m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; }
            set { Set(value, true); }
        }

        public virtual void SetValueWithoutNotify(float input)
        {
            Set(input, false);
        }

        public float normalizedValue
        {
            get
            {
                if (Mathf.Approximately(minValue, maxValue))
                {
                    return 0f;
                }
                return Mathf.InverseLerp(minValue, maxValue, value);
            }
            set { this.value = Mathf.Lerp(minValue, maxValue, value); }
        }

        public SliderEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        private float stepSize
        {
            get { return wholeNumbers ? 1f : (maxValue - minValue) * 0.1f; }
        }

        private float ClampValue(float input)
        {
            float newValue = Mathf.Clamp(input, minValue, maxValue);
            if (wholeNumbers)
            {
                newValue = Mathf.Round(newValue);
            }
            return newValue;
        }

        protected virtual void Set(float input, bool sendCallback)
        {
            float newValue = ClampValue(input);
            if (m_Value == newValue)
            {
                return;
            }
            m_Value = newValue;
            UpdateVisuals();
            if (sendCallback)
            {
                m_OnValueChanged.Invoke(newValue);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            Set(m_Value, false);
            UpdateVisuals();
        }

        /// <summary>The fill's right edge follows the value, as Unity lays it out.</summary>
        private void UpdateVisuals()
        {
            // Unity sets the image's fillAmount instead of the anchors when the fill rect holds an
            // Image of type Filled. This stub always moves the anchors.
            if (m_FillRect != null)
            {
                m_FillRect.anchorMin = Vector2.zero;
                m_FillRect.anchorMax = new Vector2(normalizedValue, 1f);
            }
        }

        public override void OnMove(AxisEventData eventData)
        {
            if (!IsActive() || !IsInteractable())
            {
                base.OnMove(eventData);
                return;
            }
            switch (eventData.moveDir)
            {
                case MoveDirection.Left:
                    if (FindSelectableOnLeft() == null)
                    {
                        Set(value - stepSize, true);
                    }
                    else
                    {
                        base.OnMove(eventData);
                    }
                    break;
                case MoveDirection.Right:
                    if (FindSelectableOnRight() == null)
                    {
                        Set(value + stepSize, true);
                    }
                    else
                    {
                        base.OnMove(eventData);
                    }
                    break;
                default:
                    base.OnMove(eventData);
                    break;
            }
        }

        // With automatic navigation left and right move the value, not the selection.
        public override Selectable FindSelectableOnLeft()
        {
            if (navigation.mode == Navigation.Mode.Automatic)
            {
                return null;
            }
            return base.FindSelectableOnLeft();
        }

        public override Selectable FindSelectableOnRight()
        {
            if (navigation.mode == Navigation.Mode.Automatic)
            {
                return null;
            }
            return base.FindSelectableOnRight();
        }
    }
}
