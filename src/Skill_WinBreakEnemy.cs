/*
 * At each battle-start-pre, raises the player ship's battle maximum exchange by args[0] and adds
 * the raise to num. On battle clear the total is subtracted and num reset, so the bonus lasts one
 * battle; the casts expect a PlayerShipData ship.
 */
using UnityEngine;
public class Skill_WinBreakEnemy : ShipUnitSkill,IBattleStartPre,IBattleClear {
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        num.Value = 0;
        battleClearSelfRemoveListener = true;
    }
    public void OnBattleClear()
    {
        // Skipped when nothing was added; after a raise of 3 in one battle, it subtracts 3.
        if (num.Value > 0)
        {
            (shipController.shipData as PlayerShipData).SetMaxExchange_Battle(-num.Value);
            num.Value = 0;
        }
        NormalBattleDynamicRemoves();
    }
    protected override void SelfRemoveListenerBeforeBattleClear()
    {
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.battleStartPre, OnBattleStartPre);
    }
    public void OnBattleStartPre()
    {
        num.Value += args[0];
        (shipController.shipData as PlayerShipData).SetMaxExchange_Battle(args[0]);
        SkillTextFlow();
    }
}
