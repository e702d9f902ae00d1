// Stand-in for Febucci Text Animator (Febucci.UI.TextAnimatorPlayer): the typewriter. Nothing is
// animated here: ShowText puts the whole text on the object's TMP text at once and raises
// onTypewriterStart then onTextShowed in the same call.
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace Febucci.UI
{
    /// <summary>Shows a text on its object's TMP text, at once (no letter-by-letter reveal here).</summary>
    public class TextAnimatorPlayer : MonoBehaviour
    {
        /// <summary>Raised when the typewriter starts showing a text.</summary>
        public UnityEvent onTypewriterStart = new UnityEvent();

        /// <summary>Raised when the whole text is shown.</summary>
        public UnityEvent onTextShowed = new UnityEvent();

        /// <summary>The TMP text this player writes to (on the same object).</summary>
        public TMP_Text textComponent
        {
            get { return GetComponent<TMP_Text>(); }
        }

        /// <summary>Puts the text on the TMP text and shows all of it at once.</summary>
        public void ShowText(string text)
        {
            TMP_Text target = textComponent;
            if (target != null)
            {
                target.text = text;
            }
            StartShowingText();
        }

        /// <summary>Shows the current text: onTypewriterStart, then onTextShowed.</summary>
        public void StartShowingText(bool restart = false)
        {
            onTypewriterStart?.Invoke();
            onTextShowed?.Invoke();
        }
    }
}
