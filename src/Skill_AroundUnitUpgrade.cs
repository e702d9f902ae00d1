/*
 * Before battle start, upgrades units through PlayerShipController.UpgradeUnit. At level 1 only
 * the surrounding upgradeable units are upgraded; at higher levels every upgradeable ship unit is.
 * Units with this unit's id are left out. Only a player ship does anything.
 */
using System;
using System.Collections.Generic;

public class Skill_AroundUnitUpgrade : ShipUnitSkill,IBattleStartPreBefore,IRangeEffectUnit
{
    List<ShipUnitController> lv1UnitList = new  List<ShipUnitController>();
    public void OnBattleStartPreBefore()
    {
        // Targets are gathered first and upgraded afterwards, so no upgrade happens while the
        // range is being walked. Clearing drops the previous call's targets.
        lv1UnitList.Clear();
        if (shipController is PlayerShipController)
        {
            OnRangeEffectUnit((unit) =>
            {
                // Comparing ids skips every unit of this same id, this unit included.
                if (unit.unitData.id != shipUnitController.unitData.id)
                {
                    lv1UnitList.Add(unit);
                }
            });

            if (lv1UnitList.Count > 0)
            {
                foreach (var unit in lv1UnitList)
                {
                    (shipController as PlayerShipController).UpgradeUnit(unit.unitData, unit.coor);
                }
                // Skill text shows only when at least one unit was upgraded.
                SkillTextFlow();
            }
        }



    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        if (shipUnitController.unitData.lv == 1)
        {
            GetAroundUnitsAction(
        (unit) =>
        {
            if(UnitData.CheckUpgradeable(unit.unitData))
            {
                action.Invoke(unit);
            }

        }
        , ShipUnitTag.NoLimit);
            return;
        }

        foreach (var unit in GetShipUnits())
        {
            if(UnitData.CheckUpgradeable(unit.unitData))
            {
                action.Invoke(unit);
            }
        }


    }
}
