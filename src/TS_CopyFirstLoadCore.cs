//回合中首次装载核心会额外复制1个相同加载
public class TS_CopyFirstLoadCore : TreasureSkill, IPowerLoaded
{
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        // num and numPreview act as flags: 0 means the copy is still available, and 1 means it was
        // used. Both reset whenever the battle skill is initialized.
        num.Value = 0;
        numPreview.Value = 0;
    }
    public void OnPowerLoaded(PowerData powerData)
    {
        // Loads whose source has no power controller are skipped without using up the copy.
        if (powerData.from.powerController == null)
        {
            return;
        }
        if (num.Value == 0)
        {
            num.Value = 1;
            // The copy uses the same power and the same source colors as the load that triggered
            // it.
            CreatePower(powerData.power, powerData.GetFromPowerColors());
            Blink();
        }
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.from.powerController == null)
        {
            return;
        }
        if (numPreview.Value == 0)
        {
            numPreview.Value = 1;
            CreatePowerPreview(powerData.power, powerData.GetFromPowerColors());
            BlinkPreview();
        }
    }
}
