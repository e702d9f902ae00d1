/*
 * On a win, adds 1 to every hand power's value.
 */
using UnityEngine;
public class Skill_WinPowerPointUp : ShipUnitSkill,IWin {
    public void OnWin(DamageMaker damageMaker)
    {
        foreach (var item in Singleton<PowerManager>.Instance().GetHandPowers())
        {
            item.power += 1;
        }
        SkillTextFlow();
    }
}
