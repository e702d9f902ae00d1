using UnityEngine;

/// <summary>
/// Explains setting units on the ship; its content waits for the first bounty to be shown.
/// </summary>
public class Tutorial_Wanted_2_UnitSet : TutorialBasePanel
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
        Singleton<EventCenter>.Instance().AddEventListener(EventName.wantedInit, ShowContent);
    }

    public override void Hide()
    {
        base.Hide();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.wantedInit, ShowContent);
    }

    private void ShowContent()
    {
        content.SetActive(true);
        ReselectCurrentActive();
    }

    /// <summary>
    /// The treasure page follows this one.
    /// </summary>
    protected override void OnClick(string btnName)
    {
        Close();
        Tutorial_Wanted_3_TreasureSet next = Singleton<UIManager>.Instance().GetPanel<Tutorial_Wanted_3_TreasureSet>(FilePath.tutorial_Wanted_3_TreasureSet);
        if (next != null)
        {
            next.ShowContent();
        }
    }
}
