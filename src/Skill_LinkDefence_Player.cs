/*
 * Links all units with this skill on one ship. After battle results refresh, each linked unit with
 * a negative result is raised to the best result among the linked units, capped at zero. A static
 * dictionary keyed by ship collects units as they initialise. Units leave it when their battle
 * skill is removed, and the whole dictionary is cleared on battle clear. Only the first listed
 * unit does the work.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Skill_LinkDefence_Player : ShipUnitSkill, IBattleClear, IRangeEffectUnit
{
    /// <summary>
    /// This is static, so it is shared by every instance, and entries stay until OnBattleClear or
    /// RemoveBattleSkill takes them out.
    /// </summary>
    private static Dictionary<ShipController, List<ShipUnitController>> dic = new Dictionary<ShipController, List<ShipUnitController>>();

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        if (!dic.ContainsKey(shipController))
        {
            dic.Add(shipController, new List<ShipUnitController>());
        }
        dic[shipController].Add(shipUnitController);
        SkillTextFlow();
    }

    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        Singleton<EventCenter>.Instance().AddEventListener(EventName.battleResultRefreshOver, Refresh);
    }
    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.battleResultRefreshOver, Refresh);
        if (shipController != null && dic.ContainsKey(shipController))
        {
            dic[shipController].Remove(shipUnitController);
        }
    }

    private void Refresh()
    {
        if (!dic.ContainsKey(shipController))
        {
            return;
        }
        // With a single linked unit there is nothing to share.
        if (dic[shipController].Count <= 1)
        {
            return;
        }
        // Every instance listens for the event, but only the first registered unit acts, so
        // results are rewritten once per refresh.
        if (dic[shipController][0] != shipUnitController)
        {
            return;
        }
        BattleResultInfo bestInfo = null;
        foreach (ShipUnitController item in dic[shipController])
        {
            // Units in shipUnitControllersRemove are skipped both when the best result is picked
            // and when it is applied.
            if (!shipController.shipUnitControllersRemove.Contains(item))
            {
                BattleResultInfo battleResultInfo = GetBattleResultInfo(item);
                if (bestInfo == null)
                {
                    bestInfo = battleResultInfo;
                }
                else if (battleResultInfo.result > bestInfo.result)
                {
                    bestInfo = battleResultInfo;
                }
            }
        }
        if (bestInfo == null)
        {
            return;
        }
        int result = bestInfo.result;
        // If the best is -2 and another linked unit has -5, that unit becomes -2. If the best is
        // 3, negative results become 0.
        if (result > 0)
        {
            result = 0;
        }
        foreach (ShipUnitController item2 in dic[shipController])
        {
            if (!shipController.shipUnitControllersRemove.Contains(item2))
            {
                BattleResultInfo battleResultInfo2 = GetBattleResultInfo(item2);
                // Only negative results are raised; zero and positive ones are left as they are.
                if (battleResultInfo2.result < 0)
                {
                    battleResultInfo2.result = result;
                }
            }
        }
    }

    public void OnBattleClear()
    {
        dic.Clear();
    }
    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        foreach (ShipUnitController shipUnit in GetShipUnits())
        {
            // The range shows the other units with this skill from GetShipUnits.
            if (shipUnit.skill is Skill_LinkDefence_Player && shipUnit != shipUnitController)
            {
                action(shipUnit);
            }
        }
    }
}
