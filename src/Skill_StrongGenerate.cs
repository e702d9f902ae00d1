using UnityEngine;

/// <summary>
/// Clicking creates a power of args[0]. It is purple when the unit is level 2 and white at every
/// other level, and the preview picks the color the same way.
/// </summary>
public class Skill_StrongGenerate : ShipUnitSkill, IUse, IClick
{
    public void OnClick()
    {
        PowerColor powerColor = PowerColor.White;
        if(shipUnitController.unitData.lv == 2)
        {
            powerColor = PowerColor.Purple;
        }
        CreatePower(args[0], powerColor, true, false);
    }

    public void OnClickPreview()
    {
        PowerColor powerColor = PowerColor.White;
        if (shipUnitController.unitData.lv == 2)
        {
            powerColor = PowerColor.Purple;
        }
        CreatePowerPreview(args[0], powerColor);
    }
}
