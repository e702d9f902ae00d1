//战斗开始时，为自己生成1个2核心
public class TS_ExtraPrepare : TreasureSkill, IBattleStart
{
    public void OnBattleStart()
    {
        // Calls CreatePower args[0] times at battle start, then blinks once.
        for (int i = 0; i < args[0]; i++)
        {
            CreatePower();
        }
        Blink();
    }
}
