/*
 * On countdown, replaces each opposing cannon whose unit id is not 11001 with unit 11001 at the
 * same coordinate. The range hook marks those same cannons during battle.
 */
using System;

public class Skill_ChangeEnemyUnitToBase : 
    ShipUnitSkill, ICountDown, IRangeEffectUnit
{
    public void OnCountDown()
    {
        foreach (var shipUnit in OppositeShipCannons())
        {
            if (shipUnit.unitData.id != 11001)
            {
                ((PlayerShipController)OppositeShip()).ReplaceUnit(11001, 1, shipUnit.coor);
                SkillTextFlow();
            }
        }

        Yell("CustomYell/710_1");
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        if (!Singleton<BattleManager>.Instance().inBattle)
            return;
        foreach (var shipUnit in OppositeShipCannons())
        {
            if (shipUnit.unitData.id != 11001)
                action.Invoke(shipUnit);
        }
    }
}
