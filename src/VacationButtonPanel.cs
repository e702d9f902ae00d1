using System;
using TMPro;
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One encounter on the vacation map: its tag icon, its day cost and, when a talent allows an event
/// twice, the times mark. Clicking pays the days and starts the event; hovering tells the talents
/// (the range circle) which button the pointer is on.
/// </summary>
public class VacationButtonPanel : BasePanel
{
    /// <summary>The event this button stands for; null until the map inits it.</summary>
    [NonSerialized]
    public EventGroupItem eventGroupItem;
    /// <summary>The event's top-level table row (tags, days).</summary>
    [NonSerialized]
    public DataEncounterEvents data;
    /// <summary>The angle of the button's slot on the map; the radar sweep reveals it once past.</summary>
    [NonSerialized]
    public float localAngle;
    /// <summary>On the button itself: Show activates it, Hide fades it out.</summary>
    [NonSerialized]
    public UIAAHideController hideController;

    public Image tagImage;
    public TextMeshProUGUI daysText;
    /// <summary>Shown while the event can still be taken again (TA_TwiceEvent).</summary>
    public GameObject timesMark;
    /// <summary>Lit while another button's range circle covers this one.</summary>
    public GameObject otherPointFrame;

    private ButtonExtension buttonExtension;

    protected override void Awake()
    {
        base.Awake();
        hideController = GetComponent<UIAAHideController>();
        buttonExtension = GetComponent<ButtonExtension>();
        buttonExtension.AddOnClick(Click);
        buttonExtension.AddPointEnter(PointEnter);
        buttonExtension.AddPointExit(PointExit);
        buttonExtension.AddOnSelect(PointEnter);
        buttonExtension.AddOnDeselect(PointExit);
    }

    public void Init(EventGroupItem eventGroupItem, DataEncounterEvents data)
    {
        this.eventGroupItem = eventGroupItem;
        this.data = data;
        timesMark.SetActive(false);
        otherPointFrame.SetActive(false);
        RefreshDays();
    }

    /// <summary>
    /// The days the event costs now: its own days less the treasures' and talents' cuts (a
    /// treasure-tagged event, an event with an option for the pilot's race), never below 0.
    /// </summary>
    public static int GetDataDays(EventGroupItem eventGroupItem)
    {
        int days = eventGroupItem.days - Define.defineValue.vacationDaysSub;
        if (eventGroupItem.showID == (int)EncounterEventTag.Treasure)
        {
            days -= Define.defineValue.showTagTreasureDaysSub;
        }
        int raceSpecial = (int)Singleton<ShipDatasManager>.Instance().currentPilotData.race + 1;
        foreach (DataEncounterEvents row in DataEncounterEventsManager.Instance().GetDataListByID(eventGroupItem.id))
        {
            if (row.RaceSpecial == raceSpecial)
            {
                days -= Define.defineValue.raceDaysSubDays;
                if (Define.defineValue.raceDaysSub)
                {
                    days -= 1;
                }
                break;
            }
        }
        return Mathf.Max(0, days);
    }

    /// <summary>Shows the current day cost; the talents hear of it (refreshDays) to mark the button.</summary>
    public void RefreshDays()
    {
        daysText.text = GetDataDays(eventGroupItem).ToString();
        Singleton<EventCenter>.Instance().EventTrigger(EventName.refreshDays, this, eventGroupItem);
    }

    public void RefreshTag(Sprite sprite)
    {
        tagImage.sprite = sprite;
    }

    public void OtherPointEnter()
    {
        otherPointFrame.SetActive(true);
    }

    public void OtherPointExit()
    {
        otherPointFrame.SetActive(false);
    }

    private void PointEnter()
    {
        Singleton<EventCenter>.Instance().EventTrigger(EventName.vacationButtonEnter, this);
    }

    private void PointExit()
    {
        Singleton<EventCenter>.Instance().EventTrigger(EventName.vacationButtonExit, this);
    }

    /// <summary>
    /// Pays the days (or coins for the shortfall, once confirmed), uses up one time of the event,
    /// tells the skills the event starts and opens it.
    /// </summary>
    private void Click()
    {
        if (eventGroupItem == null || eventGroupItem.finished)
        {
            return;
        }
        EventGroupItem item = eventGroupItem;
        VacationEventPanel.DaysSpend(GetDataDays(item), (paid) =>
        {
            if (!paid)
            {
                Singleton<UIManager>.Instance().ImageEffect(daysText);
                return;
            }
            PointExit();
            item.times--;
            // A used-up encounter leaves the map.
            if (item.finished)
            {
                hideController.Hide();
            }
            Singleton<EventCenter>.Instance().EventTrigger(EventName.eventStart, item);
            EncounterEvent.Event(item.id);
        });
    }
}
