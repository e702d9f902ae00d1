/*
 * On the turn-pre hook of round args[0], deals damage built from args[1] to the enemy ship and
 * then the own ship, and calls Break on the enemy's break system. The next round closes the panel.
 */
using static Define;

/// <summary>
/// 陨石坠落
/// </summary>
public class BE_MeteoriteFall : BattleEventSkill , IPlayerTurnPre
{
    public void OnPlayerTurnPre()
    {
        if (Singleton<BattleManager>.Instance().round == args[0])
        {
            EnemyShipController esc = OppositeController() as EnemyShipController;
            DamageMaker dm = new DamageMaker(esc, null, args[1], null);
            dm.Damage(true);
            
            DamageMaker dm2 = new DamageMaker(shipController, null, args[1], null);
            dm2.Damage(true);
            esc.breakSystem.Break();

            Blink();
        }
        else if (Singleton<BattleManager>.Instance().round == args[0] + 1)
        {
            SetOver();
        }
    }
}
