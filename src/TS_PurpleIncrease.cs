
public class TS_PurpleIncrease : TreasureSkill, IPlayerTurnAfter
{
    /// <summary>
    /// 回合结束发光
    /// </summary>
    public void OnPlayerTurnAfter()
    {
        // Each hand energy with purple gains one power; for example, purple energies of 2 and 3
        // become 3 and 4, and other energies are unchanged.
        foreach (var item in Singleton<PowerManager>.Instance().GetHandPowers())
        {
            if (item.powerColors.HasColor(PowerColor.Purple)) 
            { 
                item.power += 1;
            }
        }
        Blink();
    }
}
