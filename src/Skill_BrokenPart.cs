/*
 * Gives its unit a Buff_Permission at init. Each overclock adds one to the battle's enemy ship
 * break count, while the preview marks one break damage instead.
 */
using UnityEngine;

public class Skill_BrokenPart : ShipUnitSkill,IOverclock
{
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        shipUnitController.AddBuff<Buff_Permission>();
    }

    public void OnOverclock(PowerData powerData)
    {
        BattleManager.Instance().enemyShip.breakSystem.BreakCount(1);
    }

    public void OnOverclockPreview(PowerData powerData)
    {
        BattleManager.Instance().enemyShip.SignBreakDamagePreview(1);
    }
}
