/*
 * On an exchange between this unit and a cannon, replaces all of this unit's added power with the
 * partner cannon's added total. When both units carry this skill, a unit whose total is above its
 * partner's keeps its own. With totals 2 and 5, the unit at 2 takes 5 and the unit at 5 is
 * unchanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Skill_ExchangeEqualAdded : ShipUnitSkill, IExchange, IRangeEffectSelfUnit
{
    public void OnExchange(ShipCell shipCell_1, ShipCell shipCell_2)
    {
        if (CheckExchangeHasUnit(shipCell_1, shipCell_2))
        {
            ShipCell swapShipCell = null;
            // Whichever cell is not this unit's is taken as the partner's.
            if (shipCell_1 == shipUnitController.shipCell)
            {
                swapShipCell = shipCell_2;
            }
            else
            {
                swapShipCell = shipCell_1;
            }
            if (swapShipCell != null && swapShipCell.shipUnitController != null && swapShipCell.shipUnitController.shipUnitTag == ShipUnitTag.Cannon)
            {
                // Both totals are read before any data is removed, so the comparison uses the
                // values from before this effect.
                int added = swapShipCell.shipUnitController.GetUnitPowerAddedTotal();
                int added_cur = shipUnitController.GetUnitPowerAddedTotal();
                if (swapShipCell.shipUnitController.skill is Skill_ExchangeEqualAdded)//对方是互换
                {
                    if(added < added_cur)
                    {
                        return;
                    }
                }
                List<PowerData> powerDatas = shipUnitController.powerDataContainer.powerDatas;
                // Iterates from the end, so a removal from powerDatas shifts only entries already
                // visited.
                for (int i = powerDatas.Count - 1; i >= 0; i--)
                {
                    if (powerDatas[i].powerDataType == PowerDataType.PowerAdded)
                    {
                        shipUnitController.powerDataContainer.RemovePowerData(powerDatas[i]);
                    }
                }
                // The partner's total arrives as one PowerAdded entry, so added entries summing to
                // 5 on the partner become a single entry of 5 here.
                shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, added));
                SkillTextFlow();
            }
        }
    }

    public void OnExchangePreview(ShipCell shipCell_1, ShipCell shipCell_2)
    {
        if (CheckExchangeHasUnit(shipCell_1, shipCell_2))
        {
            ShipCell swapShipCell = null;
            if (shipCell_1 == shipUnitController.shipCell)
            {
                swapShipCell = shipCell_2;
            }
            else
            {
                swapShipCell = shipCell_1;
            }
            if (swapShipCell != null && swapShipCell.shipUnitController != null && swapShipCell.shipUnitController.shipUnitTag == ShipUnitTag.Cannon)
            {
                int added = swapShipCell.shipUnitController.GetUnitPowerAddedTotal();
                if (swapShipCell.shipUnitController.skill is Skill_ExchangeEqualAdded)//对方是互换
                {
                    int added_cur = shipUnitController.GetUnitPowerAddedTotal();
                    if (added < added_cur)
                    {
                        return;
                    }
                }
                List<PowerData> powerDatas = shipUnitController.powerDataContainer.powerDatas;
                for (int i = powerDatas.Count - 1; i >= 0; i--)
                {
                    if (powerDatas[i].powerDataType == PowerDataType.PowerAdded)
                    {
                        shipUnitController.powerDataContainer.RemovePowerDataPreview(powerDatas[i]);
                    }
                }
                shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, added));
            }
        }
    }

    public void OnRangeEffectSelfUnit(Action<ShipUnitController> action)
    {
        // Every cannon on the ship is in range.
        foreach (var unit in GetShipCannons())
        {
            action(unit);
        }
    }
}
