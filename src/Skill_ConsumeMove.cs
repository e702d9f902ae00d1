/*
 * Before each player turn, this spends one opposing move if any remain. Otherwise it yells and has
 * the enemy ship replace this unit at its coordinates.
 */
using UnityEngine;

public class Skill_ConsumeMove : ShipUnitSkill, IPlayerTurnPreAfter
{
    public void OnPlayerTurnPreAfter()
    {
        if (OppositeData().currentMove > 0)
        {
            OppositeData().SetMove_Battle(-1);
            this.SkillTextFlowSpecial();
        }
        else
        {
            this.Yell("CustomYell/704_1");
            ((EnemyShipController)shipController).ReplaceUnit(92045, 1, this.shipUnitController.coor);
        }
    }
}
