/*
 * Doubles each positive added-power gain on this unit. When an added-power event for this unit
 * carries a positive amount, a second added-power entry of the same amount is loaded as extra. The
 * preview path does the same without the skill text.
 */
using System.Collections.Generic;
public class Skill_AddedDouble : ShipUnitSkill, IPowerAddedAdd
{
    /// <summary>
    /// Entries this skill created. An incoming entry found here is skipped, so a copy never
    /// produces a further copy.
    /// </summary>
    List<PowerData> self = new List<PowerData>();

    public void OnPowerAddedAdd(PowerData powerData, int add)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }

        if (add > 0 && !self.Contains(powerData))
        {
            PowerData p = new PowerData(PowerDataType.PowerAdded, add);
            p.isExtra = true;
            self.Add(p);
            shipUnitController.LoadPower(p);
            SkillTextFlow();
        }
    }
    public void OnPowerAddedAddPreview(PowerData powerData, int add)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }

        if (add > 0 && !self.Contains(powerData))
        {
            PowerData p = new PowerData(PowerDataType.PowerAdded, add);
            p.isExtra = true;
            self.Add(p);
            shipUnitController.LoadPowerPreview(p);
        }
    }

}
