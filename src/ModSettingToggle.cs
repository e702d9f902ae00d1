/*
 * A checkbox row for a bool setting that passes each toggle change to the caller's action.
 */
using System;
using TMPro;

public class ModSettingToggle : BasePanel
{
    public TextMeshProUGUI nameText;
    public ToggleExtension toggleExtension;

    private Action<bool> action;

    protected override void Awake()
    {
        base.Awake();
        toggleExtension = GetController<ToggleExtension>("Toggle");
        nameText = GetController<TextMeshProUGUI>("Title");
    }

    public void Init(string text, string tooltips, bool initValue, Action<bool> action)
    {
        nameText.text = text;
        // Setting the state without notify keeps the initial value from being written back as a
        // change.
        toggleExtension.SetIsOnWithoutNotify(initValue);
        this.action = action;

        if (!string.IsNullOrEmpty(tooltips))
        {
            nameText.GetComponent<HoverTipsProperty>().SetDes(tooltips, true);
        }
    }

    protected override void OnValueChanged(string toggleName, bool value)
    {
        // Every toggle change reaches the action, whatever the toggle's name.
        action(value);
    }
}
