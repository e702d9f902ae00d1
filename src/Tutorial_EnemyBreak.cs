/*
 * At each player turn start, if the enemy ship is in its break turn, shows the content once and
 * places the info box over the enemy's break cell. Close is overridden so that closing the hint
 * also grants extra experience.
 */
using UnityEngine;

public class Tutorial_EnemyBreak : TutorialBasePanel
{
    public GameObject content;

    public GameObject info;

    public override void Init(Tutorial tutorial)
    {
        base.Init(tutorial);
        content.SetActive(false);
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
        if (Singleton<BattleManager>.Instance().enemyShip.breakSystem.breakTurn)
        {
            // Guard so later break turns do not reposition or reselect an already visible hint.
            if (content.activeSelf)
            {
                return;
            }
            content.SetActive(true);
            ReselectCurrentActive();
            SetScreenObjectTargetPos(Singleton<BattleManager>.Instance().enemyShip.shipVisual.barPanel.breakCell.transform.position, info);
        }
    }

    public override void Close()
    {
        base.Close();
        // The bonus is applied after base.Close, and each call to Close adds another 3 to
        // extraExp.
        Singleton<WantedManager>.Instance().wantedProcess.processStatistics.extraExp += 3;
    }
}
