/*
 * When this treasure is added, opens a unit-change panel for levelling up a unit, or waits for
 * startProcessAfter if the wanted process is not yet inited. If an encounter event panel is
 * active, its current option is put on hold and remembered so that ToEnd can finish the event
 * afterwards. Change works on a clone, so a failed LvUp returns null and the original unit data is
 * left as it was.
 */
using UnityEngine;
using UnityEngine.Events;

public class TS_UpgradeTool : TreasureSkill, IAdd
{
    Option option;
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (this.itemTreasure == itemTreasure)
        {
            if (!Singleton<WantedManager>.Instance().wantedProcess.inited)
            {
                // StartProcessAfter removes this listener after it shows the panel, and
                // RemoveListener also drops it if the treasure is removed first.
                Singleton<EventCenter>.Instance().AddEventListener(EventName.startProcessAfter, StartProcessAfter);
                return;
            }
            UpgradePanel();
        }
    }

    void UpgradePanel()
    {
        {
            // 防止生效前意外触发事件
            var panel = Singleton<UIManager>.Instance().GetPanel<EncounterEventPanel>(FilePath.encounterEventPanel);
            if (panel != null && panel.gameObject.activeInHierarchy)
            {
                option = panel.encounterEvent.currentOption;
                if (option != null)
                {
                    option.isHangUp = true;
                }
            }
        }

        Singleton<UIManager>.Instance().ShowPanelForceNew<ChangeUnitPanel>(FilePath.changeUnitPanel, UI_Layer.Middle, panel =>
        {
            panel.Init(Change, ToEnd, null, ItemTreasure.FormatDescription(this.dataTreasure), Define.defineValue.upgradeLimit, false);
        }, null);
    }

    void StartProcessAfter()
    {
        UpgradePanel();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.startProcessAfter, StartProcessAfter);
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.startProcessAfter, StartProcessAfter);
    }

    void ToEnd()
    {
        if (option != null)
        {
            EncounterEvent.EventOver();
            option = null;
        }
    }

    UnitData Change(UnitData unitData)
    {
        var result = UnitData.Clone(unitData);
        if (!result.LvUp())
        {
            return null;
        }
        return result;
    }
}
