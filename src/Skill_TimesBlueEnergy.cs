/*
 * Shows whichever of two sprites fits the count on the unit's Buff_Times, and creates white power
 * on click. The count's callback runs Check on every change. InitControllerAfter runs Check once
 * so the sprite is right before any change.
 */
using UnityEngine;

public class Skill_TimesBlueEnergy : ShipUnitSkill, ITimes, IClick
{
    Sprite normalSprite;
    Sprite activeSprite;

    Buff_Times buff;
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);

        normalSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/device_white_energy");
        activeSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/device_white_energy_2");

        buff = GetBuff<Buff_Times>();
        buff.count.callback += Check;
    }

    public override void InitControllerAfter()
    {
        base.InitControllerAfter();
        Check();
    }

    /// <summary>
    /// Exits while either sprite or the buff is unset. A count of zero shows the active sprite, and
    /// any other count shows the normal one.
    /// </summary>
    void Check()
    {
        if(normalSprite == null || activeSprite == null || buff == null)
        {
            return;
        }
        if(buff.count.Value == 0)
        {
            ChangeSprite(activeSprite);
        }
        else
        {
            ChangeSprite(normalSprite);
        }
    }

    public void OnClick()
    {
        CreatePower(args[0], PowerColor.White, true, false);
        SkillTextFlow();
    }

    public void OnClickPreview()
    {
        CreatePowerPreview(args[0], PowerColor.White);
    }
}
