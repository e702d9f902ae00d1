/*
 * Revives its own ship up to args[0] times. Init sets times, tints the current background and
 * preloads two sprites. During battle it listens for deadCheck. When its own ship is marked dead
 * with HP at or below 0 and revives remain, it clears isDead, uses one revive and restores full
 * HP. It then shows the tombstone panel and sprite for the remaining count. RemoveBattleSkill
 * drops the listener, and RemoveListener destroys the panels.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using Random = UnityEngine.Random;

public class Skill_Revive : ShipUnitSkill
{
    Sprite sprite_1;
    Sprite sprite_2;
    GameObject ui_filter_1;
    GameObject ui_filter_2;
    [CopyThis]
    public DynamicValue<int> times = new DynamicValue<int>(0);

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        times.Value = args[0];
        extraArgs.Add(times);
        Singleton<BackgroundManager>.Instance().SetColorFilterToCurrentBackground(new Color(14 / 255f, 5 / 255f, 26 / 255f, 80 / 255f));
        sprite_1 = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/device_soul_stone_1");
        sprite_2 = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/device_soul_stone_2");
    }

    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        Singleton<EventCenter>.Instance().AddEventListener<ShipController, ShipData>(EventName.deadCheck, DeadCheck);
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipController, ShipData>(EventName.deadCheck, DeadCheck);
    }

    #region 实现
    void SetUIFilter_1()
    {
        if (ui_filter_1 == null)
        {
            // Both panels use the same prefab but are separate instances, each created once and
            // reused.
            ui_filter_1 = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.effectUnit + "UI_TombstonePanel",
                Singleton<UIManager>.Instance().GetLayerFather(UI_Layer.Top).transform);
        }
        ui_filter_1.transform.localScale = Vector3.one;
        ui_filter_1.gameObject.SetActive(true);
    }

    void SetUIFilter_2()
    {
        if (ui_filter_2 == null)
        {
            ui_filter_2 = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.effectUnit + "UI_TombstonePanel",
                Singleton<UIManager>.Instance().GetLayerFather(UI_Layer.Top).transform);
        }
        ui_filter_2.transform.localScale = Vector3.one;
        ui_filter_2.gameObject.SetActive(true);
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        if (ui_filter_1 != null)
        {
            ui_filter_1.GetComponent<UIAAHideController>().HideAndDestroy();
        }
        if (ui_filter_2 != null)
        {
            ui_filter_2.GetComponent<UIAAHideController>().HideAndDestroy();
        }
    }
    void DeadCheck(ShipController shipController, ShipData shipData)
    {
        // Guard order: the ship is dead, it is this skill's ship, revives remain, and HP is at or
        // below 0.
        if (!shipController.isDead)
        {
            return;
        }
        if (shipData != this.shipData)
        {
            return;
        }
        if (times.Value <= 0)
        {
            return;
        }
        if (shipData.currentHP > 0)
        {
            return;
        }
        // Clearing isDead undoes the death that the deadCheck event reported.
        shipController.isDead = false;
        times.Value--;
        shipData.SetHP_Battle(shipData.maxHP);
        // Example with args[0] = 2: the first revive leaves 1 and shows panel 1 with sprite_1; the
        // second leaves 0 and shows panel 2 with sprite_2. Higher counts change no visuals until 1
        // remains.
        if (times.Value == 0)
        {
            Yell("CustomYell/907_2");
            SetUIFilter_2();
            ChangeSprite(sprite_2);
        }
        else if (times.Value == 1)
        {
            Yell("CustomYell/907_1");
            SetUIFilter_1();
            ChangeSprite(sprite_1);
        }
        SkillTextFlow();

    }


    #endregion
}
