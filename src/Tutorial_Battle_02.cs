/*
 * Explains ship movement in round 3 of the tutorial battle. Show hooks ShowContent to
 * playerTurnPre and victory to Close. ShowContent opens the pages once with input blocked, and
 * each click advances one page, placing the frame on the banner's move image and moveInfo on the
 * ship's move cell. After the last page the block panel is lifted and InitPowerMark of
 * Tutorial_Battle_01 is called.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Febucci.UI;
using Tool.Database;
using DG.Tweening;

public class Tutorial_Battle_02 : TutorialBasePanel
{
    public GameObject content;
    public List<UIAAHideController> showList;
    public GameObject moveInfo;
    public GameObject blockPanel;
    public GameObject frame;
    /// <summary>
    /// -1 means no page is shown; ShowNextPage increments before indexing.
    /// </summary>
    int currentPage = -1;

    public override void Init(Tutorial tutorial)
    {
        base.Init(tutorial);
        foreach (var item in showList)
        {
            item.gameObject.SetActive(false);
        }
        content.SetActive(false);
    }

    void ShowNextPage()
    {
        currentPage++;
        // Turns the ship move cell back on every time a page is shown; Tutorial_Battle_01 hides it
        // in Init.
        Singleton<BattleManager>.Instance().playerShip.shipVisual.barPanel.shipMoveCell.gameObject.SetActive(true);
        for (int i = 0; i < showList.Count; i++)
        {

            if (i == currentPage)
            {
                showList[i].Show();
            }
            else
            {
                showList[i].Hide();
            }
        }

        // Once past the last page, for example index 3 with three pages, every page has been
        // hidden by the loop and input is unblocked.
        if (currentPage >= showList.Count)
        {
            blockPanel.gameObject.SetActive(false);
            Singleton<UIManager>.Instance().GetPanel<Tutorial_Battle_01>(FilePath.tutorial_Battle_01).InitPowerMark();
            return;
        }
        SetPos();
        ReselectCurrentActive(showList[currentPage].gameObject);
    }

    void SetPos()
    {
        BannerPanel banner = Singleton<UIManager>.Instance().GetPanel<BannerPanel>(FilePath.bannerPanel);
        // The banner panel may be missing, and then only moveInfo is placed.
        if(banner != null)
        {
            SetScreenObjectTargetPos(banner.moveImage.transform.parent.position, frame);
        }
        SetScreenObjectTargetPos(Singleton<BattleManager>.Instance().playerShip.shipVisual.barPanel.shipMoveCell.transform.position, moveInfo);
    }

    protected override void OnClick(string btnName)
    {
        ShowNextPage();
    }

    public override void Show()
    {
        base.Show();
        Singleton<EventCenter>.Instance().AddEventListener(EventName.playerTurnPre, ShowContent);
        Singleton<EventCenter>.Instance().AddEventListener<DataEnemyShip>(EventName.battleVictory, WinSignOut);
    }

    public override void Hide()
    {
        base.Hide();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.playerTurnPre, ShowContent);
        Singleton<EventCenter>.Instance().RemoveEventListener<DataEnemyShip>(EventName.battleVictory, WinSignOut);
    }

    /// <summary>
    /// Runs on every player turn but acts only in round 3 while the content is still closed,
    /// clearing focus before the block panel goes up.
    /// </summary>
    void ShowContent()
    {
        if (Singleton<BattleManager>.Instance().round != 3)
        {
            return;
        }
        if (content.gameObject.activeSelf)
        {
            return;
        }
        Singleton<UIControllerManager>.Instance().DeselectCurrent();
        blockPanel.gameObject.SetActive(true);
        content.gameObject.SetActive(true);
        currentPage = -1;
        ShowNextPage();
    }

    void WinSignOut(DataEnemyShip data)
    {
        Close();
    }
}
