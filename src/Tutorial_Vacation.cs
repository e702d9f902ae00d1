/*
 * Hides the ship tips panel when initialised, and on Show selects within itself and places its
 * frame on the parent of the vacation event panel's title. A click closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorial_Vacation : TutorialBasePanel
{
    public GameObject frame;

    public override void Init(Tutorial tutorial)
    {
        base.Init(tutorial);
        Singleton<UIManager>.Instance().HidePanel(FilePath.shipTipsPanel);
    }

    public override void Show()
    {
        base.Show();
        ReselectCurrentActive();
        // The vacation event panel must exist at Show, because its title is used directly.
        SetScreenObjectTargetPos(Singleton<UIManager>.Instance().GetPanel<VacationEventPanel>(FilePath.vacationEventPanel).title.transform.parent, frame);
    }

    protected override void OnClick(string btnName)
    {
        Close();
    }
}
