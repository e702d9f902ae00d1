/*
 * A credits screen that shows two localized names in random order, makes the bar controller
 * visible while open and leaves it as it was on hide; any click fades out through LoadPanel, which
 * hides this panel while the screen is black.
 */
using UnityEngine.Events;
using UnityEngine;
using TMPro;
using Lean.Localization;

public class NameListPanel : BasePanel
{
    public TextMeshProUGUI designanddev;
    bool activeBar;
    public override void Show()
    {
        base.Show();
        var desname1 = LeanLocalization.GetTranslationText("NameListPanel/DesignAndDevName1");
        var desname2 = LeanLocalization.GetTranslationText("NameListPanel/DesignAndDevName2");

        if (Utils.UtilsClass.SystemRandomBool())
        {
            designanddev.text = desname1 + "   " + desname2;
        }
        else
        {
            designanddev.text = desname2 + "   " + desname1;
        }

        // activeBar records whether the bar was already shown, so Hide only turns off a bar this
        // panel turned on.
        if (!BarController.barController.gameObject.activeSelf)
        {
            activeBar = false;
            BarController.barController.gameObject.SetActive(true);
        }
        else
        {
            activeBar = true;
        }
        AchievementManager.Instance().AddCount(11001, 1);
    }

    public override void Hide()
    {
        base.Hide();
        if (!activeBar)
        {
            BarController.barController.gameObject.SetActive(false);
        }
    }

    protected override void OnClick(string btnName)
    {
        UIManager.Instance().ShowPanel<LoadPanel>(FilePath.loadPanel, UI_Layer.Overlay, (LoadPanel loadPanel) =>
        {
            loadPanel.Init(delegate
            {
                Hide();
            });
        });
    }
}
