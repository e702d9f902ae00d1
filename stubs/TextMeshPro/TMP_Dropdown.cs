// Stand-in for TextMesh Pro's dropdown (TMPro.TMP_Dropdown): a list of options and the chosen index.
// A click or submit opens the list as TMP does: a child "Dropdown List" holding one toggle "Item i:
// text" an option (with a TextMeshProUGUI label), the chosen one on and selected; clicking an item
// chooses it (onValueChanged) and closes the list; cancel (on the dropdown or an item) closes it.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Dropdown : Selectable, IPointerClickHandler, ISubmitHandler, ICancelHandler
    {
        /// <summary>
        /// The stub stores the sprite but has no image property, and neither the caption nor the
        /// list ever shows it. TMP's OptionData exposes image, and TMP displays it on the caption
        /// and on each item.
        /// </summary>
        [Serializable]
        public class OptionData
        {
            [SerializeField]
            private string m_Text;

            [SerializeField]
            private Sprite m_Image;

            public OptionData()
            {
            }

            public OptionData(string text)
            {
                m_Text = text;
            }

            public OptionData(string text, Sprite image)
            {
                m_Text = text;
                m_Image = image;
            }

            public string text
            {
                get { return m_Text; }
                set { m_Text = value; }
            }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        /// <summary>One item of the open list: pointing at it selects it; cancel closes the list.</summary>
        public class DropdownItem : MonoBehaviour, IPointerEnterHandler, ICancelHandler
        {
            internal TMP_Dropdown m_Dropdown;

            public TMP_Text text;

            public Toggle toggle;

            public virtual void OnPointerEnter(PointerEventData eventData)
            {
                if (EventSystem.current != null)
                {
                    EventSystem.current.SetSelectedGameObject(gameObject);
                }
            }

            public virtual void OnCancel(BaseEventData eventData)
            {
                if (m_Dropdown != null)
                {
                    m_Dropdown.Hide();
                }
            }
        }

        [SerializeField]
        private TMP_Text m_CaptionText;

        [SerializeField]
        private int m_Value;

        [SerializeField]
        private List<OptionData> m_Options = new List<OptionData>();

        [SerializeField]
        private DropdownEvent m_OnValueChanged = new DropdownEvent();

        private GameObject m_Dropdown;

        public List<OptionData> options
        {
            get { return m_Options; }
            set
            {
                m_Options = value;
                RefreshShownValue();
            }
        }

        public DropdownEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public int value
        {
            get { return m_Value; }
            set { SetValue(value, true); }
        }

        public void SetValueWithoutNotify(int input)
        {
            SetValue(input, false);
        }

        private void SetValue(int input, bool sendCallback)
        {
            if (input == m_Value || options.Count == 0)
            {
                return;
            }
            m_Value = Mathf.Clamp(input, 0, options.Count - 1);
            RefreshShownValue();
            if (sendCallback)
            {
                m_OnValueChanged.Invoke(m_Value);
            }
        }

        /// <summary>Shows the chosen option on the caption.</summary>
        public void RefreshShownValue()
        {
            OptionData data = options.Count > 0 && m_Value >= 0 && m_Value < options.Count ? options[m_Value] : new OptionData();
            if (m_CaptionText != null)
            {
                m_CaptionText.text = data.text ?? "";
            }
        }

        protected override void Start()
        {
            base.Start();
            RefreshShownValue();
        }

        protected override void OnDisable()
        {
            ImmediateDestroyDropdownList();
            base.OnDisable();
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            Show();
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            Show();
        }

        public virtual void OnCancel(BaseEventData eventData)
        {
            Hide();
        }

        /// <summary>Opens the list: one toggle an option, the chosen one on and selected.</summary>
        public void Show()
        {
            if (!IsActive() || !IsInteractable() || m_Dropdown != null)
            {
                return;
            }
            // TMP builds the list from its template and puts a full-screen blocker behind it, so a
            // click outside closes the list. This stub builds bare objects and adds no blocker, so
            // only an item click, cancel or disabling the dropdown closes it.
            m_Dropdown = new GameObject("Dropdown List");
            m_Dropdown.transform.SetParent(transform, false);
            Toggle chosen = null;
            List<Toggle> items = new List<Toggle>();
            for (int i = 0; i < options.Count; i++)
            {
                OptionData data = options[i];
                GameObject item = new GameObject("Item " + i + ": " + (data.text ?? ""));
                item.transform.SetParent(m_Dropdown.transform, false);
                // Items are laid out downwards, one line each.
                item.transform.localPosition = new Vector3(0f, -20f * i, 0f);
                GameObject label = new GameObject("Item Label");
                label.transform.SetParent(item.transform, false);
                TextMeshProUGUI text = label.AddComponent<TextMeshProUGUI>();
                text.text = data.text ?? "";
                Toggle toggle = item.AddComponent<Toggle>();
                toggle.targetGraphic = text;
                DropdownItem dropdownItem = item.AddComponent<DropdownItem>();
                dropdownItem.m_Dropdown = this;
                dropdownItem.text = text;
                dropdownItem.toggle = toggle;
                toggle.SetIsOnWithoutNotify(i == m_Value);
                if (i == m_Value)
                {
                    chosen = toggle;
                }
                Toggle captured = toggle;
                toggle.onValueChanged.AddListener(x => OnSelectItem(captured));
                items.Add(toggle);
            }
            // Up and down move between the items (TMP sets explicit navigation among them).
            for (int i = 0; i < items.Count; i++)
            {
                Navigation nav = new Navigation();
                nav.mode = Navigation.Mode.Explicit;
                nav.selectOnUp = i > 0 ? items[i - 1] : null;
                nav.selectOnDown = i < items.Count - 1 ? items[i + 1] : null;
                items[i].navigation = nav;
            }
            if (chosen != null && EventSystem.current != null)
            {
                EventSystem.current.SetSelectedGameObject(chosen.gameObject);
            }
        }

        /// <summary>Closes the list (at the end of the frame, as TMP's fade-out ends).</summary>
        public void Hide()
        {
            if (m_Dropdown == null)
            {
                return;
            }
            GameObject list = m_Dropdown;
            m_Dropdown = null;
            Destroy(list);
            Select();
        }

        private void ImmediateDestroyDropdownList()
        {
            if (m_Dropdown != null)
            {
                DestroyImmediate(m_Dropdown);
                m_Dropdown = null;
            }
        }

        private void OnSelectItem(Toggle toggle)
        {
            if (!toggle.isOn)
            {
                toggle.SetIsOnWithoutNotify(true);
            }
            int selectedIndex = -1;
            Transform tr = toggle.transform;
            Transform parent = tr.parent;
            if (parent != null)
            {
                // TMP subtracts one from the child index because its hidden template item is the
                // list's first child. Here the items are the list's only children, so the child
                // index is the option index as it stands.
                for (int i = 0; i < parent.childCount; i++)
                {
                    if (parent.GetChild(i) == tr)
                    {
                        selectedIndex = i;
                        break;
                    }
                }
            }
            if (selectedIndex < 0)
            {
                return;
            }
            value = selectedIndex;
            Hide();
        }
    }
}
