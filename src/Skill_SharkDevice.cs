/*
 * Drives a linked shark cannon. When power is loaded into this unit, it calls Exchange on the
 * Skill_SharkCannon of the ship cannon whose unit id equals args[0]. It then shows an up or down
 * sprite from that cannon's num: 1 shows down and 2 shows up. Previews call ExchangePreview and
 * read numPreview, and OnPreviewEnd restores the sprite from the real num. During battle it
 * listens for ship-tips hover so the tip panel can open below this unit. It gives itself
 * Buff_Permission on init.
 */
using System;
using DG.Tweening;
using LitJson;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Utils;

public class Skill_SharkDevice : ShipUnitSkill, ILoadPower, IRangeEffectUnit, IPlayerTurnAfter, IPreviewEnd
{
    /// <summary>
    /// Stays null when no cannon matches args[0], and then every method returns early.
    /// </summary>
    Skill_SharkCannon target;
    Sprite upSprite;
    Sprite downSprite;

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        this.AddBuff<Buff_Permission>();
    }

    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        // The listener is added here and removed in RemoveBattleSkill, so the two calls must stay
        // paired or listeners pile up or outlive the battle.
        Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController, ShipTipsPanel>(EventName.shipTipsHover, Hover);
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController, ShipTipsPanel>(EventName.shipTipsHover, Hover);
    }

    public void Hover(ShipUnitController shipUnitController, ShipTipsPanel shipTipsPanel)
    {
        // The event fires for any hovered unit, so only hovers on this unit are handled.
        if (shipUnitController != this.shipUnitController)
        {
            return;
        }

        if (target == null)
        {
            return;
        }

        // The panel changes only when the target has a larger y. Otherwise the panel keeps its own
        // settings.
        if (target.shipUnitController.coor.y > shipUnitController.coor.y)
        {
            shipTipsPanel.showDir = ShowDir.down;
            shipTipsPanel.targetPos = shipUnitController.shipUnitVisual.transform.position - new Vector3(0, 0.5f);
        }
    }


    public override void OnInitProperty(bool upgrade = false)
    {
        base.OnInitProperty(upgrade);
        // If several cannons share the id, the last one found becomes the target.
        foreach (var item in GetShipCannons())
        {
            if (item.unitData.id == args[0])
            {
                target = item.skill as Skill_SharkCannon;
            }
        }

        // Sprite names use args[1] + 1, so args[1] = 0 loads device_controller_1_up and
        // device_controller_1_down.
        upSprite = ResourcesManager.Instance().Load<Sprite>
        ("Sprites/Units/device_controller_" + (args[1] + 1) + "_up");
        downSprite = ResourcesManager.Instance().Load<Sprite>
        ("Sprites/Units/device_controller_" + (args[1] + 1) + "_down");
    }

    public override void InitControllerAfter()
    {
        base.InitControllerAfter();
        Refresh();
    }

    public void OnPlayerTurnAfter()
    {
        Refresh();
    }

    private void Refresh()
    {
        if (target == null)
        {
            return;
        }

        // Any num other than 1 or 2 leaves the current sprite unchanged.
        if (target.num.Value == 1)
        {
            ChangeSprite(downSprite);
        }
        else if (target.num.Value == 2)
        {
            ChangeSprite(upSprite);
        }
    }
    
    private void RefreshPreview()
    {
        if (target == null)
        {
            return;
        }

        if (target.numPreview.Value == 1)
        {
            ChangeSprite(downSprite);
        }
        else if (target.numPreview.Value == 2)
        {
            ChangeSprite(upSprite);
        }
    }

    public void OnLoadPower(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }

        if (target == null)
        {
            return;
        }

        if (target.shipUnitController == null)
        {
            return;
        }

        // Exchange runs before Refresh, so the sprite shows the state after the flip.
        target.Exchange();
        Refresh();

        Yell(new String[] { "CustomYell/608_1", 
                            "CustomYell/608_2", 
                            "CustomYell/608_3" });

        SkillTextFlow();
    }

    public void OnLoadPowerPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }

        if (target == null)
        {
            return;
        }

        if (target.shipUnitController == null)
        {
            return;
        }

        target.ExchangePreview();
        RefreshPreview();
    }

    /// <summary>
    /// Redraws from the real counter, replacing any sprite that RefreshPreview set.
    /// </summary>
    public void OnPreviewEnd()
    {
        Refresh();
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        if (target == null)
        {
            return;
        }

        foreach (var unit in GetShipCannons())
        {
            if (unit.skill == target)
            {
                action.Invoke(unit);
            }
        }
    }
}
