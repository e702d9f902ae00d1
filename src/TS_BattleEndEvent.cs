/// <summary>
/// After a battle against an Elite enemy, adds extra event item args[0] to the current wanted and
/// blinks.
/// </summary>
public class TS_BattleEndEvent : TreasureSkill, IBattleEnd {

    public void OnBattleEnd() {
        if (Singleton<BattleManager>.Instance().enemyType == EnemyType.Elite) {
            Singleton<WantedManager>.Instance().wantedProcess.currentWanted.AddExtraEventItem(args[0]);
            Blink();
        }
    }
}
