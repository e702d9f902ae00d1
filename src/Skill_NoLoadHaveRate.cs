/*
 * Keeps a damage-rate buff on cannons whose slots hold no power and no empty data, with this skill
 * registered as one source of that buff. At level 1 only cannons around this unit qualify; at
 * other levels every cannon on the ship is checked. The check runs on each update during an active
 * battle turn, adding or withdrawing this source for each cannon. In preview it also covers units
 * queued for removal and reads preview state. When this unit is being destroyed, or is queued for
 * removal in preview, it withdraws its source from the cannons instead.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// 搭载八
/// 将身边没有搭载的机枪的伤害提升1.5倍
/// </summary>
public class Skill_NoLoadHaveRate: ShipUnitSkill, IUpdater, IRangeEffectUnit, IAuraBuffSource
{
    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        if (shipUnitController.unitData.lv == 1)
        {
            GetAroundUnitsAction(unit =>
            {
                action.Invoke(unit);
            }, ShipUnitTag.Cannon);
        }
        else
        {
            foreach (var unit in GetShipCannons())
            {
                action.Invoke(unit);
            }
        }
    }
    
    public void OnUpdater()
    {
        BattleManager battleManager = Singleton<BattleManager>.Instance();
        // Nothing is checked once the battle is over, outside battle, or while the turn is ending
        // or being calculated.
        if (battleManager.battleOver || !battleManager.inBattle)
        {
            return;
        }
        if (battleManager.turnStatus==TurnStatus.BattleEnd || battleManager.turnStatus==TurnStatus.TurnCaculate)
        {
            return;
        }
        if (!Singleton<PreviewManager>.Instance().isPreviewing)
        {
            // A unit being destroyed withdraws its source from every cannon instead of re-checking
            // them.
            if (shipUnitController.destroying)
            {
                RemoveAllBuffs();
                return ;
            }
            foreach (ShipUnitController unit in GetShipCannons())
            {

                CheckUnit(unit);

            }
        }
        else
        {
            if (shipController.shipUnitControllersRemove.Contains(shipUnitController))
            {
                RemoveAllBuffsPreview();
                return;
            }
            // Units queued for removal are also checked, so their preview buff state is updated as
            // well.
            foreach (ShipUnitController unit in GetShipCannons().Concat(shipController.shipUnitControllersRemove))
            {

                CheckUnitPreview(unit);
            }
        }
    }

    public void RemoveAllBuffs()
    {
        foreach (ShipUnitController unit in GetShipCannons())
        {
            if (unit == null)
            {
                continue;
            }
            
            Buff_PowerRate buff = unit.GetBuff<Buff_PowerRate>();
            if (buff!=null)
            {
                buff.RemoveSource(this);
            }
        }
    }
    
    public void RemoveAllBuffsPreview()
    {
        foreach (ShipUnitController unit in GetShipCannons().Concat(shipController.shipUnitControllersRemove))
        {
            if (unit == null)
            {
                continue;
            }
            
            Buff_PowerRate buff = unit.GetBuff<Buff_PowerRate>();
            if (buff!=null)
            {
                buff.RemoveSourcePreview(this);
            }
        }
    }
    
    void CheckUnit(ShipUnitController unit)
    {
        bool check = true;
        // At level 1, a cannon not around this unit fails at once. Otherwise every slot must be
        // empty for the check to pass.
        if (shipUnitController.unitData.lv == 1 && !IsAround(shipUnitController, unit))
        {
            check = false;
        }
        else
        {
            unit.UnitsSlotFunc(slot =>
            {
                // The result is ANDed across slots, so one slot holding power or empty data turns
                // the whole cannon's check false.
                check &= slot.powerData == null && slot.emptyDatas.Count == 0;
            });
        }

        
        if (check)
        {
            // On success this skill is added as a source of the buff. On failure the source is
            // withdrawn only if the buff exists.
            unit.AddBuff<Buff_PowerRate>().AddSource(this);
        }
        else
        {
            Buff_PowerRate buff = unit.GetBuff<Buff_PowerRate>();
            if (buff!=null)
            {
                buff.RemoveSource(this);
            }
        }
    }
    
    void CheckUnitPreview(ShipUnitController unit)
    {
        bool check = true;
        if (shipUnitController.unitData.lv == 1 && !IsAround(shipUnitController, unit))
        {
            check = false;
        }
        else
        {
            unit.UnitsSlotFunc(slot =>
            {
                // Preview also requires the preview power and preview empty data to be absent, so
                // a block staged in preview removes the rate.
                check &= slot.powerData == null && slot.powerDataPreview==null && slot.emptyDatas.Count == 0 && slot.emptyDatasPreview.Count == 0;
            });
        }

        
        if (check)
        {
            unit.AddBuffPreview<Buff_PowerRate>().AddSourcePreview(this);
        }
        else
        {
            Buff_PowerRate buff = unit.GetBuff<Buff_PowerRate>();
            if (buff!=null)
            {
                buff.RemoveSourcePreview(this);
            }
        }
    }
}
