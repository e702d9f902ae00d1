/*
 * Same paged walkthrough as the first random pilot hint, but the first page appears 0.5 seconds
 * after Show instead of at Init, and the frame sits on the ship select panel's select button. Each
 * click advances a page. After the last page it closes and selects the second pilot panel's select
 * button next frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Tutorial_RandomPilot2nd : TutorialBasePanel
{
    public GameObject content;

    public List<UIAAHideController> showList;

    public GameObject frame;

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
        // No page is shown here; with currentPage at -1, the delayed call from Show brings up page
        // 0.
        currentPage = -1;
    }

    public override void Show()
    {
        base.Show();
        // Invoke works by method name, so renaming ShowNextPage would silently stop the first page
        // from appearing.
        Invoke("ShowNextPage", 0.5f);
    }

    private void ShowNextPage()
    {
        currentPage++;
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
        // With N pages, click number N makes currentPage equal N and ends the walkthrough.
        if (currentPage >= showList.Count)
        {
            Close();
            ShipSelectPanel panel = Singleton<UIManager>.Instance().GetPanel<ShipSelectPanel>(FilePath.shipSelectPanel);
            if (panel != null)
            {
                // Index 1 needs at least two pilot panels.
                Singleton<UIControllerManager>.Instance().ReselectSelectableNextFrame(panel.talentPanel.pilotPanels[1].selectButton);
            }
            return;
        }
        SetPos();
        // After a 0.4 second wait, selection moves into the current page via the name-based
        // DelaySelect.
        Invoke("DelaySelect", 0.4f);
    }

    private void DelaySelect()
    {
        ReselectCurrentActive(showList[currentPage].gameObject);
    }

    private void SetPos()
    {
        ShipSelectPanel panel = Singleton<UIManager>.Instance().GetPanel<ShipSelectPanel>(FilePath.shipSelectPanel);
        if (panel != null)
        {
            // Without the ship select panel the frame keeps its previous position.
            SetScreenObjectTargetPos(panel.selectButton.transform.position, frame);
        }
    }

    protected override void OnClick(string btnName)
    {
        ShowNextPage();
    }
}
