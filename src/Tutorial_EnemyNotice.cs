/*
 * Tracks whether the enemy raised a notice in the current battle and, at the next player turn
 * start, blocks input and points the info box at the enemy's notice cell. battleStart resets the
 * flag, enemyNotice sets it and playerTurnPre reads it; all three listeners exist only between
 * Show and Hide. In wanted big phase 0 the notice cell is hidden instead and the flag is left
 * unset.
 */
using UnityEngine;

public class Tutorial_EnemyNotice : TutorialBasePanel
{
    public GameObject content;

    public GameObject info;

    public GameObject blockPanel;

    /// <summary>
    /// Cleared at each battle start and set by Notice; ShowContent never clears it, so once set it
    /// stays true for the rest of that battle.
    /// </summary>
    private bool notice;

    public override void Init(Tutorial tutorial)
    {
        base.Init(tutorial);
        content.SetActive(false);
    }

    private void SetPos()
    {
        SetScreenObjectTargetPos(Singleton<BattleManager>.Instance().enemyShip.shipVisual.barPanel.noticeCell.transform.position, info);
    }

    protected override void OnClick(string btnName)
    {
        Close();
    }

    public override void Show()
    {
        base.Show();
        Singleton<EventCenter>.Instance().AddEventListener(EventName.battleStart, InitNotice);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.enemyNotice, Notice);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.playerTurnPre, ShowContent);
    }

    public override void Hide()
    {
        base.Hide();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.battleStart, InitNotice);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.enemyNotice, Notice);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.playerTurnPre, ShowContent);
    }

    private void InitNotice()
    {
        notice = false;
    }

    private void Notice()
    {
        if (Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentBigPhase == 0)
        {
            // In the first big phase the notice cell is simply hidden and no hint is armed.
            Singleton<BattleManager>.Instance().enemyShip.shipVisual.barPanel.noticeCell.gameObject.SetActive(false);
            return;
        }
        notice = true;
    }

    private void ShowContent()
    {
        if (!notice)
        {
            return;
        }
        // Even with the flag set, a missing notice cell skips the hint.
        if (Singleton<BattleManager>.Instance().enemyShip.shipVisual.barPanel.noticeCell == null)
        {
            return;
        }
        Singleton<UIControllerManager>.Instance().DeselectCurrent();
        blockPanel.gameObject.SetActive(true);
        content.gameObject.SetActive(true);
        // The info box is positioned after the content is turned on.
        SetPos();
        ReselectCurrentActive();
    }
}
