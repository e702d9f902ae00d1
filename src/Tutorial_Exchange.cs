/*
 * Shows a hint at the start of the player's turn that frames the player's exchange cell and, when
 * a banner panel exists, the banner's exchange slot. The playerTurnPre listener exists only
 * between Show and Hide, and a click closes the hint.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Tutorial_Exchange : TutorialBasePanel
{
    public GameObject content;

    public GameObject exchange;

    public GameObject upFrame;

    public override void Init(Tutorial tutorial)
    {
        base.Init(tutorial);
        content.SetActive(false);
    }

    private void SetPos()
    {
        BannerPanel panel = Singleton<UIManager>.Instance().GetPanel<BannerPanel>(FilePath.bannerPanel);
        // Without a banner panel the upper frame is left where it is, and only the exchange cell
        // is framed.
        if (panel != null)
        {
            SetScreenObjectTargetPos(panel.exchangeSlot.transform.position, upFrame);
        }
        SetScreenObjectTargetPos(Singleton<BattleManager>.Instance().playerShip.shipVisual.barPanel.exchangeCell.transform.position, exchange);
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
        // After the first display, later turn starts return here, so positioning happens once.
        if (content.gameObject.activeSelf)
        {
            return;
        }
        SetPos();
        content.gameObject.SetActive(true);
        ReselectCurrentActive();
    }
}
