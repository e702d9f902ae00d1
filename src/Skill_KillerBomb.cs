/*
 * A bomb unit that damages its own ship by args[0] if none of its slots is loaded at the end of
 * turn calculation. On init it adds damagePreview to the ship's static damage previews, and
 * RemoveListener takes it out again. Its value is args[0] or 0, depending on loaded slots, whether
 * the enemy ship is already dead in preview, and whether this unit is being removed. OnUpdater
 * refreshes it outside TurnCaculateEnd, using preview counts while a preview runs. The sprite and
 * the breathing light follow the loaded state.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skill_KillerBomb : ShipUnitSkill, ITurnCaculateEnd, IPlayerTurnPre, IPowerLoadedAfter, IUpdater
{
    private Sprite normalSprite;
    private Sprite activeSprite;
    /// <summary>
    /// This is the entry registered in the ship's staticDamagePreviews. Setting its Value is how
    /// the expected damage is reported.
    /// </summary>
    [CopyThis] private DynamicValue<int> damagePreview = new DynamicValue<int>(0);
    private Effect_BreathingLights breathingLights;

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        normalSprite = ResourcesManager.Instance().Load<Sprite>("Sprites/Units/device_spider_bomb");
        activeSprite = ResourcesManager.Instance().Load<Sprite>("Sprites/Units/device_spider_bomb_inactive");
        shipController.staticDamagePreviews.Add(damagePreview);
    }

    public override void InitControllerAfter()
    {
        // The part is looked up before the first CheckSprite call so the light starts in the right
        // state. It may be absent, which is why every use checks for null.
        breathingLights = FindModPartComponentByName<Effect_BreathingLights>("BreathingLight");
        CheckSprite();
    }

    /// <summary>
    /// While no slot is loaded it shows normalSprite with the breathing light on. Otherwise it
    /// shows activeSprite with the light off.
    /// </summary>
    private void CheckSprite()
    {
        if (shipUnitController.GetLoadedSlotNum() == 0)
        {
            ChangeSprite(normalSprite);
            if (breathingLights != null)
            {
                breathingLights.gameObject.SetActive(true);
            }
        }
        else
        {
            ChangeSprite(activeSprite);
            if (breathingLights != null)
            {
                breathingLights.gameObject.SetActive(false);
            }
        }
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        // The preview is taken out only when a ship controller is present.
        if (shipController != null)
        {
            shipController.staticDamagePreviews.Remove(damagePreview);
        }
    }

    public void OnPowerLoadedAfter(PowerData powerData)
    {
        CheckSprite();
        CheckDamage();
    }

    public void OnPowerLoadedAfterPreview(PowerData powerData)
    {
        CheckDamagePreview();
    }

    public void OnPlayerTurnPre()
    {
        CheckSprite();
        CheckDamage();
    }

    private void CheckDamage()
    {
        // Damage counts only when three things hold at once: no slot is loaded, the enemy ship is
        // not dead in preview, and this unit is not being destroyed. For example, with args[0] of
        // 5 and empty slots the value is 5, and one loaded slot drops it to 0.
        if (shipUnitController.GetLoadedSlotNum() == 0
            && !HPBarPanel.IsDeadPreview(BattleManager.Instance().enemyShip)
            && !shipUnitController.destroying)
        {
            damagePreview.Value = args[0];
        }
        else
        {
            damagePreview.Value = 0;
        }
    }

    private void CheckDamagePreview()
    {
        if (shipUnitController.GetLoadedSlotNumPreview() == 0
                    && !HPBarPanel.IsDeadPreview(BattleManager.Instance().enemyShip)
                    && !shipController.shipUnitControllersRemove.Contains(shipUnitController))
        {
            damagePreview.Value = args[0];
        }
        else
        {
            damagePreview.Value = 0;
        }
    }

    public void OnUpdater()
    {
        // During TurnCaculateEnd the value is left untouched while the real damage resolves.
        if (BattleManager.Instance().turnStatus != TurnStatus.TurnCaculateEnd)
        {
            if (!PreviewManager.Instance().isPreviewing)
            {
                CheckDamage();
            }
            else
            {
                CheckDamagePreview();
            }
        }
    }

    public void OnTurnCaculateEnd()
    {
        if (shipUnitController.GetLoadedSlotNum() == 0)
        {
            // This unit's own ship is passed as both the first and the second argument.
            DamageMaker damageMaker = new DamageMaker(shipController, shipController, args[0]);
            damageMaker.Damage(shipUnitController.transform.position);
            SkillTextFlowSpecial();
        }
    }
}
