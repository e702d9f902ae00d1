using System;
using System.Collections.Generic;
using Lean.Localization;
using TMPro;

/// <summary>
/// Choice setting: shows the localized options but reports the raw untranslated choice string.
/// </summary>
public class ModSettingDropdown : BasePanel
{
    public TextMeshProUGUI nameText;
    public DropDownTMPExtension dropdownExtension;

    private Action<string> action;
    private List<string> showTexts;

    protected override void Awake()
    {
        base.Awake();
        dropdownExtension = GetController<DropDownTMPExtension>("Dropdown");
        nameText = GetController<TextMeshProUGUI>("Title");
        dropdownExtension.onValueChanged.AddListener(OnChanged);
    }

    public void Init(string text, string tooltips, string initString, List<string> showTexts, Action<string> action)
    {
        this.showTexts = showTexts;
        nameText.text = text;
        // IndexOf gives -1 when the stored value is not in the list.
        int valueInt = showTexts.IndexOf(initString);
        for (int i = 0; i < showTexts.Count; i++)
        {
            // The raw choice is the translation key and also the fallback when no translation
            // exists.
            TMP_Dropdown.OptionData optionData = new TMP_Dropdown.OptionData(LeanLocalization.GetTranslationText(showTexts[i], showTexts[i]));
            // Options are appended without clearing, so calling Init twice on one instance doubles
            // the list.
            dropdownExtension.options.Add(optionData);
        }
        dropdownExtension.SetValueWithoutNotify(valueInt);
        this.action = action;

        if (!string.IsNullOrEmpty(tooltips))
        {
            nameText.GetComponent<HoverTipsProperty>().SetDes(tooltips, true);
        }
    }

    private void OnChanged(int val)
    {
        // The dropdown index maps back to the same position in showTexts, which is why the two
        // lists are built in step.
        action(showTexts[val]);
    }
}
