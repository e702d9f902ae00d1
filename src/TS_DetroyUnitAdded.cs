/// <summary>
/// Each time an own-side unit is destroyed, calls CreatePower with default arguments and blinks.
/// The preview path does the same through CreatePowerPreview.
/// </summary>
public class TS_DetroyUnitAdded : TreasureSkill, IDestroyUnit
{
    public void OnDestroyUnit(ShipUnitController target)
    {
        if (IsSameFlag(target))
        {
            CreatePower();
            Blink();
        }
    }

    public void OnDestroyUnitPreview(ShipUnitController target)
    {
        if (IsSameFlag(target))
        {
            CreatePowerPreview();
            BlinkPreview();
        }
    }
}
