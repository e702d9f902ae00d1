/// <summary>
/// At a boss battle's start, deals half the star coins, rounded down, as damage; 7 coins deal 3,
/// while 1 coin deals 0 and does nothing.
/// </summary>
public class TS_CallHelpByCoin : TreasureSkill, IBattleStart {
    public void OnBattleStart() {
        if (Singleton<BattleManager>.Instance().enemyType == EnemyType.Boss) {
            int dmg = (int)(Singleton<WantedManager>.Instance().wantedProcess.starCoin * 0.5f);
            if (dmg > 0) {
                DamageMaker damageMaker = new DamageMaker(Singleton<BattleManager>.Instance().enemyShip, shipController, dmg);
                damageMaker.Damage();
                Blink();
            }
        }
    }
}
