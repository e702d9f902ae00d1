// Stand-in for Unity UI's Slider (UnityEngine.UI): a value between minValue and maxValue (whole
// numbers if asked), raising onValueChanged when it changes; a move left/right (or up/down) on a
// selected slider steps it by a tenth of the range (1 for whole numbers), as in Unity. The fill
// rect's anchors follow the value. Pointer dragging needs layout and is left out.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        public enum Direction
        {
            LeftToRight,
            RightToLeft,
            BottomToTop,
            TopToBottom,
        }

        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField]
        private RectTransform m_FillRect;

        [SerializeField]
        private RectTransform m_HandleRect;

        [SerializeField]
        private Direction m_Direction = Direction.LeftToRight;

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

        public RectTransform handleRect
        {
            get { return m_HandleRect; }
            set
            {
                m_HandleRect = value;
                UpdateVisuals();
            }
        }

        public Direction direction
        {
            get { return m_Direction; }
            set
            {
                m_Direction = value;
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

        private bool horizontal
        {
            get { return m_Direction == Direction.LeftToRight || m_Direction == Direction.RightToLeft; }
        }

        private bool reverseValue
        {
            get { return m_Direction == Direction.RightToLeft || m_Direction == Direction.TopToBottom; }
        }

        /// <summary>The fill and handle anchors follow the value, as Unity lays them out.</summary>
        private void UpdateVisuals()
        {
            int axis = horizontal ? 0 : 1;
            float n = normalizedValue;
            if (m_FillRect != null)
            {
                Vector2 anchorMin = Vector2.zero;
                Vector2 anchorMax = Vector2.one;
                if (reverseValue)
                {
                    anchorMin[axis] = 1f - n;
                }
                else
                {
                    anchorMax[axis] = n;
                }
                m_FillRect.anchorMin = anchorMin;
                m_FillRect.anchorMax = anchorMax;
            }
            if (m_HandleRect != null)
            {
                Vector2 anchorMin = Vector2.zero;
                Vector2 anchorMax = Vector2.one;
                anchorMin[axis] = anchorMax[axis] = reverseValue ? 1f - n : n;
                m_HandleRect.anchorMin = anchorMin;
                m_HandleRect.anchorMax = anchorMax;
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
                    if (horizontal && FindSelectableOnLeft() == null)
                    {
                        Set(reverseValue ? value + stepSize : value - stepSize, true);
                    }
                    else
                    {
                        base.OnMove(eventData);
                    }
                    break;
                case MoveDirection.Right:
                    if (horizontal && FindSelectableOnRight() == null)
                    {
                        Set(reverseValue ? value - stepSize : value + stepSize, true);
                    }
                    else
                    {
                        base.OnMove(eventData);
                    }
                    break;
                case MoveDirection.Up:
                    if (!horizontal && FindSelectableOnUp() == null)
                    {
                        Set(reverseValue ? value - stepSize : value + stepSize, true);
                    }
                    else
                    {
                        base.OnMove(eventData);
                    }
                    break;
                case MoveDirection.Down:
                    if (!horizontal && FindSelectableOnDown() == null)
                    {
                        Set(reverseValue ? value + stepSize : value - stepSize, true);
                    }
                    else
                    {
                        base.OnMove(eventData);
                    }
                    break;
            }
        }

        // With automatic navigation the slider's own axis moves the value, not the selection.
        public override Selectable FindSelectableOnLeft()
        {
            if (navigation.mode == Navigation.Mode.Automatic && horizontal)
            {
                return null;
            }
            return base.FindSelectableOnLeft();
        }

        public override Selectable FindSelectableOnRight()
        {
            if (navigation.mode == Navigation.Mode.Automatic && horizontal)
            {
                return null;
            }
            return base.FindSelectableOnRight();
        }

        public override Selectable FindSelectableOnUp()
        {
            if (navigation.mode == Navigation.Mode.Automatic && !horizontal)
            {
                return null;
            }
            return base.FindSelectableOnUp();
        }

        public override Selectable FindSelectableOnDown()
        {
            if (navigation.mode == Navigation.Mode.Automatic && !horizontal)
            {
                return null;
            }
            return base.FindSelectableOnDown();
        }
    }
}
