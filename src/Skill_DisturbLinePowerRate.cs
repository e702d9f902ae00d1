/// <summary>
/// When power is loaded into this unit itself, every cannon in its row (same coor.y) gets a
/// Buff_PowerRate with a public source added, and then this unit is marked disturbed; the preview
/// uses preview calls, and the range effect shows the same row of cannons.
/// </summary>
public class Skill_DisturbLinePowerRate : ShipUnitSkill, IPowerLoaded, IRangeEffectUnit
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        foreach (ShipUnitController item in GetShipCannonsByLine(shipUnitController.coor.y))
        {
            item.AddBuff<Buff_PowerRate>().AddSourcePublic();
        }
        SetDisturb(shipUnitController);
        SkillTextFlow();
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        foreach (ShipUnitController item in GetShipCannonsByLine(shipUnitController.coor.y))
        {
            item.AddBuffPreview<Buff_PowerRate>().AddSourcePublicPreview();
        }
        SetDisturbPreview(shipUnitController);
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (var item in GetShipCannonsByLine(shipUnitController.coor.y))
        {
            action(item);
        }
    }
}
