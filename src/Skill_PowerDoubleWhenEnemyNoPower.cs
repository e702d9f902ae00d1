/*
 * On init, loads an extra power entry whose amount comes from a function. It returns args[0] when
 * there is no battle result info, or when the opposing side's total is 0, and returns 0 otherwise.
 */
using UnityEngine;

public class Skill_PowerDoubleWhenEnemyNoPower : ShipUnitSkill
{
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        PowerData powerData = new PowerData(PowerDataType.PowerExtra, 0);
        shipUnitController.LoadPower(powerData, true);
        // The function is attached after LoadPower. isPlayer decides which total is read:
        // enemyTotal for the player side and playerTotal otherwise. For example, with args[0] of
        // 4, an enemyTotal of 0 gives 4 and an enemyTotal of 7 gives 0.
        powerData.powerExtraFunc = (data) =>
            {
                BattleResultInfo battleResultInfo = GetBattleResultInfo();
                if (battleResultInfo == null)
                {
                    return args[0];
                }

                if (isPlayer)
                {
                    if (battleResultInfo.enemyTotal == 0)
                    {
                        return args[0];
                    }
                }
                else
                {
                    if (battleResultInfo.playerTotal == 0)
                    {
                        return args[0];
                    }
                }

                return 0;
            };
    }
}
