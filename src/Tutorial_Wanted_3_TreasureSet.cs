using UnityEngine;

/// <summary>
/// Explains the treasures held in a run; its content comes after the unit page, or with the
/// bounty when that page is already done.
/// </summary>
public class Tutorial_Wanted_3_TreasureSet : TutorialBasePanel
{
    public GameObject content;

    public override void Init(Tutorial tutorial)
    {
        base.Init(tutorial);
        content.SetActive(false);
    }

    public override void Show()
    {
        base.Show();
        Singleton<EventCenter>.Instance().AddEventListener(EventName.wantedInit, CheckContent);
    }

    public override void Hide()
    {
        base.Hide();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.wantedInit, CheckContent);
    }

    private void CheckContent()
    {
        if (Singleton<TutorialManager>.Instance().IsTutorialOver(FilePath.tutorial_Wanted_2_UnitSet))
        {
            ShowContent();
        }
    }

    public void ShowContent()
    {
        content.SetActive(true);
        ReselectCurrentActive();
    }

    protected override void OnClick(string btnName)
    {
        Close();
    }
}
