/*
 * Moves this unit to the enemy line where the player's total is lowest whenever power changes
 * outside turn calculation. GetMin picks that line. Outside a preview the cells are exchanged;
 * during a preview the enemy ship teleports the unit, and OnPreviewEnd teleports it back to the
 * coordinate stored at OnPreviewStart.
 */
using UnityEngine;

public class Skill_GoodHorse : ShipUnitSkill, IPowerChange, ITurnCaculatePre, IRangeEffectSelfUnit, IPreviewEnd, IPreviewStart
{
    /// <summary>
    /// Set at each preview start; Vector2Int.down is only the value before any preview.
    /// </summary>
    private Vector2Int initCoor = Vector2Int.down;
    private BattleResultInfo min;
    public void OnPowerChange()
    {
        if (Singleton<BattleManager>.Instance().turnStatus == TurnStatus.TurnCaculate ||
            Singleton<BattleManager>.Instance().turnStatus == TurnStatus.TurnCaculateEnd)
            return;
        if (!Singleton<PreviewManager>.Instance().isPreviewing)
        {
            if (GetMin())
            {
                shipController.Exchange(shipUnitController.coor, new Vector2Int(shipUnitController.coor.x, min.enemyLine));
                SkillTextFlow();
            }
        }
        else
        {
            if (GetMin())
            {
                (shipController as EnemyShipController).StartTeleportForce(shipUnitController.shipCell.coor, new Vector2Int(shipUnitController.coor.x, min.enemyLine));
            }
        }
    }
    public bool GetMin()
    {
        // Starts from GetBattleResultInfo, dropped if it has no player ship, then takes any entry
        // with both ships and a strictly lower playerTotal, so on a tie the one met first stays.
        // Example: totals 5, 3, 3 in that order pick the first 3.
        min = GetBattleResultInfo();
        if (min != null && min.playerShipController == null)
        {
            min = null;
        }
        foreach (var kv in Singleton<BattleManager>.Instance().battleResultInfos)
        {
            if (kv.Value.enemyShipController != null)
            {
                if (kv.Value.playerShipController != null)
                {
                    if (min == null)
                    {
                        min = kv.Value;
                    }
                    else if (kv.Value.playerTotal < min.playerTotal)
                    {
                        min = kv.Value;
                    }
                }
            }
        }
        if (min == null)
        {
            return false;
        }
        // The unit is already on the chosen line, so there is no move.
        if (min.enemyLine == shipUnitController.coor.y)
        {
            return false;
        }
        return true;
    }

    public void OnPreviewEnd()
    {
        (shipController as EnemyShipController).StartTeleportForce(shipUnitController.shipCell.coor, initCoor);
    }

    public void OnPreviewStart(ShipUnitController shipUnitController)
    {
        initCoor = this.shipUnitController.coor;
    }

    public void OnRangeEffectSelfUnit(System.Action<ShipUnitController> action)
    {
        var list = GetOppositeShipUnits();
        foreach (var t in list)
        {
            if (t.unitSlots.Count > 0)
            {
                action.Invoke(t);
            }
        }
    }

    public void OnTurnCaculatePre()
    {
        // Forces the battle info to update before turn calculation starts, so GetMin reads current
        // totals.
        Singleton<BattleManager>.Instance().UpdateInfoForce();
    }
}
