/*
 * During the player's turn, each created energy is copied into this unit with the same power and a
 * new PowerColors built from its colors; at other times nothing happens.
 */
using UnityEngine;

public class Skill_CopyPowerAndLoadSelf : ShipUnitSkill, ICreatedPower
{
    public void OnCreatedPower(EnergyData energyData)
    {
        if (Singleton<BattleManager>.Instance().turnStatus==TurnStatus.PlayerTurn)
        {
            if (shipUnitController.LoadEnergy(new EnergyData(energyData.power, new PowerColors(energyData.powerColors))))
            {
                SkillTextFlow();
            }
        }
    }

    public void OnCreatedPowerPreview(EnergyDataPreview energyDataPreview)
    {
        // Previews only when both power and color are shown, because the copy needs both values.
        if (!energyDataPreview.showPower || !energyDataPreview.showPowerColor)
            return;
        if (Singleton<BattleManager>.Instance().turnStatus == TurnStatus.PlayerTurn)
        {
            shipUnitController.LoadEnergyPreview(new EnergyData(energyDataPreview.power, new PowerColors(energyDataPreview.powerColors)));
        }
    }
}
