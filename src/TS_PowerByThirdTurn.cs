/*
 * At the start of the player turn in battle round 3 only, it creates args[0] purple power and
 * blinks.
 */
using UnityEngine;
using Tool.Database;
public class TS_PowerByThirdTurn : TreasureSkill,IPlayerTurnPre
{
    public void OnPlayerTurnPre()
    {
        if (IsBattleRoundEqualTo(3))
        {
            CreatePower(args[0], PowerColor.Purple);
            Blink();
        }
    }
}
