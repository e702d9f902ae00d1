/*
 * After each turn calculation, swaps Purple and White on every energy in hand.
 */
using System.Collections.Generic;
using static Define;

/// <summary>
/// 回合结算后手中能源紫白两色互换
/// </summary>
public class BE_ColorChaos : BattleEventSkill , ITurnCaculateEnd
{
    public void OnTurnCaculateEnd()
    {
        List<EnergyData> energyDataList = Singleton<PowerManager>.Instance().GetHandPowers();
        foreach (EnergyData ed in energyDataList)
        {
            // Because of the else-if, an energy holding both colors only gets Purple turned to
            // White and is not changed back in the same pass.
            if (ed.powerColors.HasColor(PowerColor.Purple))
            {
                ed.SetColorTo(PowerColor.Purple, PowerColor.White);
            }else if (ed.powerColors.HasColor(PowerColor.White))
            {
                ed.SetColorTo(PowerColor.White, PowerColor.Purple);
            }
        }
    }
}
