/*
 * Copies the extra power that other same-flag units in the center put into their containers, and
 * loads a new PowerData of the same amount into this unit. The static list self is shared by every
 * instance and records each PowerData these skills create, so a copy is never copied again by
 * another link unit. The list is emptied in OnBattleStartPreBefore. OnUpdater keeps targets in
 * step with the center units and redraws the arc effects when the set changes or this unit moves.
 * The range query highlights the other center cannons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.VFX;

public class Skill_CenterLinkPower : ShipUnitSkill,IPowerToContainer,IBattleStartPreBefore,IUpdater, IRangeEffectSelfUnit
{
    /// <summary>
    /// Pool of arc effects. Extra entries are hidden rather than destroyed and are reused on the
    /// next redraw.
    /// </summary>
    List<VisualEffect> effects = new List<VisualEffect>();
    /// <summary>
    /// Center units currently linked by an arc; OnUpdater compares this list with GetShipCenterUnit
    /// each update.
    /// </summary>
    List<ShipUnitController> targets = new List<ShipUnitController>();
    /// <summary>
    /// Scratch list that lets targets be pruned after iteration instead of being changed during the
    /// foreach.
    /// </summary>
    List<ShipUnitController> targetsRemove = new List<ShipUnitController>();
    public void OnBattleStartPreBefore()
    {
        // Starts the battle with an empty shared list, so copies from earlier rounds do not block
        // new ones.
        self.Clear();
    }
    /// <summary>
    /// Hides every pooled effect, then gives each target the first hidden one, or a newly loaded
    /// one when none is free. So n targets need at least n pooled effects.
    /// </summary>
    void SetEffect(List<ShipUnitController> targets)
    {
        foreach (var effect in effects)
        {
            effect.gameObject.SetActive(false);
        }
        for (var i = 0; i < targets.Count; i++)
        {
            VisualEffect visualEffect = null;
            foreach (var effect in effects)
            {
                if (!effect.gameObject.activeSelf)
                {
                    effect.gameObject.gameObject.SetActive(true);
                    visualEffect = effect;
                    break;
                }
            }
            if (visualEffect == null)
            {
                visualEffect = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.effectUnit + "ElectricArcSprite").GetComponent<VisualEffect>();
                effects.Add(visualEffect);
                // A new effect is parented to this unit at zero local offset, so its origin
                // follows the unit.
                visualEffect.transform.SetParent(shipUnitController.transform);
                visualEffect.transform.localScale = Vector3.one;
                visualEffect.transform.localPosition = Vector3.zero;
            }
            // Child 1 of the effect is placed on the target, which stretches the arc from this
            // unit to it.
            visualEffect.transform.GetChild(1).transform.position = targets[i].transform.position;
        }

    }

    /// <summary>
    /// Static, so it is shared by all link units. Without it, two link units in the center would
    /// keep copying each other's copies.
    /// </summary>
    static List<PowerData> self = new List<PowerData>();
    public void OnPowerToContainer(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
            return;
        if (!IsCenter(powerData.shipUnitController))
            return;
        // This unit's own loads are skipped, so it never copies itself.
        if (powerData.shipUnitController == shipUnitController)
            return;
        if (powerData.powerDataType != PowerDataType.PowerExtra)
            return;
        // A PowerData made by any link skill is skipped, which ends copy chains after one step.
        if (self.Contains(powerData))
            return;
        int powerExtra = 0;
        if (powerData.powerExtraFunc != null)
        {
            // When a function is present, the amount is computed from the power data. The copy is
            // recorded and loaded even if the amount is 0, and only a positive amount shows skill
            // text.
            powerExtra = powerData.powerExtraFunc(powerData);
            var powerNew = new PowerData(PowerDataType.PowerExtra, powerExtra);
            self.Add(powerNew);
            // A source registered in its container's clearDatas is loaded plainly. Any other
            // source uses the overload with true.
            if (powerData.shipUnitController.powerDataContainer.clearDatas.Contains(powerData))
            {
                shipUnitController.LoadPower(powerNew);
            }
            else
            {
                shipUnitController.LoadPower(powerNew, true);
            }
            
            if (powerExtra > 0)
               SkillTextFlow(); 
        }
        else
        {
            // Example: a plain extra of 3 from a center unit loads 3 extra into this unit. An
            // amount of 0 or less is not copied at all.
            powerExtra = powerData.powerExtra;
            if (powerExtra > 0)
            {
                var powerNew = new PowerData(PowerDataType.PowerExtra, powerExtra);
                self.Add(powerNew);
                shipUnitController.LoadPower(powerNew);
                SkillTextFlow();
            }
        }
    }

    public void OnPowerToContainerPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
            return;
        if (!IsCenter(powerData.shipUnitController))
            return;
        if (powerData.shipUnitController == shipUnitController)
            return;
        if (powerData.powerDataType != PowerDataType.PowerExtra)
            return;
        if (self.Contains(powerData))
            return;
        // In preview, sources from units marked for removal are ignored, so the preview reflects
        // the board after removal.
        if (shipController.shipUnitControllersRemove.Contains(powerData.shipUnitController))
            return;
        int powerExtra = 0;
        if (powerData.powerExtraFunc != null)
        {
            powerExtra = powerData.powerExtraFunc(powerData);
        }
        else
        {
            powerExtra = powerData.powerExtra;
        }
        if (powerExtra > 0)
        {
            var powerNew = new PowerData(PowerDataType.PowerExtra, powerExtra);
            self.Add(powerNew);
            shipUnitController.LoadPowerPreview(powerNew);
        }
    }

    /// <summary>
    /// Last known position of this unit; a change forces the arcs to be redrawn.
    /// </summary>
    Vector3 oriPos;
    /// <summary>
    /// Redraws only on change: a target that left the center, a new center unit, or a move of this
    /// unit. This avoids resetting the effects every update.
    /// </summary>
    public void OnUpdater()
    {
        var changed = false;
        targetsRemove.Clear();
        foreach (var item in targets)
        {
            if (!IsCenter(item))
            {
                targetsRemove.Add(item);
                changed = true;
            }
        }
        foreach (var item in targetsRemove)
        {
            targets.Remove(item);
        }
        foreach (var item in GetShipCenterUnit())
        {
            if (!targets.Contains(item))
            {
                targets.Add(item);
                changed = true;
            }
        }
        if (shipUnitController.transform.position != oriPos)
        {
            oriPos = shipUnitController.transform.position;
            changed = true;
        }
        if (changed)
            SetEffect(targets);
    }

    /// <summary>
    /// Lists other center cannons only, because this unit never copies from itself.
    /// </summary>
    public void OnRangeEffectSelfUnit(System.Action<ShipUnitController> action)
    {
        foreach (var item in GetShipCenterUnit())
        {
            if (item != shipUnitController && item.shipUnitTag == ShipUnitTag.Cannon)
            {
                action(item);
            }
        }
    }
}
