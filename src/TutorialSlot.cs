/*
 * Shows one tutorial entry as a button that passes itself to a callback when clicked.
 */
using TMPro;
using Tool.Database;
using UnityEngine;
using UnityEngine.Events;

public class TutorialSlot : MonoBehaviour
{
    public DataTutorial data;
    TextMeshProUGUI text;
    System.Action<TutorialSlot> action;
    ButtonExtension buttonExtension;
    
    public GameObject selected;

    /// <summary>
    /// Init uses the button and text found here, so Awake must have run first.
    /// </summary>
    void Awake()
    {
        buttonExtension = GetComponentInChildren<ButtonExtension>();
        buttonExtension.AddOnClick(Click);
        text = GetComponentInChildren<TextMeshProUGUI>();
    }

    public void Click()
    {
        if (null == data) return;
        if (null != action) action(this);
    }

    public void Init(DataTutorial data, System.Action<TutorialSlot> action)
    {
        this.data = data;
        this.action = action;
        // A null entry shows "???" with the button disabled, and Click also ignores it.
        if (null == data)
        {
            buttonExtension.enabled = false;
            text.text = "???";
        }
        else
        {
            buttonExtension.enabled = true;
            text.text = Lean.Localization.LeanLocalization.GetTranslationText(data.SlotName);
        }
    }

}
