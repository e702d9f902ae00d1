/*
 * Shows a hint at the start of the player's turn that points one frame at the player's colour slot
 * cell and, when a banner panel exists, another at the banner's colour slot. The playerTurnPre
 * listener lives only between Show and Hide, and any click closes the hint.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Tutorial_ColorSlot : TutorialBasePanel
{
    public GameObject content;

    public GameObject colorSlot;

    public GameObject upFrame;

    public override void Init(Tutorial tutorial)
    {
        base.Init(tutorial);
        content.SetActive(false);
    }

    private void SetPos()
    {
        BannerPanel panel = Singleton<UIManager>.Instance().GetPanel<BannerPanel>(FilePath.bannerPanel);
        if (panel != null)
        {
            SetScreenObjectTargetPos(panel.colorSlot.transform.position, upFrame);
        }
        // Index 1 of colorSlotCells is used, so the player's bar panel must hold at least two
        // colour slot cells.
        SetScreenObjectTargetPos(Singleton<BattleManager>.Instance().playerShip.shipVisual.barPanel.colorSlotCells[1].transform.position, colorSlot);
    }

    protected override void OnClick(string btnName)
    {
        Close();
    }

    public override void Show()
    {
        base.Show();
        Singleton<EventCenter>.Instance().AddEventListener(EventName.playerTurnPre, ShowContent);
    }

    public override void Hide()
    {
        base.Hide();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.playerTurnPre, ShowContent);
    }

    private void ShowContent()
    {
        // Once the content is visible, later turn starts return here, so positions are set only on
        // the first one.
        if (content.gameObject.activeSelf)
        {
            return;
        }
        SetPos();
        content.gameObject.SetActive(true);
        ReselectCurrentActive();
    }
}
