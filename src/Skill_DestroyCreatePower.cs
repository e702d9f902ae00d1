/// <summary>
/// When a unit with the same flag is destroyed and it is either around this unit (IsAound) or this
/// unit itself, creates 6 power of the color in args[0], with a matching preview handler; the range
/// shown is the surrounding units plus this unit.
/// </summary>
public class Skill_DestroyCreatePower : ShipUnitSkill, IDestroyUnit, IRangeEffectSelfUnit
{
    public void OnDestroyUnit(ShipUnitController target)
    {
        if (!IsSameFlag(target))
        {
            return;
        }
        if (IsAound(target) || target == shipUnitController)
        {
            CreatePower(6, (PowerColor)args[0]);
            SkillTextFlow();
        }
    }

    public void OnDestroyUnitPreview(ShipUnitController target)
    {
        if (!IsSameFlag(target))
        {
            return;
        }
        if (IsAound(target) || target == shipUnitController)
        {
            CreatePowerPreview(6, (PowerColor)args[0]);
        }
    }

    public void OnRangeEffectSelfUnit(System.Action<ShipUnitController> action)
    {
        GetAroundUnitsAction((unit) =>
        {
            action(unit);
        });
        action(shipUnitController);
    }
}
