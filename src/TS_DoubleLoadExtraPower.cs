
//特殊改造件额外获得1点装载值
public class TS_DoubleLoadExtraPower : TreasureSkill, IPowerLoaded
{
    public void OnPowerLoaded(PowerData powerData)
    {
        // Three conditions must hold: the loaded unit is on this side, is a cannon, and carries a
        // Buff_PowerRate. Only then is an extra args[0] loaded into that same unit.
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
        {
            return;
        }
        var buff = powerData.shipUnitController.GetBuff<Buff_PowerRate>();
        if (buff == null)
        {
            return;
        }
        powerData.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]), false);
        Blink();
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        // The preview path repeats the same three checks and uses LoadPowerPreview in place of
        // LoadPower.
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
        {
            return;
        }
        var buff = powerData.shipUnitController.GetBuff<Buff_PowerRate>();
        if (buff == null)
        {
            return;
        }
        powerData.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
        BlinkPreview();
    }
}
