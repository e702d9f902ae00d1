/*
 * Creates one power of the color args[0] at turn calculation, but only while IsCenter reports the
 * unit on a ship center position. Each update the sprite follows the same test. The range hooks
 * show the center cells and mark the unit itself as an error when it is off center.
 */
using UnityEngine;


public class Skill_CenterCreateTurnEnd: ShipUnitSkill,ITurnCaculate,IUpdater,IRangeEffectSelfCell,IRangeEffectErrorUnit
{
    private Sprite activeSprite;
    private Sprite normalSprite;

    /// <summary>
    /// Both sprites are loaded once when the controller is bound, so OnUpdater only swaps them.
    /// </summary>
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        normalSprite = ResourcesManager.Instance().Load<Sprite>("Sprites/Units/device_center_boiler");
        activeSprite = ResourcesManager.Instance().Load<Sprite>("Sprites/Units/device_center_boiler_active");
    }
    public void OnTurnCaculate()
    {
        if (!IsCenter(shipUnitController))
            return;
        CreatePower((PowerColor)args[0]);
        SkillTextFlow();
    }

    public void OnRangeEffectErrorUnit(System.Action<ShipUnitController> action)
    {
        // The unit reports itself as an error only when it is off center.
        if (!IsCenter(shipUnitController))
            action(shipUnitController);
    }

    public void OnRangeEffectSelfCell(System.Action<ShipCell> action)
    {
        foreach (var cell in GetShipCenterCell())
        {
            action(cell);
        }
    }

    public void OnUpdater()
    {
        if (!IsCenter(shipUnitController))
        {
            ChangeSprite(normalSprite, 0);
        }
        else
        {
            ChangeSprite(activeSprite, 0);
        }
    }
}
