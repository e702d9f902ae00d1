/*
 * Shows a range circle on the vacation map and shortens nearby events. Hovering a map button moves
 * a scaled circle onto it and marks every other unfinished event button within GetDistance;
 * leaving hides the circle and unmarks them. When an event starts, every other unfinished event
 * within the same range has its days offset by -1. The panel and circle are fetched lazily by
 * InitCircle, and the enters list carries the marked buttons from Enter to Exit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class TA_DrawACircle : TalentSkill, IVacationStart, IEventStart
{
    /// <summary>
    /// Base radius, in the same world-space units as button positions, before the global talent
    /// bonus is applied.
    /// </summary>
    private float distance = 1.85f;
    private GameObject circle;
    private VacationEventPanel vacation;
    /// <summary>
    /// Buttons marked by the current hover. It is emptied in Exit and at the start of each Enter,
    /// so marks never pile up.
    /// </summary>
    private List<VacationButtonPanel> enters = new List<VacationButtonPanel>();

    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        Singleton<EventCenter>.Instance().AddEventListener<VacationButtonPanel>(EventName.vacationButtonEnter, Enter);
        Singleton<EventCenter>.Instance().AddEventListener<VacationButtonPanel>(EventName.vacationButtonExit, Exit);
    }

    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener<VacationButtonPanel>(EventName.vacationButtonEnter, Enter);
        Singleton<EventCenter>.Instance().RemoveEventListener<VacationButtonPanel>(EventName.vacationButtonExit, Exit);
        // Clearing the panel reference makes the next InitCircle look the panel up again.
        vacation = null;
        Object.Destroy(circle);
    }

    public void OnVacationStart()
    {
        InitCircle();
    }

    /// <summary>
    /// Fetches the panel and loads the circle only when missing, then reparents the circle, hides
    /// it and rescales it. Returns without changes if the circle fails to load, so callers check
    /// circle again afterwards.
    /// </summary>
    private void InitCircle()
    {
        if (vacation == null)
        {
            vacation = Singleton<UIManager>.Instance().GetPanel<VacationEventPanel>(FilePath.vacationEventPanel);
        }
        if (circle == null)
        {
            circle = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.effectTalent + "UI_TA_VacationCircle");
        }
        if (circle == null)
        {
            return;
        }
        circle.transform.SetParent(vacation.baseContent.transform);
        circle.gameObject.SetActive(false);
        RefreshCircle();
    }

    public void RefreshCircle()
    {
        if (circle != null)
        {
            // Scale is the radius times 200, e.g. with no bonus 1.85 * 200 = 370 on each axis.
            circle.transform.localScale = GetDistance() * 200 * Vector3.one;
        }
    }

    public float GetDistance()
    {
        // The global value is a percentage bonus: 50 gives 0.5, so the radius becomes 1.85 * 1.5 =
        // 2.775.
        float value = GetTalentGlobalValue(dataTalent.ID) / 100f;
        return distance * (value + 1);
    }

    private void Enter(VacationButtonPanel vacationButtonPanel)
    {
        InitCircle();
        if (circle == null)
        {
            return;
        }
        circle.transform.position = vacationButtonPanel.transform.position;
        circle.gameObject.SetActive(true);
        if (vacation == null)
        {
            return;
        }
        // Unmarks buttons from an earlier hover before building the new list.
        foreach (var item in enters)
        {
            item.OtherPointExit();
        }
        enters.Clear();
        foreach (VacationButtonPanel item in vacation.vacationMapPanel.buttons)
        {
            if (item == null)
            {
                continue;
            }
            if (item == vacationButtonPanel)
            {
                continue;
            }
            if (item.eventGroupItem == null)
            {
                continue;
            }
            if (item.eventGroupItem.finished)
            {
                continue;
            }
            // Buttons farther than the radius are left out; a button at exactly the radius counts,
            // the same rule OnEventStart uses.
            if (Vector3.Distance(item.transform.position, vacationButtonPanel.transform.position) > GetDistance())
            {
                continue;
            }
            enters.Add(item);
            item.OtherPointEnter();
        }
    }

    private void Exit(VacationButtonPanel vacationButtonPanel)
    {
        if (circle == null)
        {
            return;
        }
        circle.gameObject.SetActive(false);
        foreach (var item in enters)
        {
            if (item != null)
            {
                item.OtherPointExit();
            }
        }
        enters.Clear();
    }

    /// <summary>
    /// Finds the button whose event just started, hides the circle, and then shortens every other
    /// unfinished event in range. Does nothing if the panel was never fetched, and only hides the
    /// circle if the event has no button.
    /// </summary>
    public void OnEventStart(EventGroupItem eventGroupItem)
    {
        if (vacation == null)
        {
            return;
        }
        VacationButtonPanel vacationButtonPanel = null;
        foreach (var item in vacation.vacationMapPanel.buttons)
        {
            if (item == null)
            {
                continue;
            }
            if (item.eventGroupItem == eventGroupItem)
            {
                vacationButtonPanel = item;
                break;
            }
        }
        if (circle != null)
        {
            circle.gameObject.SetActive(false);
        }
        if (vacationButtonPanel == null)
        {
            return;
        }
        foreach (var item in vacation.vacationMapPanel.buttons)
        {
            if (item == vacationButtonPanel)
            {
                continue;
            }
            if (item == null)
            {
                continue;
            }
            if (item.eventGroupItem == null)
            {
                continue;
            }
            if (item.eventGroupItem.finished)
            {
                continue;
            }
            if (Vector3.Distance(item.transform.position, vacationButtonPanel.transform.position) <= GetDistance())
            {
                // Each event in range loses one day, and its label is refreshed to match.
                item.eventGroupItem.OffsetDays(-1);
                item.RefreshDays();
            }
        }
    }
}
