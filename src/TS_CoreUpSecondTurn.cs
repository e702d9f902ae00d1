
//第2回合手中核心品级+2（船内）
public class TS_CoreUpSecondTurn : TreasureSkill, IPlayerTurnAfter
{
    public void OnPlayerTurnAfter()
    {
        // This happens only in battle round 2: every power in hand gains two, and Blink fires even
        // when the hand is empty.
        if (IsBattleRoundEqualTo(2))
        {
            var powers = Singleton<PowerManager>.Instance().GetHandPowers();
            foreach (var item in powers)
            {
                item.power += 2;
            }
            Blink();
        }
    }
}
