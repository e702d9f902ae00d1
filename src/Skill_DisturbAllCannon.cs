/// <summary>
/// On click, every cannon around this unit is marked disturbed and given args[0] extra power; the
/// preview does the same with preview calls, and the range effect highlights the same adjacent
/// cannons.
/// </summary>
public class Skill_DisturbAllCannon : ShipUnitSkill, ITimes, IClick, IRangeEffectUnit
{
    public void OnClick()
    {
        GetAroundUnitsAction((unit) =>
        {
            SetDisturb(unit);
            unit.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
        }, ShipUnitTag.Cannon);
        SkillTextFlow();
    }
    public void OnClickPreview()
    {
        GetAroundUnitsAction((unit) =>
        {
            SetDisturbPreview(unit);
            unit.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
        }, ShipUnitTag.Cannon);
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        GetAroundUnitsAction((unit) =>
        {
            action(unit);
        }, ShipUnitTag.Cannon);
    }
}
