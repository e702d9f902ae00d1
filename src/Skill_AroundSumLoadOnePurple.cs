/*
 * On click, loads a Purple energy of args[0] into each surrounding unit of any tag that has at
 * least one slot. The preview uses LoadEnergyPreview, and the range applies the same slot filter.
 */
using System;

public class Skill_AroundSumLoadOnePurple : ShipUnitSkill, ITimes,IClick,IRangeEffectUnit
{
    public void OnClick()
    {
        GetAroundUnitsAction(
           (unit) =>
           {
               // Slotless units are skipped here, in the preview and in the range, so all three
               // filters must stay the same.
               if (unit.unitSlots.Count > 0)
               {
                   unit.LoadEnergy(new EnergyData(args[0], PowerColor.Purple));
               }
           }, ShipUnitTag.NoLimit);
        SkillTextFlow();
    }

    public void OnClickPreview()
    {
        GetAroundUnitsAction(
           (unit) =>
           {
               if (unit.unitSlots.Count > 0)
               {
                   unit.LoadEnergyPreview(new EnergyData(args[0], PowerColor.Purple));
               }
           }, ShipUnitTag.NoLimit);
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        GetAroundUnitsAction(
           (unit) =>
           {
               if (unit.unitSlots.Count > 0)
               {
                   action.Invoke(unit);
               }
           }, ShipUnitTag.NoLimit);

    }
}
