/*
 * At battle start, adds one weight to the shared power core and shows the skill text.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class Skill_BattleStartAddCoreOne : ShipUnitSkill, IBattleStart
{
    public void OnBattleStart()
    {
        PowerManager.Instance().powerCore.AddWeight(1);
        SkillTextFlow();
    }
}
