/*
 * Before battle starts, adds a battle color slot to the ship for each entry in args.
 */
using UnityEngine;

public class Skill_TempColorSlot : ShipUnitSkill, IBattleStartPre
{
    public void OnBattleStartPre()
    {
        foreach (var arg in args)
        {
            shipData.AddColorSlotList_Battle(arg);
        }
        SkillTextFlow();
    }
}
