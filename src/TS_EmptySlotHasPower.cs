/*
 * Gives each own cannon one aura PowerExtra carrying DataResult as its powerExtraFunc, which
 * yields the cannon's empty slot count times args[0]. Refresh attaches that power on each player
 * turn and each update. cannonPowerDic remembers which cannons already have it and is cleared when
 * the battle skill initializes.
 */
using System;
using System.Collections.Generic;
//船内炮台每有1个空槽位，额外获得装载值
public class TS_EmptySlotHasPower : TreasureSkill, IUpdater, IPlayerTurn, IRangeEffectUnit
{
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        cannonPowerDic.Clear();
    }
    public void OnPlayerTurn()
    {
        Refresh();
    }

    public void OnUpdater()
    {
        Refresh();
    }

    int DataResult(PowerData powerData)
    {
        if (Singleton<PreviewManager>.Instance().isPreviewing)
        {
            // During preview, preview empty slots are counted instead. For example, 2 empty slots
            // with args[0] = 1 gives 2.
            return powerData.shipUnitController.GetEmptySlotNumPreview() * args[0];
        }
        return powerData.shipUnitController.GetEmptySlotNum() * args[0];
    }

    void Refresh()
    {
        var cannons = GetShipCannons();
        foreach (var item in cannons)
        {
            if (!cannonPowerDic.ContainsKey(item))
            {
                bool hasSame = false;
                foreach (var item1 in item.powerDataContainer.powerDatas)
                {
                    // A cannon already holding a power bound to this instance's DataResult is not
                    // loaded again. Because it is not added to cannonPowerDic, it is checked again
                    // on the next refresh.
                    if (item1.powerExtraFunc == DataResult)
                    {
                        hasSame = true;
                        break;
                    }
                }
                if (!hasSame)
                {
                    PowerData powerData = new PowerData(PowerDataType.PowerExtra, args[0]);
                    powerData.powerExtraFunc = DataResult;
                    powerData.isFromAuraEffect = true;
                    // The power goes through LoadPowerPreview while previewing and LoadPower
                    // otherwise. Either way the cannon is recorded below.
                    if (Singleton<PreviewManager>.Instance().isPreviewing)
                    {
                        item.LoadPowerPreview(powerData);
                    }
                    else
                    {
                        item.LoadPower(powerData);
                    }
                    cannonPowerDic.Add(item, powerData);
                }
            }
        }
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var item in GetShipCannons())
        {
            action(item);
        }
    }

    Dictionary<ShipUnitController, PowerData> cannonPowerDic = new Dictionary<ShipUnitController, PowerData>();
}
