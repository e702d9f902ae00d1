/*
 * Explains shields in round 1 of wanted big phase 0, small phase 2. Show hooks ShowContent to
 * playerTurnPre and victory to WinSignOut. ShowContent opens the pages with focus cleared and
 * input blocked, and each click advances one page, pinning upShield to the banner's shield slot
 * and shield to the player ship's shield slider. After the last page input is unblocked, and a
 * victory in that phase closes the tutorial through Close.
 */
using System.Collections.Generic;
using UnityEngine;
using Febucci.UI;
using Tool.Database;

public class Tutorial_Battle_03 : TutorialBasePanel
{

    public GameObject content;
    public List<UIAAHideController> showList;
    public GameObject upShield;
    public GameObject shield;
    public GameObject blockPanel;
    /// <summary>
    /// -1 means no page is shown; ShowNextPage increments before indexing, so after a reset the
    /// first call shows page 0.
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

    /// <summary>
    /// With two pages, the first call shows page 0 and the second shows page 1 and hides page 0.
    /// The third call reaches index 2, hides both pages and lifts the block panel.
    /// </summary>
    void ShowNextPage()
    {
        currentPage++;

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

        if (currentPage >= showList.Count)
        {
            blockPanel.gameObject.SetActive(false);
            return;
        }
        SetPos();
        ReselectCurrentActive(showList[currentPage].gameObject);
    }

    void SetPos()
    {
        // Without a banner panel, only the ship's shield marker is placed.
        BannerPanel banner = Singleton<UIManager>.Instance().GetPanel<BannerPanel>(FilePath.bannerPanel);
        if (banner != null)
        {
            SetScreenObjectTargetPos(banner.shieldSlot.transform.position, upShield);
        }
        SetScreenObjectTargetPos(Singleton<BattleManager>.Instance().playerShip.shipVisual.barPanel.shieldSlider.transform.position, shield);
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
    /// Acts only in the matching wanted phase, in round 1, and while the content is still closed,
    /// so later turns do nothing.
    /// </summary>
    void ShowContent()
    {
        if (Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentBigPhase != 0 ||
            Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentSmallPhase != 2)
        {
            return;
        }
        if (Singleton<BattleManager>.Instance().round > 1)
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

    /// <summary>
    /// A victory in any other phase is ignored, and the listeners stay until Hide.
    /// </summary>
    void WinSignOut(DataEnemyShip data)
    {
        if (Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentBigPhase != 0 ||
            Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.currentSmallPhase != 2)
        {
            return;
        }
        Close();
    }
}
