/*
 * Lists bounty events on pages of six, with one VacationBountyEventButtonPanel per event. Show
 * takes the event list from WantedManager and rebuilds. The rebuild re-initialises existing
 * buttons for the first events, creates buttons for any extra events, hides them all, clamps the
 * page and shows only the current page's slice. Refresh can jump to a given event's page and
 * highlight it, and the left and right buttons step pages. Each frame the panel is dimmed and made
 * non-interactive while any panel registered through SignBlock is active.
 */
using Lean.Localization;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using static UnityEngine.InputSystem.InputAction;

public class BountyEventPanel : BasePanel, IHideIgnore
{
    public Transform content;
    /// <summary>
    /// After a rebuild, button i holds event i, so page numbers can be derived from button indices.
    /// </summary>
    public List<VacationBountyEventButtonPanel> buttons = new();

    public List<BountyEventProcess> bountyEvents = null;
    /// <summary>
    /// One-based. The page handlers and RefreshBountyEventPage keep it within 1 to the maximum
    /// page.
    /// </summary>
    int bountyEventPage = 1;

    public TextMeshProUGUI bountyEventPageText;
    public GameObject bountyEventPageObject;
    public GameObject bountyEventText;
    public ButtonExtension bountyEventPageUp;
    public ButtonExtension bountyEventPageDown;
    List<BasePanel> signBlock = new();
    public void Init(List<BountyEventProcess> bountyEvents)
    {
        this.bountyEvents = bountyEvents;

        RefreshBountyEventInventory();
    }

    public void RefreshBountyEventInventory()
    {
        // Both branches reuse existing buttons the same way, and the second also creates buttons
        // for events past the current button count. Buttons beyond the event count keep their old
        // data and stay hidden.
        if (buttons.Count >= bountyEvents.Count)
        {
            for (int i = 0; i < buttons.Count; i++)
            {
                if (i < bountyEvents.Count)
                {
                    buttons[i].transform.SetParent(content.transform);
                    buttons[i].Init(bountyEvents[i]);
                }
                buttons[i].gameObject.SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < buttons.Count; i++)
            {
                if (i < bountyEvents.Count)
                {
                    buttons[i].transform.SetParent(content.transform);
                    buttons[i].Init(bountyEvents[i]);
                }
                buttons[i].gameObject.SetActive(false);
            }
            for (int i = buttons.Count; i < bountyEvents.Count; i++)
            {
                CreateBountyEvent(bountyEvents[i]);
                buttons[i].gameObject.SetActive(false);
            }
        }

        RefreshBountyEventPage();
        // Shows the slice from start up to end. With 14 events on page 3, start is 12 and end is
        // clamped from 18 to 14, so buttons 12 and 13 appear.
        int start = (bountyEventPage - 1) * 6;
        int end = start + 6;
        if (bountyEvents.Count <= end)
        {
            end = bountyEvents.Count;
        }
        for (int i = start; i < end; i++)
        {
            buttons[i].gameObject.SetActive(true);
        }
    }

    int GetBountyEventMaxPage()
    {
        // This rounds the page count up: 6 events give 1 page and 7 give 2. With 0 events, (-1)/6
        // truncates to 0 in C#, so there is still 1 page.
        return (bountyEvents.Count - 1) / 6 + 1;
    }

    void RefreshBountyEventPage()
    {
        int maxPage = GetBountyEventMaxPage();
        if (bountyEventPage > maxPage)
            bountyEventPage = maxPage;
        // With a single page, the pager is swapped for the plain text object.
        if (maxPage == 1)
        {
            bountyEventText.gameObject.SetActive(true);
            bountyEventPageObject.SetActive(false);

        }
        else
        {
            bountyEventText.gameObject.SetActive(false);
            bountyEventPageObject.SetActive(true);
        }
        bountyEventPageText.text = $"{bountyEventPage}/{maxPage}";
    }

    public void Refresh(BountyEventProcess newProcess)
    {
        RefreshBountyEventInventory();

        for (int i = 0; i < buttons.Count; i++)
        {
            // Matches by reference. Since button order equals event order, index 7 gives page 7/6
            // + 1 = 2.
            if (buttons[i].eventProcess == newProcess)
            {
                int page = i / 6 + 1;
                if (page != bountyEventPage)
                {
                    bountyEventPage = page;
                    // The inventory is rebuilt a second time so that the target page's slice is
                    // the one made visible.
                    RefreshBountyEventInventory();
                }
                buttons[i].highlightFrame.gameObject.SetActive(true);
                break;
            }
        }
    }

    public VacationBountyEventButtonPanel CreateBountyEvent(BountyEventProcess bountyEventProcess)
    {
        VacationBountyEventButtonPanel vacationBountyEventButtonPanel = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.vacationBountyEventButton).GetComponent<VacationBountyEventButtonPanel>();
        // The new button is parented under content with zero local offset and unit scale, then
        // appended, so its index equals its event's index.
        vacationBountyEventButtonPanel.transform.SetParent(content);
        vacationBountyEventButtonPanel.transform.localPosition = Vector3.zero;
        vacationBountyEventButtonPanel.transform.localScale = Vector3.one;

        vacationBountyEventButtonPanel.Init(bountyEventProcess);

        buttons.Add(vacationBountyEventButtonPanel);
        return vacationBountyEventButtonPanel;
    }

    public override void Show()
    {
        base.Show();

        SetActive(true);
        Init(Singleton<WantedManager>.Instance().wantedProcess.bountyEvents);

        // The rebuild still runs, and the panel closes again while the bounty-event tutorial is
        // not over.
        if (!Singleton<TutorialManager>.Instance().IsTutorialOver(FilePath.tutorial_Bountyevent))
        {
            Hide();
        }
    }

    public void SetActive(bool status)
    {
        // While the panel's object is inactive, neither interactivity nor alpha is touched.
        if (!gameObject.activeSelf)
            return;
        if (status)
        {
            canvasGroup.interactable = true;
            canvasGroup.alpha = 1;
        }
        else
        {
            canvasGroup.interactable = false;
            canvasGroup.alpha = 0.5f;
        }
    }

    protected override void OnClick(string btnName)
    {
        switch (btnName)
        {
            case "BountyEventLeft":
                bountyEventPage--;
                // Stepping left from page 1 stays on page 1.
                if (bountyEventPage <= 1)
                {
                    bountyEventPage = 1;
                }
                RefreshBountyEventInventory();
                PageChangeSelect(buttons);
                break;
            case "BountyEventRight":
                bountyEventPage++;
                int maxPage = GetBountyEventMaxPage();
                if (bountyEventPage > maxPage)
                {
                    bountyEventPage = maxPage;
                }
                RefreshBountyEventInventory();
                PageChangeSelect(buttons);
                break;
            default:
                break;
        }
    }

    void PageChangeSelect(List<VacationBountyEventButtonPanel> buttons)
    {
        if (!(Singleton<UIControllerManager>.Instance().lastDevice is Gamepad))
            return;
        ButtonExtension buttonToSelect = null;
        foreach(var button in buttons)
        {
            // The loop keeps overwriting the choice, so the last active button in list order gets
            // selected.
            if(button.gameObject.activeInHierarchy)
            {
                buttonToSelect = button.buttonExtension;
            }
        }
        if(buttonToSelect != null)
        {
            Singleton<UIControllerManager>.Instance().ReselectSelectable(buttonToSelect);
        }
    }

    private void Update()
    {
        foreach (var panel in signBlock)
        {
            // Null entries, such as destroyed panels, are skipped.
            if (panel == null)
                continue;
            if (panel.gameObject.activeInHierarchy)
            {
                SetActive(false);
                return;
            }
        }
        // Interactivity and full alpha return as soon as no registered panel is active.
        SetActive(true);
    }

    public void SignBlock(BasePanel block)
    {
        // A panel is registered at most once.
        if (!signBlock.Contains(block))
        {
            signBlock.Add(block);
        }
    }
}
