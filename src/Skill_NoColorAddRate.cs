/*
 * Checks whether any power controller of the colour args[0] exists. When none does, it shows the
 * active sprite and adds this skill as a source of the unit's PowerRate buff. Otherwise it
 * restores the normal sprite and removes itself as a source. The real check runs on created power,
 * the enemy turn, the end of the player turn, loads by units of the other flag, colour adds and
 * powerColorDown events. Preview triggers use the preview counts, and colour triggers use the
 * dragging-aware preview count. The event listeners are added in InitBattleSkill and removed in
 * RemoveBattleSkill, so those two must stay paired.
 */
using System.Collections.Generic;
using UnityEngine;
using Utils;

public class Skill_NoColorAddRate : ShipUnitSkill, IEnemyTurn, IPlayerTurnAfter, ICreatedPower, IPowerLoadedAfter, IPowerColorUp, IPowerColorAdd
{
    private Sprite normalSprite;
    private Sprite activeSprite;

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        // The normal sprite is whatever the first sprite renderer shows at init. The active one is
        // loaded by adding "_active" to that sprite's name.
        normalSprite = shipUnitController.shipUnitVisual.shipUnitMod.spriteRenderers[0].sprite;
        activeSprite = ResourcesManager.Instance().Load<Sprite>("Sprites/Units/" + normalSprite.name + "_active");
    }

    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        // powerColorDown events go to the same handlers as colour-up, so a colour change in either
        // direction reruns the check.
        EventCenter.Instance().AddEventListener<PowerController>(EventName.powerColorDown, OnPowerColorUp);
        EventCenter.Instance().AddEventListener<EnergyDataPreview>(EventName.powerColorDownPreview, OnPowerColorUpPreview);
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        EventCenter.Instance().RemoveEventListener<PowerController>(EventName.powerColorDown, OnPowerColorUp);
        EventCenter.Instance().RemoveEventListener<EnergyDataPreview>(EventName.powerColorDownPreview, OnPowerColorUpPreview);
    }

    public void OnCreatedPower(EnergyData energyData)
    {
        Check();
    }

    public void OnCreatedPowerPreview(EnergyDataPreview energyDataPreview)
    {
        CheckPreview();
    }

    public void OnEnemyTurn()
    {
        Check();
    }

    public void OnPlayerTurnAfter()
    {
        Check();
    }

    public void OnPowerLoadedAfter(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            Check();
        }
    }

    public void OnPowerLoadedAfterPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            CheckPreview();
        }
    }

    private void Check()
    {
        if (PowerManager.Instance().GetColorPowerController((PowerColor)args[0]).Count == 0)
        {
            ChangeSprite(activeSprite);
            // The buff is created if needed and this skill is added as a source. The else branch
            // only looks the buff up, so a unit that never had the buff is not given one.
            shipUnitController.AddBuff<Buff_PowerRate>().AddSource(this);
        }
        else
        {
            ChangeSprite(normalSprite);
            Buff_PowerRate buff = shipUnitController.GetBuff<Buff_PowerRate>();
            if (buff != null)
            {
                buff.RemoveSource(this);
            }
        }
    }

    private void CheckPreview()
    {
        // Same rule as Check, but it counts controllers that exist in the preview.
        if (PowerManager.Instance().GetColorPowerControllerPreview((PowerColor)args[0]).Count == 0)
        {
            ChangeSprite(activeSprite);
            shipUnitController.AddBuffPreview<Buff_PowerRate>().AddSourcePreview(this);
        }
        else
        {
            ChangeSprite(normalSprite);
            Buff_PowerRate buff = shipUnitController.GetBuff<Buff_PowerRate>();
            if (buff != null)
            {
                buff.RemoveSourcePreview(this);
            }
        }
    }

    private void CheckPreviewWithDragging()
    {
        // Same rule again, counted through the dragging-aware preview list. It is used for colour
        // events during a preview.
        if (PowerManager.Instance().
                GetColorPowerControllerPreviewWithDragging((PowerColor)args[0]).Count == 0)
        {
            ChangeSprite(activeSprite);
            shipUnitController.AddBuffPreview<Buff_PowerRate>().AddSourcePreview(this);
        }
        else
        {
            ChangeSprite(normalSprite);
            Buff_PowerRate buff = shipUnitController.GetBuff<Buff_PowerRate>();
            if (buff != null)
            {
                buff.RemoveSourcePreview(this);
            }
        }
    }

    /// <summary>
    /// Serves both the IPowerColorUp hook and the powerColorDown event registered in
    /// InitBattleSkill.
    /// </summary>
    public void OnPowerColorUp(PowerController powerController)
    {
        Check();
    }

    public void OnPowerColorUpPreview(EnergyDataPreview energyDataPreview)
    {
        CheckPreviewWithDragging();
    }

    public void OnPowerColorAdd(EnergyData energyData, List<PowerColor> powerColorList)
    {
        Check();
    }

    public void OnPowerColorAddPreview(EnergyDataPreview energyDataPreview, List<PowerColor> powerColorList)
    {
        CheckPreviewWithDragging();
    }
}
