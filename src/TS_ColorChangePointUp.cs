/*
 * Raises by one the power of each forced color change, whether a color is added, raised or
 * lowered, in both real play and preview. Do and DoPreview hold the shared step of incrementing
 * power and blinking.
 */
using System.Collections.Generic;
//强制改色技能强度提高1。(船内）
public class TS_ColorChangePointUp : TreasureSkill, IPowerColorUp, IPowerColorDown, IPowerColorAdd
{
    public void OnPowerColorAdd(EnergyData energyData, List<PowerColor> powerColorList)
    {
        Do(energyData);
    }

    public void OnPowerColorAddPreview(EnergyDataPreview energyDataPreview, List<PowerColor> powerColorList)
    { 
        if (energyDataPreview.showPowerColor)
        {
            DoPreview(energyDataPreview);
        }
    }

    public void OnPowerColorDown(PowerController powerController)
    {
        Do(powerController.energyData);
    }

    public void OnPowerColorDownPreview(EnergyDataPreview energyDataPreview)
    {
        if (energyDataPreview.showPowerColor)
        {
            DoPreview(energyDataPreview);
        }
    }

    public void OnPowerColorUp(PowerController powerController)
    {
        Do(powerController.energyData);
    }

    /// <summary>
    /// Unlike the add and down previews, the up preview does not check showPowerColor first, so it
    /// adds one every time.
    /// </summary>
    public void OnPowerColorUpPreview(EnergyDataPreview energyDataPreview)
    {
        DoPreview(energyDataPreview);
    }
    void Do(EnergyData energyData)
    {
        energyData.power++;
        Blink();
    }
    void DoPreview(EnergyDataPreview energyDataPreview)
    {
        energyDataPreview.power++;
        BlinkPreview();
    }
}
