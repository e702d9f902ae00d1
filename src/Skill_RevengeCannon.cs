/*
 * At the start of each player turn, if num is 1, it resets num to 0, loads args[0] extra power and
 * shows the active sprite. Otherwise it shows the normal sprite. The range display marks units in
 * its own line by an exact unit id.
 */
using UnityEngine;

public class Skill_RevengeCannon : ShipUnitSkill, IPlayerTurnPre, IRangeEffectSelfUnit
{
    private Sprite normal;
    private Sprite active;

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        normal = ResourcesManager.Instance().Load<Sprite>("Sprites/Units/cannon_revenge");
        active = ResourcesManager.Instance().Load<Sprite>("Sprites/Units/cannon_revenge_active");
    }

    public void OnPlayerTurnPre()
    {
        if (num.Value == 1)
        {
            // num is reset before loading, so the bonus is given once for each time num becomes 1.
            num.Value = 0;
            shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
            ChangeSprite(active);
        }
        else
        {
            ChangeSprite(normal);
        }
    }

    public void OnRangeEffectSelfUnit(System.Action<ShipUnitController> action)
    {
        foreach (var unit in GetShipUnitsByLine(shipUnitController.coor.y))
        {
            if (unit.unitData.id == 92061)
            {
                action(unit);
            }
        }
    }
}
