using System;
using Lean.Localization;
using TMPro;

/// <summary>
/// Text setting that reports every edit straight to the callback.
/// </summary>
public class ModSettingInput : BasePanel
{
    public TextMeshProUGUI nameText;
    private TMP_InputField inputField;

    private Action<string> action;

    protected override void Awake()
    {
        base.Awake();
        inputField = GetController<TMP_InputField>("Input");
        nameText = GetController<TextMeshProUGUI>("Title");

        inputField.onValueChanged.AddListener(OnValueChanged);
        // Input is capped at 36 characters.
        inputField.characterLimit = 36;
    }

    public void Init(string text, string tooltips, string initValue, Action<string> action)
    {
        nameText.text = text;
        // Set silently so loading the stored value does not write it back through the callback.
        inputField.SetTextWithoutNotify(initValue);
        this.action = action;

        if (!string.IsNullOrEmpty(tooltips))
        {
            nameText.GetComponent<HoverTipsProperty>().SetDes(tooltips, true);
        }
    }

    private void OnValueChanged(string text)
    {
        action(text);
    }
}
