/*
 * Finds the unit on the opposite ship, in the line this unit faces, whose x is mirrored across the
 * two ships' centres. When a unit with a different flag loads power onto that mirror unit, this
 * unit loads energy with the same power and source colours. The preview pair does the same without
 * the skill text. The range display highlights the mirror unit. op is taken once at init and used
 * by every lookup.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skill_MirrorCopyCannon : ShipUnitSkill, IRangeEffectSelfUnit, IPowerLoaded
{
    private ShipController op;

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        this.op = OppositeController();
    }

    public void OnPowerLoaded(PowerData powerData)
    {
        // Loads coming from a unit with the same flag as this one are ignored.
        if (IsSameFlag(powerData.shipUnitController))
        {
            return;
        }

        ShipUnitController targetUnit = GetMirrorTarget();
        if (targetUnit == null)
        {
            return;
        }

        if (targetUnit != powerData.shipUnitController)
        {
            return;
        }

        shipUnitController.LoadEnergy(new EnergyData(powerData.power, powerData.GetFromPowerColors()));
        SkillTextFlow();
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (IsSameFlag(powerData.shipUnitController))
        {
            return;
        }

        ShipUnitController targetUnit = GetMirrorTarget();
        if (targetUnit == null)
        {
            return;
        }

        if (targetUnit != powerData.shipUnitController)
        {
            return;
        }

        shipUnitController.LoadEnergyPreview(new EnergyData(powerData.power, powerData.GetFromPowerColors()));
    }

    private ShipUnitController GetMirrorTarget()
    {
        List<ShipCell> cells = op.shipData.GetShipCellsByLine(OppositeShipY());
        // The mirror x is the sum of both centre x values minus this unit's own x. For example, an
        // opposite centre of 4, an own centre of 3 and an own x of 2 give 4 + 3 - 2 = 5.
        int x = (op.shipData.shipCenter.x + shipData.shipCenter.x) - shipUnitController.coor.x;
        // The first unit in the line at that x is returned. The result is null when no unit in the
        // line has that x, and every caller returns early on null.
        foreach (var cell in cells)
        {
            if (cell.shipUnitController != null)
            {
                if (cell.shipUnitController.coor.x == x)
                {
                    return cell.shipUnitController;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 范围影响自身
    /// </summary>
    /// <param name="action"></param>
    public void OnRangeEffectSelfUnit(System.Action<ShipUnitController> action)
    {
        // Highlighting only happens during a battle.
        if (!BattleManager.Instance().inBattle)
        {
            return;
        }

        ShipUnitController targetUnit = GetMirrorTarget();
        if (targetUnit == null)
        {
            return;
        }

        action(targetUnit);
    }
}
