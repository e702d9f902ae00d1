/// <summary>
/// Counts power creations; each time the count reaches args[0], it resets and args[1] purple power
/// is created, so args[0] = 3 fires on the third and sixth. Previews keep a separate count.
/// </summary>
public class TS_ChangeCoreByNum : TreasureSkill, ICreatePower {

    public void OnCreatePower(EnergyData energyData) {
        count.Value++;
        if (count.Value == args[0]) {
            count.Value = 0;
            CreatePower(args[1], PowerColor.Purple);
            Blink();
        }
    }

    public void OnCreatePowerPreview(EnergyDataPreview energyDataPreview) {
        countPreview.Value++;
        if (countPreview.Value == args[0]) {
            countPreview.Value = 0;
            CreatePowerPreview(args[1], PowerColor.Purple);
            BlinkPreview();
        }
    }
}
