/*
 * Gives this unit a Buff_PowerRate source when its ship's shield is damaged or healed by a
 * non-zero amount. During the three turn-calculation statuses, the live path only sets num to 1,
 * and OnPlayerTurnInit later turns that mark into the buff and clears num. Outside those statuses
 * the buff source is added at once. The sprite switches between the normal and active images
 * loaded at init.
 */
using UnityEngine;

/// <summary>
/// 急救炮：急救：当阻力降至0时触发，力量翻倍
/// </summary>
public class Skill_ShieldToZeroPowerRate : ShipUnitSkill, IShieldHealed, IShieldDamaged, IPlayerTurnInit
{
    private Sprite normal;
    private Sprite active;

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);


        normal = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/cannon_emergency");
        active = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/cannon_emergency_active");

    }

    public void OnPlayerTurnInit()
    {

        // num at 1 means a shield change was recorded during calculation; consuming it here
        // applies the buff at the start of the next player turn.
        if (num.Value == 1)
        {
            num.Value = 0;

            shipUnitController.AddBuff<Buff_PowerRate>().AddSourcePublic();

            ChangeSprite(active);
        }
        else
        {
            ChangeSprite(normal);
        }
    }

    private void Check()
    {
        // Shield changes during these statuses are deferred and marked by num at 1; repeated
        // changes leave it at 1 and show the skill text only once.
        if (Singleton<BattleManager>.Instance().turnStatus == TurnStatus.TurnCaculatePre
        || Singleton<BattleManager>.Instance().turnStatus == TurnStatus.TurnCaculate
        || Singleton<BattleManager>.Instance().turnStatus == TurnStatus.TurnCaculateEnd)
        {
            if (num.Value != 1)
            {
                num.Value = 1;

                SkillTextFlow();
            }
        }
        else
        {
            // AddSourcePublic's result decides whether the active sprite is set, and the skill
            // text is skipped once the battle has ended.
            if (shipUnitController.AddBuff<Buff_PowerRate>().AddSourcePublic())
            {
                ChangeSprite(active);

                if (Singleton<BattleManager>.Instance().turnStatus != TurnStatus.BattleEnd)
                {
                    SkillTextFlow();
                }
            }
        }
    }

    private void CheckPreview()
    {
        // The preview applies the buff only during the player turn; at other times it only marks
        // numPreview.
        if (Singleton<BattleManager>.Instance().turnStatus == TurnStatus.PlayerTurn)
        {
            shipUnitController.AddBuffPreview<Buff_PowerRate>().AddSourcePublicPreview();
        }
        else
        {
            if (numPreview.Value != 1)
            {
                numPreview.Value = 1;
            }
        }
    }

    public void OnShieldDamaged(ShipData shipData, int value)
    {
        if (shipData != this.shipData)
        {
            return;
        }

        if (value != 0)
        {
            Check();
        }

    }

    public void OnShieldDamagedPreview(ShipData shipData, int value)
    {
        if (shipData != this.shipData)
        {
            return;
        }

        if (value != 0)
        {
            CheckPreview();
        }

    }

    public void OnShieldHealed(ShipData shipData, int value)
    {
        if (shipData != this.shipData)
        {
            return;
        }

        if (value != 0)
        {
            Check();
        }

    }

    public void OnShieldHealedPreview(ShipData shipData, int value)
    {
        if (shipData != this.shipData)
        {
            return;
        }

        if (value != 0)
        {
            CheckPreview();
        }

    }
}
