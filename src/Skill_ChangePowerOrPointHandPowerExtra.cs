/*
 * Gives this unit args[0] added power each time a power point goes up or a power color is added,
 * raised or lowered. Each bonus is also registered in the container's clearDatas list. Color
 * preview events apply only when the preview data has showPowerColor set, while the point-up
 * preview always applies.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Skill_ChangePowerOrPointHandPowerExtra : ShipUnitSkill, IPowerPointUp, IPowerColorAdd, IPowerColorUp, IPowerColorDown
{
    /// <summary>
    /// Shared by all four live events, so every trigger grants the same flat args[0]. For example,
    /// two color changes with args[0] = 1 give 2.
    /// </summary>
    void Do()
    {
        var power = new PowerData(PowerDataType.PowerAdded, args[0]);
        shipUnitController.LoadPower(power);
        if (!shipUnitController.powerDataContainer.clearDatas.Contains(power))
        {
            shipUnitController.powerDataContainer.clearDatas.Add(power);
        }
        SkillTextFlow();
    }

    /// <summary>
    /// Same as Do, but loads through LoadPowerPreview and shows no skill text.
    /// </summary>
    void DoPreview()
    {
        var power = new PowerData(PowerDataType.PowerAdded, args[0]);
        shipUnitController.LoadPowerPreview(power);
        if (!shipUnitController.powerDataContainer.clearDatas.Contains(power))
        {
            shipUnitController.powerDataContainer.clearDatas.Add(power);
        }
    }

    public void OnPowerColorAdd(EnergyData energyData, List<PowerColor> powerColorList)
    {
        Do();
    }

    public void OnPowerColorAddPreview(EnergyDataPreview energyDataPreview, List<PowerColor> powerColorList)
    {
        // Preview color events only count when the preview shows a color change; otherwise no
        // bonus is previewed.
        if (energyDataPreview.showPowerColor)
        {
            DoPreview();
        }
    }

    public void OnPowerColorDown(PowerController powerController)
    {
        Do();
    }

    public void OnPowerColorDownPreview(EnergyDataPreview energyDataPreview)
    {
        if (energyDataPreview.showPowerColor)
        {
            DoPreview();
        }
    }

    public void OnPowerColorUp(PowerController powerController)
    {
        Do();
    }

    public void OnPowerColorUpPreview(EnergyDataPreview energyDataPreview)
    {
        if (energyDataPreview.showPowerColor)
        {
            DoPreview();
        }
    }

    public void OnPowerPointUp(PowerController powerController)
    {
        Do();
    }

    public void OnPowerPointUpPreview(EnergyDataPreview energyDataPreview)
    {
        // Unlike the color previews, a point-up preview always previews the bonus.
        DoPreview();
    }
}
