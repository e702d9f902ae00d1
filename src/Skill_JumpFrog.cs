/*
 * Units with this skill that lose while frontmost are gathered in one list shared by all
 * instances. At the end of turn calculation, each gathered unit sends double its total added power
 * to a random cannon of the ship that is not in the list, and plays a jump effect toward it. Every
 * gathered unit is then removed. The list is cleared at the start of each turn calculation and
 * again after it is processed.
 */
using System.Collections.Generic;
using UnityEngine;
using Utils;

public class Skill_JumpFrog : ShipUnitSkill, ITurnCaculatePre, ILose, ITurnCaculateEnd, IRangeEffectUnit
{
    /// <summary>
    /// The list is static, so every instance adds to the same list. The first instance whose
    /// OnTurnCaculateEnd runs handles every entry and clears it, so the later instances find it
    /// empty.
    /// </summary>
    private static List<ShipUnitController> lose = new List<ShipUnitController>();

    public void OnLose(DamageMaker damageMaker)
    {
        if (IsFrontest())
        {
            lose.Add(shipUnitController);
            SkillTextFlow();
        }
    }

    public void OnTurnCaculateEnd()
    {
        if (lose.Count > 0)
        {
            List<ShipUnitController> units = new List<ShipUnitController>();
            foreach (var unit in GetShipCannons())
            {
                if (!lose.Contains(unit))
                {
                    units.Add(unit);
                }
            }

            // When every cannon is itself in the list there is no target, so the units are removed
            // without passing on any power.
            if (units.Count == 0)
            {
                foreach (var unit in lose)
                {
                    shipController.RemoveUnit(unit);
                }

                lose.Clear();
                return;
            }

            for (int i = 0; i < lose.Count; i++)
            {
                // A target is drawn separately for each lost unit, so several units can land on
                // the same cannon.
                ShipUnitController target = units.GetRandom<ShipUnitController>("key_" + GetType().Name);
                int power = lose[i].GetUnitPowerAddedTotal();
                // Example: a unit with 3 total added power gives its target 6.
                power *= 2;
                target.LoadPower(new PowerData(PowerDataType.PowerAdded, power));
                JumpFrogEffect(lose[i], target);
            }

            foreach (var unit in lose)
            {
                shipController.RemoveUnit(unit);
            }

            lose.Clear();
        }
    }

    public void OnTurnCaculatePre()
    {
        lose.Clear();
    }

    public void JumpFrogEffect(ShipUnitController caster, ShipUnitController target)
    {
        GameObject cast = UIManager.Instance().VFXEffect(
            "Unit/JumpFrog", caster.transform.position, 3);
        // The effect is spawned at the caster and set to follow the target's transform.
        cast.transform.GetComponent<Effect_Follow>().Init(target.transform);
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        // The range display covers every cannon of the ship except this one.
        foreach (var unit in GetShipCannons())
        {
            if (unit != shipUnitController)
            {
                action(unit);
            }
        }
    }
}
