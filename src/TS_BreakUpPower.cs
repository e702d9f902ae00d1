/// <summary>
/// Creates power on every break, and preview power on every previewed break.
/// </summary>
public class TS_BreakUpPower : TreasureSkill, IBreak {
    public void OnBreak() {
        CreatePower();
        Blink();
    }

    public void OnBreakPreview() {
        CreatePowerPreview();
        BlinkPreview();
    }
}
