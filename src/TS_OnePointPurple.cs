/// <summary>
/// 1点能量创建后打上紫色
/// </summary>
public class TS_OnePointPurple : TreasureSkill,ICreatePowerPre
{
    /// <summary>
    /// Any created energy of exactly one point is made purple unless it already has purple, so
    /// Blink fires only when the color actually changes.
    /// </summary>
    public void OnCreatePowerPre(EnergyData energyData)
    {
        if((energyData.power == 1)&& !energyData.powerColors.HasColor(PowerColor.Purple))
        {
            energyData.SetColor(PowerColor.Purple);
            Blink();
        }
    }

    public void OnCreatePowerPrePreview(EnergyDataPreview energyDataPreview)
    {
        // The preview applies only when both the power and its color are shown.
        if (!energyDataPreview.showPower || (!energyDataPreview.showPowerColor)) return;

        if ((energyDataPreview.power == 1) && !energyDataPreview.powerColors.HasColor(PowerColor.Purple))
        {
            energyDataPreview.SetColor(PowerColor.Purple);
            BlinkPreview();
        }
    }
}
