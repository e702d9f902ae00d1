/*
 * Turns hits taken outside battle into coins. Each positive hit on a player ship while no battle
 * is running adds args[0] coins to the wanted process and the same amount to count, which the
 * talent slot shows.
 */
using UnityEngine;

public class TA_DamagedOutBattleAddStar : TalentSkill, ITakeDamage_Normal
{
    public override void Init(ShipData shipData, Talent talent, Tool.Database.DataTalent dataTalent)
    {
        base.Init(shipData, talent, dataTalent);
        // Registers for text refresh so the slot can show the running total in count.
        SignProcessText();
    }

    protected override void ProcessText()
    {
        if (slotResult != null)
        {
            slotResult.processText.text = count.Value.ToString();
        }
    }

    public void OnTakeDamage_Normal(ShipData shipData, int damage)
    {
        if (damage <= 0)
        {
            return;
        }
        // Hits on non-player ships, and any hit during battle, give nothing.
        if (shipData is PlayerShipData && !Singleton<BattleManager>.Instance().inBattle)
        {
            Singleton<WantedManager>.Instance().wantedProcess.AddCoin(args[0]);
            count.Value += args[0];
            Blink();
            return;
        }
    }
}
