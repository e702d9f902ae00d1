/*
 * While registered, listens for the inactiveLoad event and yells when the event concerns a unit
 * for which IsSameFlag is false and whose energy has a power controller.
 */
using UnityEngine;

public class AIC_LockEnemyUnit : AIController
{
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        Singleton<EventCenter>.Instance().AddEventListener<EnergyData, ShipUnitController>(EventName.inactiveLoad, Try);
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener<EnergyData, ShipUnitController>(EventName.inactiveLoad, Try);
    }

    /// <summary>
    /// AI填充无效能量
    /// </summary>
    /// <param name="shipUnitController">目标</param>
    public void Try(EnergyData energyData, ShipUnitController shipUnitController)
    {
        if (IsSameFlag(shipUnitController))
        {
            return;
        }
        if (energyData.powerController == null)
        {
            return;
        }
        // Passing 2f blocks further yells for two seconds instead of the default one.
        Yell("CustomYell/203_1", 2f);
    }
}
