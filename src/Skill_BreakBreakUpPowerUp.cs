/*
 * On break, each cannon from GetShipCannons gets one PowerAdded power, and the skill yells and
 * shows its special text. The preview variant loads the same power as preview only, and the range
 * hook passes those same cannons.
 */
using System;

public class Skill_BreakBreakUpPowerUp : ShipUnitSkill, IBreak, IRangeEffectUnit
{
    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var shipcannon in this.GetShipCannons())
        {
            action(shipcannon);
        }   
    }
    public void OnBreak()
    {
        foreach (var shipcannon in this.GetShipCannons())
        {
            shipcannon.LoadPower(new PowerData(PowerDataType.PowerAdded, 1));
        }
        Yell("CustomYell/204_1","CustomYell/204_2");
        this.SkillTextFlowSpecial();
    }
    public void OnBreakPreview()
    {
        foreach (var shipcannon in this.GetShipCannons())
        {
            shipcannon.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, 1));
        }
    }
}
