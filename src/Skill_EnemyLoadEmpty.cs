/*
 * Gives its unit a Permission buff as soon as the controller is initialised, and does nothing
 * else.
 */
using UnityEngine;

public class Skill_EnemyLoadEmpty : ShipUnitSkill
{
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        AddBuff<Buff_Permission>();
    }
}
