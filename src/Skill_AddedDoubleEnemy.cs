/*
 * Doubles each positive power added to this unit by loading an extra PowerAdded of the same
 * amount. The preview hook does the same through LoadPowerPreview.
 */
using System.Collections.Generic;

public class Skill_AddedDoubleEnemy : ShipUnitSkill, IPowerAddedAdd
{
    /// <summary>
    /// Records the powers this skill created itself. A report about one of them is ignored, so an
    /// extra load never spawns another extra. For example, adding 2 loads an extra 2, and that
    /// extra's own report stops here.
    /// </summary>
    private List<PowerData> self = new();

    public void OnPowerAddedAdd(PowerData powerData, int add)
    {
        if (powerData.shipUnitController != shipUnitController) return;
        if (add > 0 && !self.Contains(powerData))
        {
            var power = new PowerData(PowerDataType.PowerAdded, add);
            power.isExtra = true;
            self.Add(power);
            shipUnitController.LoadPower(power, false);
            SkillTextFlow();
        }
    }

    public void OnPowerAddedAddPreview(PowerData powerData, int add)
    {
        if (powerData.shipUnitController != shipUnitController) return;
        if (add > 0 && !self.Contains(powerData))
        {
            var power = new PowerData(PowerDataType.PowerAdded, add);
            power.isExtra = true;
            self.Add(power);
            shipUnitController.LoadPowerPreview(power);
        }
    }
}
