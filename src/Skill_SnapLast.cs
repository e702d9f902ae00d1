/*
 * Keeps an aura extra-power entry that pays args[0] only while every unit from GetShipUnits shares
 * this unit's id, and 0 otherwise. The change flag tracks which sprite is shown, so sprite swaps
 * and the special text happen once per transition rather than on every evaluation.
 */
using UnityEngine;
public class Skill_SnapLast : ShipUnitSkill
{


    Sprite normalSprite;
    Sprite activeSprite;

    [CopyThis]
    bool change;

    PowerData powerData;

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        powerData = new PowerData(PowerDataType.PowerExtra, 0);
        powerData.powerExtraFunc = PowerExtra;
        powerData.isFromAuraEffect = true;
        if (Singleton<PreviewManager>.Instance().isPreviewing)
        {
            shipUnitController.LoadPowerPreview(powerData);
        }
        else
        {
            shipUnitController.LoadPower(powerData);
        }
        normalSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>($"Sprites/Units/cannon_terminator");
        activeSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>($"Sprites/Units/cannon_terminator_active");

        // Starts in the normal state, so the first all-same evaluation swaps to the active sprite.
        change = false;
    }


    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        // Removes the aura entry loaded at controller init.
        shipUnitController.RemovePower(powerData);

    }

    /// <summary>
    /// Returns at the first unit with a different id. Example: three units of this id give args[0],
    /// while one other unit gives 0 and reverts the sprite. An empty unit list also gives args[0].
    /// </summary>
    public int PowerExtra(PowerData powerData)
    {
        foreach (var VARIABLE in GetShipUnits())
        {
            if (VARIABLE.unitData.id != shipUnitController.unitData.id)
            {
                if (change == true)
                {
                    ChangeSprite(normalSprite);
                    change = false;
                }
                return 0;
            }
        }
        if (change == false)
        {
            ChangeSprite(activeSprite);
            change = true;
            SkillTextFlowSpecial();
        }
        return args[0];
    }
}
