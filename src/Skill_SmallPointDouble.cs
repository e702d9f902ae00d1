/*
 * When this unit's load is full, adds a Buff_PowerRate source and shows the skill text. SetSprite
 * chooses the active or normal reactor sprite by whether that buff exists, and it runs again at
 * each player turn init.
 */
using UnityEngine;

/// <summary>
/// 微核炮：核效：当电池满值时，迅速放大2倍（力量）
/// </summary>
public class Skill_SmallPointDouble : ShipUnitSkill, ILoadFull, IPlayerTurnInit
{
    public void OnLoadFull()
    {
        shipUnitController.AddBuff<Buff_PowerRate>().AddSourcePublic();

        SkillTextFlow();

        SetSprite();
    }


    void SetSprite()
    {
        if (this.GetBuff<Buff_PowerRate>() != null)
        {
            ChangeSprite("Sprites/Units/cannon_micro_reactor_active", 0);
        }
        else
        {
            ChangeSprite("Sprites/Units/cannon_micro_reactor", 0);
        }
    }

    public void OnLoadFullPreview()
    {
        shipUnitController.AddBuffPreview<Buff_PowerRate>().AddSourcePublicPreview();

       
    }

    public void OnPlayerTurnInit()
    {
        SetSprite();
    }
}
