/*
 * Lets this unit copy itself onto freed cells and feed cannons each turn. When a unit with the
 * same flag is destroyed and its cell is left empty, a copy of this unit (same id and level) is
 * placed there; the preview handler does the same through the preview API. At the start of the
 * player's turn, every cannon returned by GetShipCenterUnit gets args[0] extra power, and
 * OnRangeEffectSelfUnit reports that same set of cannons.
 */
using UnityEngine;
using static EventCenter;
public class Skill_DestroyCopyTurnPower : ShipUnitSkill, IPlayerTurnPre, IDestroyUnitAfter, IRangeEffectSelfUnit
{
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        // Each listener added here is removed in RemoveBattleSkill with the same event name and
        // handler, so the two methods must stay in sync.
        Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController>(EventName.destroyUnitAfter, OnDestroyUnitAfter);
        Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController>(EventName.destroyUnitAfterPreview, OnDestroyUnitAfterPreview);
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController>(EventName.destroyUnitAfter, OnDestroyUnitAfter);
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController>(EventName.destroyUnitAfterPreview, OnDestroyUnitAfterPreview);
    }

    public void OnDestroyUnitAfter(ShipUnitController target)
    {
        if (!IsSameFlag(target))
        {
            return;
        }
        // The copy is placed only when the destroyed unit's cell has no controller and its status
        // is Empty; any other cell state leaves the cell as it is.
        if (target.shipCell.shipUnitController == null && target.shipCell.shipCellStatus == ShipCellStatus.Empty)
        {
            ((PlayerShipController)shipController).ReplaceUnit(shipUnitController.unitData.id, shipUnitController.unitData.lv, target.shipCell.coor);
        }
    }
    public void OnDestroyUnitAfterPreview(ShipUnitController target)
    {
        if (!IsSameFlag(target))
        {
            return;
        }
        if (target.shipCell.shipUnitController == null && target.shipCell.shipCellStatus == ShipCellStatus.Empty)
        {
            ((PlayerShipController)shipController).ReplaceUnitPreview(shipUnitController.unitData.id, shipUnitController.unitData.lv, target.shipCell.coor);
        }
    }


    public void OnPlayerTurnPre()
    {
        foreach (ShipUnitController unit in GetShipCenterUnit())
        {
            if (unit.shipUnitTag == ShipUnitTag.Cannon)
            {
                unit.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
            }
        }
        SkillTextFlow();
    }

    public void OnRangeEffectSelfUnit(System.Action<ShipUnitController> action)
    {
        foreach (ShipUnitController unit in GetShipCenterUnit())
        {
            if (unit.shipUnitTag == ShipUnitTag.Cannon)
            {
                action(unit);
            }
        }
    }
}
