/*
 * Adds args[0] to the power of each created energy that has White among its colors. The preview
 * gets the bonus only when it shows both power and color, so hidden previews stay unchanged.
 */
using UnityEngine;

public class TS_WhiteAngle : TreasureSkill, ICreatePower
{
    public void OnCreatePower(EnergyData energyData)
    {
        if (energyData.powerColors.HasColor(PowerColor.White))
        {
            energyData.power += args[0];
            Blink();
        }
    }

    public void OnCreatePowerPreview(EnergyDataPreview energyDataPreview)
    {
        if (energyDataPreview.showPowerColor && energyDataPreview.showPower)
        {
            if (energyDataPreview.powerColors.HasColor(PowerColor.White))
            {
                energyDataPreview.power += args[0];
                BlinkPreview();
            }
        }
    }
}
