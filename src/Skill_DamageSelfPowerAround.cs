/*
 * A usable skill that deals the ship's whole current shield as damage to its own ship. It then
 * loads twice that amount as extra power into every cannon to its left. OnUpdater enables the
 * skill only during the player turn while the shield is above zero. OnClickPreview marks the
 * damage and the loads against the preview shield.
 */
using UnityEngine;

public class Skill_DamageSelfPowerAround : ShipUnitSkill, IUse, IClick,IUpdater,IRangeEffectUnit
{
    private Buff_Use buff;
    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        GetDirUnitsAction(unit =>
        {
            action(unit);
        }, ShipUnitTag.Cannon, Vector2Int.left);
    }

    public void OnUpdater()
    {
        if (buff == null)
        {
            buff = GetBuff<Buff_Use>();
        }
        if (buff == null)
            return;
        if (Singleton<BattleManager>.Instance().turnStatus != TurnStatus.PlayerTurn)
        {
            buff.useable = false;
            return;
        }
        if (shipController.shipData.currentShield > 0)
        {
            if (buff.useable==false)
            {
                buff.useable = true;
            }
        }
        else
        {
            if (buff.useable)
            {
                buff.useable = false;
                // Ending the preview here stops a preview of this unit from staying on screen
                // after the skill becomes unusable.
                if (Singleton<PreviewManager>.Instance().isPreviewing&&Singleton<PreviewManager>.Instance().previewUnit==shipUnitController)
                {
                    Singleton<PreviewManager>.Instance().EndPreview();
                }
            }
        }
        
    }

    public void OnClick()
    {
        if (shipController.shipData.currentShield <= 0)
        {
            return;
        }
        // Read before Damage runs, so the power is based on the shield before the hit. For
        // example, a shield of 4 gives 4 damage and 8 extra power per cannon.
        int damage = shipController.shipData.currentShield;
        // The ship is both the source and the target of this damage.
        DamageMaker damageMaker = new DamageMaker(shipController, shipController, damage);
        damageMaker.Damage(true);
        SkillTextFlow();

        OnRangeEffectUnit(unit => { unit.LoadPower(new PowerData(PowerDataType.PowerExtra, damage*2)); });
    }

    public void OnClickPreview()
    {
        if (shipController.previewCurrentShield <= 0)
        {
            return;
        }
        int damage = shipController.previewCurrentShield;
        shipController.SignDamagePreview(damage);
        OnRangeEffectUnit(unit => { unit.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, damage * 2)); });
    }
}
