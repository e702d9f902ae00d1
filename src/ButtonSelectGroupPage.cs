using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A ButtonSelectGroup that pages through a list longer than its buttons: the members show
/// Define.shipSelectPageLimit entries from GetCurrentFirstIndex on, and the leftPage/rightPage
/// buttons turn the page and call back the caller to refill the members. The selected entry is
/// remembered by its place in the whole list, so its mark follows it across pages.
/// </summary>
public class ButtonSelectGroupPage : ButtonSelectGroup
{
    public GameObject leftIcon;
    public GameObject rightIcon;
    public ButtonExtension leftPage;
    public ButtonExtension rightPage;

    private int currentPage;
    private int totalCount;
    private UnityAction pageRefresh;
    /// <summary>Index of the selected entry in the whole list, or -1.</summary>
    private int selectedIndex = -1;

    /// <summary>
    /// Takes the members now under the group (call after creating the buttons), back on the first
    /// page, without page buttons until InitPage.
    /// </summary>
    public void Init()
    {
        CollectMembers();
        currentPage = 0;
        totalCount = buttonSelectGroupMembers.Count;
        pageRefresh = null;
        leftPage.gameObject.SetActive(false);
        rightPage.gameObject.SetActive(false);
        RefreshMarks();
    }

    /// <summary>
    /// Pages through count entries; refresh is called after each page turn to fill the members
    /// from GetCurrentFirstIndex.
    /// </summary>
    public void InitPage(int count, UnityAction refresh)
    {
        totalCount = count;
        currentPage = 0;
        pageRefresh = refresh;
        leftPage.gameObject.SetActive(true);
        rightPage.gameObject.SetActive(true);
        leftPage.ClearOnClick();
        leftPage.AddOnClick(PageLeft);
        rightPage.ClearOnClick();
        rightPage.AddOnClick(PageRight);
        RefreshPageButtons();
        RefreshMarks();
    }

    public int GetCurrentFirstIndex()
    {
        return currentPage * Define.shipSelectPageLimit;
    }

    public override void SetSelected(ButtonSelectGroupMember member)
    {
        int memberIndex = member == null ? -1 : buttonSelectGroupMembers.IndexOf(member);
        selectedIndex = memberIndex < 0 ? -1 : GetCurrentFirstIndex() + memberIndex;
        base.SetSelected(member);
    }

    /// <summary>
    /// Clears the selection.
    /// </summary>
    public void ClearSet()
    {
        SetSelected((ButtonSelectGroupMember)null);
    }

    private int LastPage()
    {
        return Mathf.Max(0, (totalCount - 1) / Define.shipSelectPageLimit);
    }

    private void PageLeft()
    {
        if (currentPage <= 0)
        {
            return;
        }
        currentPage--;
        TurnPage();
    }

    private void PageRight()
    {
        if (currentPage >= LastPage())
        {
            return;
        }
        currentPage++;
        TurnPage();
    }

    private void TurnPage()
    {
        if (pageRefresh != null)
        {
            pageRefresh();
        }
        RefreshPageButtons();
        RefreshMarks();
    }

    private void RefreshPageButtons()
    {
        leftPage.interactable = currentPage > 0;
        rightPage.interactable = currentPage < LastPage();
    }

    /// <summary>
    /// Marks the member showing the selected entry, if it is on this page.
    /// </summary>
    private void RefreshMarks()
    {
        int memberIndex = selectedIndex - GetCurrentFirstIndex();
        current = memberIndex >= 0 && memberIndex < buttonSelectGroupMembers.Count ? buttonSelectGroupMembers[memberIndex] : null;
        foreach (ButtonSelectGroupMember item in buttonSelectGroupMembers)
        {
            if (item != null)
            {
                item.SetSelected(item == current);
            }
        }
    }
}
