/*
 * Once per battle, the first power with a controller that loads gets isClearBySlot set to false.
 */
using UnityEngine;
using Utils;

public class TA_CrazyDiamond : TalentSkill, IPowerLoaded
{
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        // Reset at each battle setup so the effect can fire again.
        num.Value = 0;
    }

    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.from.powerController == null) return;

        // num is 1 once the effect has been used this battle.
        if (num.Value == 1) return;
        powerData.isClearBySlot = false;
        num.Value = 1;
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
    }
}
