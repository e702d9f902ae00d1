/*
 * Gives each ship cannon an aura power entry whose value comes from DataResult: args[0] while no
 * slot holds power data or empty data, and 0 otherwise. Refresh runs at player-turn init and on
 * every update, and adds the entry to any cannon not yet in cannonPowerDic, as preview or real
 * power depending on the preview state. The dictionary is cleared at battle init and keeps a
 * cannon from getting a second entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class TS_VoidPower : TreasureSkill, IPlayerTurnInit, IUpdater, IRangeEffectUnit
{
    Dictionary<ShipUnitController, PowerData> cannonPowerDic = new Dictionary<ShipUnitController, PowerData>();

    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        cannonPowerDic.Clear();
    }
    public void OnPlayerTurnInit()
    {
        Refresh();
    }

    /// <summary>
    /// 修改预获取数据
    /// </summary>
    int DataResult(PowerData powerData)
    {
        // Outside preview only real slot data counts; during preview, preview power and preview
        // empty data also make the result 0.
        if (!Singleton<PreviewManager>.Instance().isPreviewing)
        {
            foreach (var slot in powerData.shipUnitController.unitSlots)
            {
                if (slot.powerData != null || slot.emptyDatas.Count > 0)
                {
                    return 0;
                }
            }
        }
        else
        {
            foreach (var slot in powerData.shipUnitController.unitSlots)
            {
                if (slot.powerData != null || slot.powerDataPreview != null || slot.emptyDatas.Count > 0 || slot.emptyDatasPreview.Count > 0)
                {
                    return 0;
                }
            }
        }
        return args[0];
    }

    void Refresh()
    {
        foreach (var unit in GetShipCannons())
        {
            if (!cannonPowerDic.ContainsKey(unit))
            {
                bool hasIt = false;
                foreach (var pd in unit.powerDataContainer.powerDatas)
                {
                    // Delegate equality matches an entry bound to this instance's DataResult, so a
                    // cannon that already holds one is skipped even when it is missing from the
                    // dictionary.
                    if (pd.powerExtraFunc == new System.Func<PowerData, int>(DataResult))
                    {
                        hasIt = true;
                        break;
                    }
                }
                if (!hasIt)
                {
                    var power = new PowerData(PowerDataType.PowerExtra, args[0]);
                    power.powerExtraFunc = DataResult;
                    power.isFromAuraEffect = true;

                    if (Singleton<PreviewManager>.Instance().isPreviewing)
                    {
                        unit.LoadPowerPreview(power);
                    }
                    else
                    {
                        unit.LoadPower(power, true);
                    }
                    cannonPowerDic.Add(unit, power);
                }
            }
        }
    }

    public void OnUpdater()
    {
        Refresh();
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (var unit in GetShipCannons())
        {
            bool hasIt = false;
            foreach (var slot in unit.unitSlots)
            {
                // Highlights only cannons whose slots hold neither power data nor preview power
                // data.
                if (slot.powerData != null || slot.powerDataPreview != null)
                {
                    hasIt = true;
                    break;
                }
            }
            if (!hasIt)
            {
                action.Invoke(unit);
            }
        }
    }
}
