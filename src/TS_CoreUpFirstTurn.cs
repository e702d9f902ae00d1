
//第1回合手中核心品级+1（船内）
public class TS_CoreUpFirstTurn : TreasureSkill, IPlayerTurnAfter
{
    public void OnPlayerTurnAfter()
    {
        // This happens only in battle round 1: every power in hand gains one, and Blink fires even
        // if the hand is empty.
        if (IsBattleRoundEqualTo(1))
        {
            var powers = Singleton<PowerManager>.Instance().GetHandPowers();
            foreach (var item in powers)
            {
                item.power++;
            }
            Blink();
        }
    }
}
