/*
 * When a same-side unit loads power from white energy, and that unit is directly left of this
 * skill's unit, loads args[0] more energies of the same value and colours into it. Each copy is
 * remembered in selfCreateEnergy. A load whose source is one of those copies is ignored, so copies
 * do not trigger further copies.
 */
using System.Collections.Generic;
using UnityEngine;
public class Skill_WhiteLoadTimes : ShipUnitSkill,IPowerLoadedAfter,IRangeEffectUnit {
    /// <summary>
    /// Real and preview copies share this list.
    /// </summary>
    private List<EnergyData> selfCreateEnergy = new List<EnergyData>();
    public void OnPowerLoadedAfter(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (!powerData.GetFromPowerColors().HasColor(PowerColor.White))
        {
            return;
        }
        if (selfCreateEnergy.Contains(powerData.from))
        {
            return;
        }
        OnRangeEffectUnit(unit =>
        {
            if(unit == powerData.shipUnitController)
            {
                // With args[0] of 2 and a white power of 4 loaded on the left neighbour, two new
                // energies of 4 are loaded, and the skill text shows once, on the first copy.
                for(int i=0;i<args[0];i++)
                {
                    EnergyData cache = new EnergyData(powerData.power, powerData.GetFromPowerColors());
                    selfCreateEnergy.Add(cache);
                    unit.LoadEnergy(cache);
                    if(i == 0)
                    {
                        SkillTextFlow();
                    }
                }   
            }
        });
    }
    public void OnPowerLoadedAfterPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (!powerData.GetFromPowerColors().HasColor(PowerColor.White))
        {
            return;
        }
        if (selfCreateEnergy.Contains(powerData.from))
        {
            return;
        }
        OnRangeEffectUnit(unit =>
        {
            if (unit == powerData.shipUnitController)
            {
                for (int i = 0; i < args[0]; i++)
                {
                    EnergyData cache = new EnergyData(powerData.power, powerData.GetFromPowerColors());
                    selfCreateEnergy.Add(cache);
                    unit.LoadEnergyPreview(cache);
                }
            }
        });
    }
    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        // The range is only the unit to the left.
        GetDirUnitsAction(unit =>
        {
            action(unit);
        }, ShipUnitTag.NoLimit,Vector2Int.left);
    }
}
