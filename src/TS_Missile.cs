/*
 * At the start of each player turn, it builds a DamageMaker from the opposite controller and this
 * ship with amount args[0], applies it, then blinks.
 */
using Tool.Database;
using UnityEngine;
public class TS_Missile : TreasureSkill, IPlayerTurnPre
{
    public void OnPlayerTurnPre()
    {
        var damageMaker = new DamageMaker(OppositeController(), shipController, args[0], null);
        damageMaker.Damage(true);
        Blink();
    }
}
