/*
 * While a vacation map panel exists, rewrites the tags its event buttons show after each
 * afterShowTag event. All info widgets are hidden first. Then any event whose tags include 8, or
 * whose event group is 1520 when the pilot race is AI, gets show ID 8 before the panel shows each
 * button's tag. Gaining the treasure during a vacation applies this at once.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using Tool.Database;
using UnityEngine.Events;

public class TS_ShowShopTag : TreasureSkill, IAdd
{
    Race race;
    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        Singleton<EventCenter>.Instance().AddEventListener(EventName.afterShowTag, ShowTag);
        // The race is read once here, so ShowTag keeps using the pilot race from when the skill
        // was initialised.
        race = Singleton<ShipDatasManager>.Instance().currentPilotData.race;
    }

    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.afterShowTag, ShowTag);
    }

    void ShowTag()
    {
        VacationEventPanel panel = Singleton<UIManager>.Instance().GetPanel<VacationEventPanel>(FilePath.vacationEventPanel);
        if (panel != null)
        {
            foreach (var v in panel.vacationMapPanel.infos)
            {
                v.gameObject.SetActive(false);
            }
            foreach (var v in panel.vacationMapPanel.showButtons)
            {
                DataEncounterEvents data = DataEncounterEventsManager.Instance().GetDataByID(v.eventGroupItem.id);
                // Buttons that do not match keep their current showID, but their tag is still
                // shown again.
                if (System.Linq.Enumerable.Contains(data.Tags, 8) || (race == Race.AI && data.EventGroup == 1520))
                {
                    if (v.eventGroupItem.showID != 8)
                    {
                        v.eventGroupItem.showID = 8;
                    }
                }
                panel.vacationMapPanel.ShowTag(v, v.eventGroupItem.showID);
            }
        }
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure != this.itemTreasure)
        {
            return;
        }
        // Outside a vacation nothing runs here; the next afterShowTag event applies the tags.
        if (Singleton<UIManager>.Instance().GetPanel<VacationEventPanel>(FilePath.vacationEventPanel) != null && VacationEventPanel.onVacation)
        {
            ShowTag();
        }
    }
}
