/*
 * Attaches one aura power entry to this unit at init, whose amount is computed by PowerExtra
 * through powerExtraFunc, and removes that entry with the battle skill. PowerExtra gives args[0]
 * while every unit from GetShipUnits shares this unit's id, and 0 as soon as any other id appears.
 * The change flag switches the sprite and shows the text only on transitions.
 */
using UnityEngine;

/// <summary>
/// 终断炮：终断：只拥有1个终断炮时，增加XX点（冲层相加）
/// </summary>
public class Skill_SnapLastPlayer : ShipUnitSkill
{

    Sprite normalSprite;
    Sprite activeSprite;
    [CopyThis]
    bool change = false;

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);

        powerData = new PowerData(PowerDataType.PowerExtra, 0);

        powerData.powerExtraFunc = PowerExtra;
       

        powerData.isFromAuraEffect = true;

        // If init runs during a preview, the entry goes through the preview load path.
        if (Singleton<PreviewManager>.Instance().isPreviewing)
        {
            shipUnitController.LoadPowerPreview(powerData);
        }
        else
        {
            shipUnitController.LoadPower(powerData, true);
        }


        normalSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/cannon_terminator");
        activeSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/cannon_terminator_active");

        change = false;
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();

        //尝试移除附加力量
        shipUnitController.RemovePower(powerData);
    }

    PowerData powerData;

    public int PowerExtra(PowerData powerData)
    {

        // Example: two units sharing this id give args[0], but adding a third unit with a
        // different id gives 0.
        foreach (var unit in GetShipUnits())
        {
            if (unit.unitData.id != shipUnitController.unitData.id)
            {
                if (change)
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
            SkillTextFlow();
        }
            

        return args[0];
    }

   
}
