/*
 * Steps through a list of animated pages on the ship select screen, one page visible at a time,
 * with a frame placed on the roll button. Init hides every page, clears selection and shows the
 * first page immediately; each click advances one page. After the last page the hint closes and
 * the second pilot panel's select button is selected on the next frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Tutorial_RandomPilot : TutorialBasePanel
{
    public GameObject content;

    public List<UIAAHideController> showList;

    public GameObject frame;

    /// <summary>
    /// -1 means no page shown yet; ShowNextPage increments before using it, so the first call shows
    /// page 0.
    /// </summary>
    private int currentPage = -1;

    public override void Init(Tutorial tutorial)
    {
        base.Init(tutorial);
        foreach (UIAAHideController show in showList)
        {
            show.gameObject.SetActive(false);
        }
        Singleton<UIControllerManager>.Instance().DeselectCurrent();
        content.SetActive(true);
        currentPage = -1;
        ShowNextPage();
    }

    private void ShowNextPage()
    {
        currentPage++;
        // Every page except currentPage is hidden; once currentPage is past the end, all pages are
        // hidden.
        for (int i = 0; i < showList.Count; i++)
        {
            if (i != currentPage)
            {
                showList[i].Hide();
            }
            else
            {
                showList[i].Show();
            }
        }
        // E.g. with three pages, Init shows page 0 and the third click makes currentPage 3, which
        // closes the hint.
        if (currentPage >= showList.Count)
        {
            Close();
            ShipSelectPanel panel = Singleton<UIManager>.Instance().GetPanel<ShipSelectPanel>(FilePath.shipSelectPanel);
            if (panel != null)
            {
                // Index 1 needs at least two pilot panels in the talent panel.
                Singleton<UIControllerManager>.Instance().ReselectSelectableNextFrame(panel.talentPanel.pilotPanels[1].selectButton);
            }
            return;
        }
        SetPos();
        // Selection waits 0.4 seconds; Invoke calls by name, so DelaySelect must keep this exact
        // name.
        Invoke("DelaySelect", 0.4f);
    }

    private void DelaySelect()
    {
        // Selection is limited to the page currently shown.
        ReselectCurrentActive(showList[currentPage].gameObject);
    }

    private void SetPos()
    {
        ShipSelectPanel panel = Singleton<UIManager>.Instance().GetPanel<ShipSelectPanel>(FilePath.shipSelectPanel);
        if (panel != null)
        {
            SetScreenObjectTargetPos(panel.rollButton.transform.position, frame);
        }
    }

    protected override void OnClick(string btnName)
    {
        ShowNextPage();
    }
}
