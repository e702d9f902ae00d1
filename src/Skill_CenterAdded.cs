/*
 * Gives this unit 1 added power on each of its own loads, but only while IsCenter holds for it.
 * While it is off center it reports itself as an error unit for range display, and the range query
 * highlights the center cells. The updater sets the sprite from the same IsCenter test every
 * update.
 */
using System;
using UnityEngine;

public class Skill_CenterAdded : ShipUnitSkill, IPowerLoaded, IUpdater, IRangeEffectSelfCell, IRangeEffectErrorUnit
{
    /// <summary>
    /// Loaded once in OnInitController, so OnUpdater only swaps references.
    /// </summary>
    Sprite activeSprite;
    Sprite normalSprite;
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        normalSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/cannon_center_poweradd");
        activeSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/cannon_center_poweradd_active");
    }

    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
            return;
        if (!IsCenter(shipUnitController))
            return;
        // The bonus is a flat 1 per own load. For example, three separate loads in the center give
        // 3 added power.
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, 1));
        SkillTextFlow();
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
            return;
        if (!IsCenter(shipUnitController))
            return;
        shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, 1));
    }

    /// <summary>
    /// The unit flags itself only while it is outside the center, which marks where the skill would
    /// not take effect.
    /// </summary>
    public void OnRangeEffectErrorUnit(System.Action<ShipUnitController> action)
    {
        if (!IsCenter(shipUnitController))
        {
            action(shipUnitController);
        }
    }

    public void OnRangeEffectSelfCell(System.Action<ShipCell> action)
    {
        foreach (var shipCell in GetShipCenterCell())
        {
            action(shipCell);
        }
    }

    /// <summary>
    /// The sprite follows IsCenter on every update, so moving the unit in or out of the center
    /// changes its look right away.
    /// </summary>
    public void OnUpdater()
    {
        if (!IsCenter(shipUnitController))
        {
            ChangeSprite(normalSprite);
        }
        else
        {
            ChangeSprite(activeSprite);
        }
    }
}
