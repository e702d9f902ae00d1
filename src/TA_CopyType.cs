/*
 * After a boss battle, adds extra event item 510 to the current wanted entry. count caps this at
 * two additions in total.
 */
using Utils;

public class TA_CopyType : TalentSkill, IBattleEnd
{
    public void OnBattleEnd()
    {
        if ((BattleManager.Instance().enemyShip.shipData as EnemyShipData).enemyType == EnemyType.Boss)
        {
            if (count.Value >= 2) return;
            count.Value++;
            WantedManager.Instance().wantedProcess.currentWanted.AddExtraEventItem(510);
        }
    }
}
