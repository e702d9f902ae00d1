/*
 * Builds a settings screen for one mod: Init stores the mod, and Show clears the content area and
 * adds one row per setting, picked by field type, whose callback writes each change into the mod
 * straight away. Because edits land at once, Cancel reloads the mod's settings to drop them and
 * Confirm saves them; Reset restores defaults and rebuilds the rows by hiding and showing again.
 * Hide also closes the shared hover tip panel and removes the rows.
 */
using System;
using System.Linq;
using UnityEngine;
using TMPro;
using Lean.Localization;
using Mods;

public class ModSettingPanel : BasePanel
{
    private TextMeshProUGUI titleText;
    private UserMod userMod;

    public Transform content;

    protected override void Awake()
    {
        base.Awake();
        titleText = GetController<TextMeshProUGUI>("TitleText");
    }

    public void Init(UserMod userMod)
    {
        // Must be called before Show, which reads this mod for the title and the settings list.
        this.userMod = userMod;
    }

    public override void Show()
    {
        base.Show();
        titleText.text = string.Format(LeanLocalization.GetTranslationText("ModSettingPanel/Title"), userMod.info.displayName);
        // Clearing first keeps repeated Show calls, such as after Reset, from stacking duplicate
        // rows.
        Utils.UtilsClass.DeleteChildrenImmediate(content);
        foreach (var settings in ModSettings.GetModSettings(userMod))
        {
            if (settings.fieldType == ModSettings.FieldType.Invalid)
            {
                continue;
            }

            // An at sign stands for the mod's ID and <AT> for a literal at sign; the order
            // matters, so for ID abc the title @/Speed becomes abc/Speed while a<AT>b becomes a@b
            // instead of being expanded.
            var title = settings.title.Replace("@", userMod.info.modID).Replace("<AT>", "@");
            title = LeanLocalization.GetTranslationText(title, title);
            string tooltip = null;
            if (!string.IsNullOrEmpty(settings.tooltip))
            {
                tooltip = settings.tooltip.Replace("@", userMod.info.modID).Replace("<AT>", "@");
                tooltip = LeanLocalization.GetTranslationText(tooltip, tooltip);
            }
            if (settings.fieldType == ModSettings.FieldType.BoolField)
            {
                var obj = ResourcesManager.Instance().Load<GameObject>(FilePath.modSettingToggle, content);
                // Each iteration's foreach variable is captured separately, so every callback
                // writes to its own setting.
                obj.GetComponent<ModSettingToggle>().Init(title, tooltip, settings.Get<bool>(userMod), (bool value) =>
                {
                    settings.Set(userMod, value);
                });
            }
            else if (settings.fieldType == ModSettings.FieldType.StringField)
            {
                var obj = ResourcesManager.Instance().Load<GameObject>(FilePath.modSettingInput, content);
                obj.GetComponent<ModSettingInput>().Init(title, tooltip, settings.Get<string>(userMod), (string value) =>
                {
                    settings.Set(userMod, value);
                });
            }
            else if (settings.fieldType == ModSettings.FieldType.Label)
            {
                var obj = ResourcesManager.Instance().Load<GameObject>(FilePath.modSettingTitle, content);
                obj.GetComponent<ModSettingTitle>().Init(title, tooltip);
            }
            else if (settings.fieldType == ModSettings.FieldType.IntField)
            {
                var obj = ResourcesManager.Instance().Load<GameObject>(FilePath.modSettingSlider, content);
                // Int and float fields share the slider prefab; the argument types pick the
                // matching Init overload.
                obj.GetComponent<ModSettingSlider>().Init(title, tooltip, settings.Get<int>(userMod), (settings as IntField).min, (settings as IntField).max, (int value) =>
                {
                    settings.Set(userMod, value);
                });
            }
            else if (settings.fieldType == ModSettings.FieldType.FloatField)
            {
                var obj = ResourcesManager.Instance().Load<GameObject>(FilePath.modSettingSlider, content);
                obj.GetComponent<ModSettingSlider>().Init(title, tooltip, settings.Get<float>(userMod), (settings as FloatField).min, (settings as FloatField).max, (float value) =>
                {
                    settings.Set(userMod, value);
                });
            }
            else if (settings.fieldType == ModSettings.FieldType.Choice)
            {
                var obj = ResourcesManager.Instance().Load<GameObject>(FilePath.modSettingDropDown, content);
                // The dropdown preselects by matching this stored string against the choices list.
                obj.GetComponent<ModSettingDropdown>().Init(title, tooltip, settings.Get<string>(userMod), (settings as ChoiceField).choices.ToList(), (string value) =>
                {
                    settings.Set(userMod, value);
                });
            }
        }
    }

    public override void Hide()
    {
        base.Hide();
        UIManager.Instance().HidePanelNoDestroy(FilePath.commonTips);
        Utils.UtilsClass.DeleteChildren(content);
    }

    protected override void OnClick(string btnName)
    {
        if (btnName == "CancelButton")
        {
            userMod.LoadModSettings();
            Hide();
        }
        else if (btnName == "Confirm")
        {
            userMod.SaveModSettings();
            Hide();
        }
        else if (btnName == "ResetButton")
        {
            userMod.ResetModSettings();
            Hide();
            // Hiding and showing again rebuilds every row so the controls show the reset values.
            Show();
        }
    }
}
