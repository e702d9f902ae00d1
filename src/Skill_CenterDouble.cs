/*
 * While this unit passes IsCenter, each power it loads is loaded again as the same amount of extra
 * power. The preview path does the same through LoadPowerPreview. Off center, the unit reports
 * itself as an error unit for range display, and the range query highlights the center cells. The
 * updater switches between the normal and active sprites with the same test.
 */
using System;
using UnityEngine;

public class Skill_CenterDouble : ShipUnitSkill, IPowerLoaded, IUpdater, IRangeEffectSelfCell, IRangeEffectErrorUnit
{
    /// <summary>
    /// Both sprites are loaded once at controller init and reused by OnUpdater.
    /// </summary>
    Sprite activeSprite;
    Sprite normalSprite;
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        normalSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/cannon_solar");
        activeSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/cannon_solar_active");
    }

    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
            return;
        if (!IsCenter(shipUnitController))
            return;
        // Example: loading 4 power in the center adds another 4 as extra power, which doubles that
        // load. Outside the center nothing is added.
        shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, powerData.power));
        SkillTextFlow();
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
            return;
        if (!IsCenter(shipUnitController))
            return;
        shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, powerData.power));
    }

    /// <summary>
    /// Only an off-center unit marks itself, showing that the doubling is inactive.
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
    /// Checked every update, so the active sprite appears as soon as the unit stands in the center.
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
