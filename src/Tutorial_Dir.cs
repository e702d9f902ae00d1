/*
 * Waits for items to be added and, when an added unit's formatted description contains a direction
 * keyword, marks the tutorial over and shows its content. Clicking closes it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Tutorial_Dir : TutorialBasePanel
{
    public GameObject content;

    public override void Init(Tutorial tutorial)
    {
        base.Init(tutorial);
        content.gameObject.SetActive(false);
    }

    protected override void OnClick(string btnName)
    {
        Close();
    }

    public override void Show()
    {
        base.Show();
        Singleton<EventCenter>.Instance().AddEventListener<UnitData>(EventName.addItem, SetActive);
    }

    public override void Hide()
    {
        base.Hide();
        Singleton<EventCenter>.Instance().RemoveEventListener<UnitData>(EventName.addItem, SetActive);
    }

    private void SetActive(UnitData unitData)
    {
        // The unit data is formatted to description text first; units whose text has none of these
        // seven direction keywords are ignored, and the hint keeps waiting.
        if (!KeyWord.CheckKeyword(UnitData.FormatDescription(unitData.GetData()), new string[] { "KeyWord/Near", "KeyWord/Back", "KeyWord/Front", "KeyWord/Up", "KeyWord/Down", "KeyWord/UpAndDown", "KeyWord/FrontAndBack" }))
        {
            return;
        }
        tutorial.SetOver();
        content.gameObject.SetActive(true);
        ReselectCurrentActive();
    }
}
