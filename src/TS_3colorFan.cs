/// <summary>
/// When a cannon sharing this skill's flag is loaded with power that came from exactly three
/// colors, creates one blue power of 1 and blinks the treasure. The preview handler applies the
/// same three checks and produces the matching preview power and blink, so the two handlers must be
/// changed together.
/// </summary>
public class TS_3colorFan : TreasureSkill, IPowerLoaded
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
        {
            return;
        }
        if (powerData.GetFromPowerColors().colorList.Count != 3)
        {
            return;
        }

        CreatePower(1, PowerColor.Blue, true);
        Blink();
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
        {
            return;
        }
        if (powerData.GetFromPowerColors().colorList.Count != 3)
        {
            return;
        }

        CreatePowerPreview(1, PowerColor.Blue);
        BlinkPreview();
    }
}
