/*
 * When power is loaded into this unit, puts Buff_Taunt on one random opposite unit that lacks it
 * and has a free slot within a rarity limit. The limit comes from the player's hand: any Purple
 * power raises it to 3, any Blue power without Purple raises it to 2, and otherwise it stays 1.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class Skill_Taunt : ShipUnitSkill, IPowerLoaded, IRangeEffectUnit
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }

        // The caster effect and skill text play even when no unit qualifies and no buff is placed.
        Random(GetOppositeShipUnits());
        Singleton<UIManager>.Instance().VFXEffect("Skill/TauntCaster", shipUnitController.transform.position,2);
        SkillTextFlowSpecial();
    }

    List<ShipUnitController> list = new List<ShipUnitController>();

    int limit = 1;

    private void Random(List<ShipUnitController> units)
    {
        // The field list is rebuilt on every call, so it only holds this call's candidates.
        list.Clear();
        List<EnergyData> hand = Singleton<PowerManager>.Instance().GetHandPowers();

        // limit is reset on each call and can only rise, so a hand with one Blue and one Purple
        // gives 3 in either order.
        limit = 1;
        foreach (var power in hand)
        {
            if (power.powerColors.HasColor(PowerColor.Purple))
            {
                if(limit < 3)
                {
                    limit = 3;
                }
                
            }
            else if (power.powerColors.HasColor(PowerColor.Blue))
            {
                if (limit < 2)
                {
                    limit = 2;
                }
            }
        }

        // The loop variable list hides the field of the same name, which is why the field is
        // written this.list below.
        foreach (var list in units)
        {
            if (list.unitSlots.Count == 0)
            {
                continue;
            }

            if(list.GetBuff<Buff_Taunt>() != null)
            {
                continue;
            }

            foreach (var slot in list.unitSlots)
            {
                // A slot counts when its rare is at most limit, it is not disturbed and it holds
                // no power. One such slot is enough to add the unit.
                if(slot.rare <= limit && !slot.isDisturbed && slot.powerData == null)
                {
                    this.list.Add(list);
                    break;
                }
            }

        }

        if (this.list.Count > 0)
        {
            var unit = this.list.GetRandom("key_" + GetType().Name);

            if(unit != null)
            {
                Singleton<UIManager>.Instance().VFXEffect("Skill/TauntTarget", unit.transform.position, 2);
                unit.AddBuff<Buff_Taunt>();
                
            }

        }
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {

    }

    /// <summary>
    /// The range lists opposite units with slots during battle only. It does not apply the
    /// taunt-buff or rarity checks.
    /// </summary>
    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        if (!Singleton<BattleManager>.Instance().inBattle)
        {
            return;
        }

        foreach (var unit in GetOppositeShipUnits())
        {
            if(unit.unitSlots.Count > 0)
            {
                action.Invoke(unit);
            }

        }

    }
}
