// Stand-in for Unity UI's Scrollbar (UnityEngine.UI): a value from 0 to 1, raising onValueChanged
// when it changes.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Scrollbar : Selectable
    {
        [Serializable]
        public class ScrollEvent : UnityEvent<float>
        {
        }

        [SerializeField]
        private float m_Value;

        /// <summary>
        /// Unity exposes this as a public onValueChanged property; this stub doesn't, so code can't
        /// add listeners.
        /// </summary>
        [SerializeField]
        private ScrollEvent m_OnValueChanged = new ScrollEvent();

        public float value
        {
            get { return m_Value; }
            set { Set(value, true); }
        }

        private void Set(float input, bool sendCallback)
        {
            float newValue = Mathf.Clamp01(input);
            if (m_Value == newValue)
            {
                return;
            }
            m_Value = newValue;
            if (sendCallback)
            {
                m_OnValueChanged.Invoke(m_Value);
            }
        }
    }
}
