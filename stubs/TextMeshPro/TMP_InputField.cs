// Stand-in for TextMesh Pro's input field (TMPro.TMP_InputField): a Selectable holding text. Selecting
// it raises onSelect and focuses it at the end of the frame (isFocused), as TMP does. While focused it
// takes the characters the keyboard types (Keyboard.onTextInput), Backspace deletes (focusing selects
// all the text, onFocusSelectAll, so the first key replaces it), Enter ends the
// edit (onSubmit, onEndEdit) and Escape cancels it (the text before the edit comes back, onEndEdit).
// characterLimit and lineLimit hold; a change of text raises onValueChanged.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable, IPointerClickHandler, ISubmitHandler
    {
        public enum LineType
        {
            SingleLine,
            MultiLineSubmit,
            MultiLineNewline,
        }

        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class SelectionEvent : UnityEvent<string>
        {
        }

        [SerializeField]
        protected TMP_Text m_TextComponent;

        [SerializeField]
        protected string m_Text = "";

        [SerializeField]
        private int m_CharacterLimit;

        [SerializeField]
        private int m_LineLimit;

        [SerializeField]
        private LineType m_LineType = LineType.SingleLine;

        /// <summary>
        /// The end-edit, submit and deselect events have no public property in this stub, unlike
        /// TMP's onEndEdit, onSubmit and onDeselect. Code therefore cannot add listeners to them,
        /// and only serialized listeners run.
        /// </summary>
        [SerializeField]
        private SubmitEvent m_OnEndEdit = new SubmitEvent();

        [SerializeField]
        private SubmitEvent m_OnSubmit = new SubmitEvent();

        [SerializeField]
        private SelectionEvent m_OnSelect = new SelectionEvent();

        [SerializeField]
        private SelectionEvent m_OnDeselect = new SelectionEvent();

        [SerializeField]
        private OnChangeEvent m_OnValueChanged = new OnChangeEvent();

        [SerializeField]
        private bool m_OnFocusSelectAll = true;

        private bool m_AllowInput;
        private bool m_AllSelected;
        private bool m_ShouldActivateNextUpdate;
        private string m_OriginalText = "";
        private Keyboard m_TypingKeyboard;

        public string text
        {
            get { return m_Text; }
            set { SetText(value, true); }
        }

        public void SetTextWithoutNotify(string input)
        {
            SetText(input, false);
        }

        /// <summary>Most characters the field takes (0: no limit); setting it cuts the text.</summary>
        public int characterLimit
        {
            get { return m_CharacterLimit; }
            set
            {
                m_CharacterLimit = Math.Max(0, value);
                if (m_CharacterLimit > 0 && m_Text != null && m_Text.Length > m_CharacterLimit)
                {
                    SetText(m_Text, true);
                }
            }
        }

        /// <summary>Most lines of a multi-line field (0: no limit).</summary>
        public int lineLimit
        {
            get { return m_LineLimit; }
            set { m_LineLimit = Math.Max(0, value); }
        }

        /// <summary>Whether the field takes typing now (from the end of the frame it was selected in).</summary>
        public bool isFocused
        {
            get { return m_AllowInput; }
        }

        public SelectionEvent onSelect
        {
            get { return m_OnSelect; }
            set { m_OnSelect = value; }
        }

        public OnChangeEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        private void SetText(string value, bool sendCallback)
        {
            string input = value ?? "";
            if (m_LineType == LineType.SingleLine)
            {
                input = input.Replace("\0", "").Replace("\n", "").Replace("\r", "");
            }
            if (m_CharacterLimit > 0 && input.Length > m_CharacterLimit)
            {
                input = input.Substring(0, m_CharacterLimit);
            }
            if (m_Text == input)
            {
                return;
            }
            m_Text = input;
            UpdateLabel();
            if (sendCallback)
            {
                m_OnValueChanged.Invoke(m_Text);
            }
        }

        private void UpdateLabel()
        {
            if (m_TextComponent != null)
            {
                m_TextComponent.text = m_Text;
            }
        }

        /// <summary>Focuses the field at the end of this frame (TMP activates it in LateUpdate).</summary>
        public void ActivateInputField()
        {
            if (m_TextComponent != null && !m_TextComponent.isActiveAndEnabled)
            {
                return;
            }
            if (!isActiveAndEnabled)
            {
                return;
            }
            m_ShouldActivateNextUpdate = true;
        }

        private void ActivateInputFieldInternal()
        {
            if (EventSystem.current == null)
            {
                return;
            }
            if (EventSystem.current.currentSelectedGameObject != gameObject)
            {
                EventSystem.current.SetSelectedGameObject(gameObject);
            }
            m_AllowInput = true;
            m_AllSelected = m_OnFocusSelectAll;
            m_OriginalText = m_Text;
            HookKeyboard(true);
        }

        public void DeactivateInputField(bool clearSelection = false)
        {
            if (!m_AllowInput)
            {
                m_ShouldActivateNextUpdate = false;
                return;
            }
            m_AllowInput = false;
            m_ShouldActivateNextUpdate = false;
            HookKeyboard(false);
            m_OnEndEdit.Invoke(m_Text);
            if (clearSelection && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
            {
                EventSystem.current.SetSelectedGameObject(null);
            }
        }

        private void HookKeyboard(bool on)
        {
            if (m_TypingKeyboard != null)
            {
                m_TypingKeyboard.onTextInput -= OnTextInput;
                m_TypingKeyboard = null;
            }
            if (on && Keyboard.current != null)
            {
                m_TypingKeyboard = Keyboard.current;
                m_TypingKeyboard.onTextInput += OnTextInput;
            }
        }

        /// <summary>
        /// Unlike TMP, no content type, character validation or onValidateInput is applied to a
        /// typed character. The character always goes at the end of the text, since this stub has
        /// no caret and no partial selection.
        /// </summary>
        private void OnTextInput(char c)
        {
            if (!m_AllowInput || !IsInteractable())
            {
                return;
            }
            if (c == '\n' || c == '\r')
            {
                if (m_LineType != LineType.MultiLineNewline)
                {
                    return;
                }
                if (m_LineLimit > 0 && m_Text.Split('\n').Length >= m_LineLimit)
                {
                    return;
                }
            }
            else if (char.IsControl(c))
            {
                return;
            }
            string kept = m_AllSelected ? "" : m_Text;
            if (m_CharacterLimit > 0 && kept.Length >= m_CharacterLimit)
            {
                return;
            }
            m_AllSelected = false;
            SetText(kept + c, true);
        }

        private void LateUpdate()
        {
            if (m_ShouldActivateNextUpdate)
            {
                m_ShouldActivateNextUpdate = false;
                ActivateInputFieldInternal();
                return;
            }
            if (!m_AllowInput)
            {
                return;
            }
            // TMP reads editing keys in OnUpdateSelected from the queued key events. This stub
            // instead polls the current keyboard each frame while focused.
            Keyboard keyboard = Keyboard.current;
            if (keyboard == null)
            {
                return;
            }
            // Backspace always drops the last character, or the whole text while it is all
            // selected. TMP deletes at the caret or the selection instead. Delete, the arrow keys
            // and clipboard shortcuts are not handled here.
            if (keyboard.FindKey("backspace").wasPressedThisFrame && m_Text.Length > 0)
            {
                SetText(m_AllSelected ? "" : m_Text.Substring(0, m_Text.Length - 1), true);
                m_AllSelected = false;
            }
            if (keyboard.enterKey.wasPressedThisFrame || keyboard.FindKey("numpadEnter").wasPressedThisFrame)
            {
                if (m_LineType != LineType.MultiLineNewline)
                {
                    m_OnSubmit.Invoke(m_Text);
                    DeactivateInputField();
                }
            }
            else if (keyboard.escapeKey.wasPressedThisFrame)
            {
                // Escape cancels the edit: the text from before comes back.
                SetText(m_OriginalText, true);
                DeactivateInputField();
            }
        }

        protected override void OnEnable()
        {
            // A clone starts with the state of its original copied: begin unfocused.
            m_AllowInput = false;
            m_ShouldActivateNextUpdate = false;
            m_TypingKeyboard = null;
            base.OnEnable();
            UpdateLabel();
        }

        protected override void OnDisable()
        {
            m_AllowInput = false;
            m_ShouldActivateNextUpdate = false;
            HookKeyboard(false);
            base.OnDisable();
        }

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            m_OnSelect.Invoke(m_Text);
            ActivateInputField();
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            DeactivateInputField();
            base.OnDeselect(eventData);
            m_OnDeselect.Invoke(m_Text);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            ActivateInputField();
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            if (!isFocused)
            {
                m_ShouldActivateNextUpdate = true;
            }
        }
    }
}
