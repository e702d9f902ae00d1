/*
 * Links a vacation tag to the map buttons that share its index: hovering the tag highlights the
 * active map buttons whose showID equals index, and leaving clears every active button whatever
 * its showID. OtherPointEnter and OtherPointExit change the tag's look from outside without
 * driving the buttons.
 */
using UnityEngine;
using TMPro;

public class VacationTagHover : MonoBehaviour
{
    private SelectableExtension selectableExtension;
    public TextMeshProUGUI text;
    public int index;

    private bool otherTrigger;

    void Awake()
    {
        selectableExtension = GetComponent<SelectableExtension>();
        text = GetComponentInChildren<TextMeshProUGUI>();
        selectableExtension.AddPointEnter(OnPointEnter);
        selectableExtension.AddPointExit(OnPointExit);
    }

    public void OtherPointEnter()
    {
        // otherTrigger is set only while DoTransition runs, so if the transition raises the hover
        // callbacks they return at once instead of driving the map buttons again.
        otherTrigger = true;
        selectableExtension.DoTransition(1);
        otherTrigger = false;
    }
    public void OtherPointExit()
    {
        otherTrigger = true;
        selectableExtension.DoTransition(0);
        otherTrigger = false;
    }

    private void OnPointEnter()
    {
        if (otherTrigger)
        {
            return;
        }
        var v = Singleton<UIManager>.Instance().GetPanel<VacationEventPanel>(FilePath.vacationEventPanel);
        foreach (var item in v.vacationMapPanel.buttons)
        {
            if (item.gameObject.activeInHierarchy && item.eventGroupItem.showID == index)
            {
                item.OtherPointEnter();
            }
        }
    }

    private void OnPointExit()
    {
        if (otherTrigger)
        {
            return;
        }
        var v = Singleton<UIManager>.Instance().GetPanel<VacationEventPanel>(FilePath.vacationEventPanel);
        foreach (var item in v.vacationMapPanel.buttons)
        {
            if (item.gameObject.activeInHierarchy)
            {
                item.OtherPointExit();
            }
        }
    }
}
