/*
 * Gives its unit three charges, held in Buff_Use.num, and each click spends one to create args[0]
 * powers, white at level 1 and purple otherwise. The charge count is exposed through extraArgs.
 * CheckSprite picks the unit sprite from the remaining charges and the level, after init and after
 * each click. When the charges run out the buff becomes unusable, while the preview path spends
 * numPreview and touches neither useable nor the sprite.
 */
using UnityEngine;
public class Skill_TurnPower : ShipUnitSkill,IUse,IClick {
    private Buff_Use use;
    private Sprite sprite_3;
    private Sprite sprite_2;
    private Sprite sprite_1;
    private Sprite sprite_23;
    private Sprite sprite_22;
    private Sprite sprite_21;
    private Sprite sprite_0;
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        // The buff is dereferenced at once, so it must exist on the unit, and its counter is then
        // set to 3.
        use = GetBuff<Buff_Use>();
        extraArgs.Add(use.num);
        use.num.Value = 3;
        sprite_3 = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/device_round_energy_3");
        sprite_23 = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/device_round_energy_3_o");
        sprite_2 = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/device_round_energy_2");
        sprite_22 = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/device_round_energy_2_o");
        sprite_1 = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/device_round_energy_1");
        sprite_21 = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/device_round_energy_1_o");
        sprite_0 = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/device_round_energy_0");
    }
    public override void InitControllerAfter()
    {
        CheckSprite();
    }
    /// <summary>
    /// Level 1 uses the plain sprites and other levels use the _o ones; any count outside 1 to 3,
    /// including 0 or below, shows sprite_0.
    /// </summary>
    void CheckSprite()
    {
        if(use.num.Value == 3)
        {
            if(shipUnitController.unitData.lv == 1)
            {
                ChangeSprite(sprite_3);
            }
            else
            {
                ChangeSprite(sprite_23);
            }

        }
        else if(use.num.Value == 2)
        {
            if (shipUnitController.unitData.lv == 1)
            {
                ChangeSprite(sprite_2);
            }
            else
            {
                ChangeSprite(sprite_22);
            }
        }
        else if (use.num.Value == 1)
        {
            if (shipUnitController.unitData.lv == 1)
            {
                ChangeSprite(sprite_1);
            }
            else
            {
                ChangeSprite(sprite_21);
            }
        }
        else
        {
            ChangeSprite(sprite_0);
        }
    }
    public void OnClick()
    {
        PowerColor powerColor = PowerColor.Purple;
        if(shipUnitController.unitData.lv == 1)
        {
            powerColor = PowerColor.White;
        }
        if (use.num.Value > 0)
        {
            use.num.Value--;
            for (int i = 0; i < args[0]; i++)
            {
                // Passes the current round number as the first argument, with the chosen colour,
                // once per loop pass.
                CreatePower(Singleton<BattleManager>.Instance().round, powerColor);
            }
            SkillTextFlow();
        }
        // Checked after spending, so the click that uses the last charge also disables the buff: 1
        // charge becomes 0, useable turns false, and the empty sprite shows.
        if(use.num.Value <= 0)
        {
            use.once.Value = false;
            use.useable = false;
            use.num.Value = 0;
        }
        CheckSprite();
    }
    public void OnClickPreview()
    {
        PowerColor powerColor = PowerColor.Purple;
        if (shipUnitController.unitData.lv == 1)
        {
            powerColor = PowerColor.White;
        }
        if (use.numPreview.Value > 0)
        {
            use.numPreview.Value--;
            for (int i = 0; i < args[0]; i++)
            {
                CreatePowerPreview(Singleton<BattleManager>.Instance().round, powerColor);
            }
        }
        if (use.numPreview.Value <= 0)
        {
            use.oncePreview.Value = false;
            use.numPreview.Value = 0;
        }
    }
}
