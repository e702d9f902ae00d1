/*
 * Repeats loads on this unit's side using the stored counter num: each time a load on this unit
 * itself finishes (OnPowerLoadedAfterOver), num goes up by one. The next time a same-flag unit
 * finishes loading power that came from a power controller, that power is loaded again as energy,
 * with the same amount and source colors, once per stored count, and num drops to zero. The
 * preview uses numPreview in the same way, without skill text.
 */
using Tool;

public class Skill_DoubleLoadHandPower : ShipUnitSkill, IPowerLoadedAfter, IPowerLoadedAfterOver
{
    public void OnPowerLoadedAfter(PowerData powerData)
    {
        if(!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        // A load with no source power controller neither uses nor spends the stored count.
        if (powerData.from.powerController == null || num.Value <= 0)
        {
            return;
        }
        int count = num.Value;
        for (int i = 0; i < count; i++)
        {
            powerData.shipUnitController.LoadEnergy(new EnergyData(powerData.power, powerData.GetFromPowerColors()));
            num.Value--;
        }
    }

    public void OnPowerLoadedAfterPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (powerData.from.powerController == null || numPreview.Value <= 0)
        {
            return;
        }
        int count = numPreview.Value;
        for (int i = 0; i < count; i++)
        {
            powerData.shipUnitController.LoadEnergyPreview(new EnergyData(powerData.power, powerData.GetFromPowerColors()));
            numPreview.Value--;
        }
    }

    public void OnPowerLoadedAfterOver(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        num.Value++;
        SkillTextFlow();
    }
    public void OnPowerLoadedAfterOverPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        numPreview.Value++;
    }
}
