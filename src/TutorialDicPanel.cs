using System.Collections.Generic;
using Tool.Database;
using UnityEngine;

/// <summary>
/// The tutorial book: one TutorialSlot per tutorial on the left, the chosen tutorial's page
/// (UI/TutorialDic/ + its ID) on the right. Like the tutorial summary it puts every other panel
/// away while open and gives them back on close. A keyword links here with Init and InvokeSelect
/// to open its own tutorial.
/// </summary>
public class TutorialDicPanel : BasePanel
{
    public Transform slotContent;
    public Transform pageContent;

    private List<TutorialSlot> slots = new List<TutorialSlot>();
    private TutorialSlot selectedSlot;
    private GameObject page;
    private DataTutorial target;

    public override void Show()
    {
        Singleton<UIManager>.Instance().HideAllPanel(this, this);
        base.Show();
        if (slots.Count == 0)
        {
            foreach (DataTutorial data in DataTutorialManager.Instance().GetDataList())
            {
                TutorialSlot slot = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.tutorialSlot).GetComponent<TutorialSlot>();
                slot.transform.SetParent(slotContent, false);
                slot.transform.localScale = Vector3.one;
                slot.Init(data, Select);
                slots.Add(slot);
            }
        }
        // A keyword may have named its tutorial before the slots were built (the callback of
        // ShowPanel runs ahead of Show); it opens now, else the page already chosen stays.
        if (target != null)
        {
            InvokeSelect();
        }
        else if (selectedSlot == null && slots.Count > 0)
        {
            Select(slots[0]);
        }
    }

    /// <summary>The tutorial to open at; InvokeSelect opens it.</summary>
    public void Init(DataTutorial data)
    {
        target = data;
    }

    /// <summary>Opens the tutorial Init named and gives its slot the focus.</summary>
    public void InvokeSelect()
    {
        if (slots.Count == 0)
        {
            return;
        }
        foreach (TutorialSlot slot in slots)
        {
            if (slot.data == target)
            {
                slot.Click();
                Singleton<UIControllerManager>.Instance().ReselectSelectable(slot.GetComponentInChildren<ButtonExtension>());
                break;
            }
        }
        target = null;
    }

    private void Select(TutorialSlot slot)
    {
        if (selectedSlot != null)
        {
            selectedSlot.selected.SetActive(false);
        }
        selectedSlot = slot;
        slot.selected.SetActive(true);
        if (page != null)
        {
            Destroy(page);
        }
        page = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.tutorial_dic_ + slot.data.ID);
        page.transform.SetParent(pageContent, false);
        page.transform.localScale = Vector3.one;
    }

    protected override void OnClick(string btnName)
    {
        if (btnName == "CloseButton")
        {
            Hide();
            Singleton<UIManager>.Instance().ShowAllPanel(this);
        }
    }
}
