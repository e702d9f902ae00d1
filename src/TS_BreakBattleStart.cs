/// <summary>
/// At battle start, passes args[0] to the enemy break system's BreakCount and blinks.
/// </summary>
public class TS_BreakBattleStart : TreasureSkill, IBattleStart {
    public void OnBattleStart() {
        Singleton<BattleManager>.Instance().enemyShip.breakSystem.BreakCount(args[0]);
        Blink();
    }
}
