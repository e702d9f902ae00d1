// Stand-in for Febucci Text Animator's example script (Febucci.UI.Examples.SetTextOnEnable): when
// enabled, or on Restart, it shows its text again through the object's TextAnimatorPlayer (at once,
// as the stand-in player does).
using TMPro;
using UnityEngine;

namespace Febucci.UI.Examples
{
    /// <summary>Replays a text on its object each time it is enabled or restarted.</summary>
    public class SetTextOnEnable : MonoBehaviour
    {
        /// <summary>The text shown on enable (empty: the object's current text).</summary>
        [TextArea]
        public string text;

        private void OnEnable()
        {
            Restart();
        }

        /// <summary>Shows the text again (the stored one, else the object's current text).</summary>
        public void Restart()
        {
            TMP_Text target = GetComponent<TMP_Text>();
            string shown = !string.IsNullOrEmpty(text) ? text : (target != null ? target.text : null);
            Show(shown);
        }

        /// <summary>Stores a new text and shows it.</summary>
        public void Restart(string newText)
        {
            text = newText;
            Show(newText);
        }

        private void Show(string shown)
        {
            TextAnimatorPlayer player = GetComponent<TextAnimatorPlayer>();
            if (player != null)
            {
                player.ShowText(shown);
                return;
            }
            TMP_Text target = GetComponent<TMP_Text>();
            if (target != null && shown != null)
            {
                target.text = shown;
            }
        }
    }
}
