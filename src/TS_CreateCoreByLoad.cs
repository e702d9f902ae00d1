
//船内3个单位产生1个核心
public class TS_CreateCoreByLoad : TreasureSkill, IPowerLoadedAfter
{
    public void OnPowerLoadedAfter(PowerData powerData)
    {
        if (IsSameFlag(powerData.shipUnitController))
        {
            // count tallies loads on own units. On reaching exactly args[0] it resets to 0 and
            // creates a purple power of 1. With args[0] = 3, loads 1 and 2 only count and load 3
            // creates the power.
            count.Value++;
            if (count.Value == args[0])
            {
                count.Value = 0;
                CreatePower(1, PowerColor.Purple, true, false);
                Blink();
            }
        }
    }

    public void OnPowerLoadedAfterPreview(PowerData powerData)
    {
        if (IsSameFlag(powerData.shipUnitController))
        {
            // The preview keeps its own tally in countPreview, so previews never move the real
            // count.
            countPreview.Value++;
            if (countPreview.Value == args[0])
            {
                countPreview.Value = 0;
                CreatePowerPreview(1, PowerColor.Purple);
                BlinkPreview();
            }
        }
    }
}
