/*
 * Counts player choices: how often each unit and treasure was picked or passed over, and how often
 * each option of an event was chosen. Each record is keyed by the id's decimal string and created
 * on first use.
 */
using System.Collections.Generic;
using Tool;
using UnityEngine;
using static Define;

//这程序是用来保存玩家下意识选择行为的
public class SavePlayerAction
{
    public Dictionary<string, PlayerUnitActionSelectRate> unitSelectAction = new Dictionary<string, PlayerUnitActionSelectRate>();
    public Dictionary<string, PlayerTreasureActionSelectRate> treasureSelectAction = new Dictionary<string, PlayerTreasureActionSelectRate>();
    public Dictionary<string, PlayerEventActionSelectRate> eventSelectAction = new Dictionary<string, PlayerEventActionSelectRate>();

    public SavePlayerAction()
    {
    }

    public void SelectUnit(UnitData unitData)
    {
        //写入数据
        string sunitData = unitData.id.ToString();
        // For example, unit id 12 uses the key "12". The first call adds a new record, and
        // selectTimes is then incremented.
        if (!unitSelectAction.ContainsKey(sunitData))
        {
            unitSelectAction.Add(sunitData, new PlayerUnitActionSelectRate());
        }
        unitSelectAction[sunitData].selectTimes++;
    }

    public void NotSelectUnit(UnitData unitData)
    {
        //写入数据
        string sunitData = unitData.id.ToString();
        if (!unitSelectAction.ContainsKey(sunitData))
        {
            unitSelectAction.Add(sunitData, new PlayerUnitActionSelectRate());
        }
        unitSelectAction[sunitData].notSelectTimes++;
    }

    public void SelectTreasure(int treasureID)
    {
        string stres = treasureID.ToString();
        if (!treasureSelectAction.ContainsKey(stres))
        {
            treasureSelectAction.Add(stres, new PlayerTreasureActionSelectRate());
        }
        treasureSelectAction[stres].selectTimes++;
    }

    public void NotSelectTreasure(int treasureID)
    {
        string stres = treasureID.ToString();
        if (!treasureSelectAction.ContainsKey(stres))
        {
            treasureSelectAction.Add(stres, new PlayerTreasureActionSelectRate());
        }
        treasureSelectAction[stres].notSelectTimes++;
    }

    public void SelectEventOption(EncounterEvent encounterEvent, Option option)
    {
        //没有选择则直接返回
        if (encounterEvent.options.Count <= 1) return;

        string seve;
        seve = encounterEvent.ID.ToString();
        if (!eventSelectAction.ContainsKey(seve))
        {
            eventSelectAction.Add(seve, new PlayerEventActionSelectRate());
        }
        // The stored options list is padded with zeros up to the event's option count. For
        // example, 3 options and an empty list add three zeros, then option.order 1 gives [0, 1,
        // 0]. A list that is already long enough is left as it is.
        if (encounterEvent.options.Count > eventSelectAction[seve].options.Count)
        {
            for (int i = encounterEvent.options.Count - eventSelectAction[seve].options.Count, j = 0; j < i; j++)
            {
                eventSelectAction[seve].options.Add(0);
            }
        }
        // option.order must be below the list's count, or the List indexer throws
        // ArgumentOutOfRangeException.
        eventSelectAction[seve].options[option.order]++;
    }
}
