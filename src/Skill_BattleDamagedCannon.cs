/*
 * A cannon that triggers once, at the first player turn start where its ship is at or below
 * args[0] percent health. It then loads args[1] of added power and switches to its active sprite.
 */
using UnityEngine;

public class Skill_BattleDamagedCannon : ShipUnitSkill, IPlayerTurnPre
{
    private Sprite normalSprite;
    private Sprite activeSprite;

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        normalSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/cannon_broken_shell");
        activeSprite =
            Singleton<ResourcesManager>.Instance().Load<Sprite>("Sprites/Units/cannon_broken_shell_active");
    }

    public void OnPlayerTurnPre()
    {
        // num works as a once-only flag: 0 until the skill fires, then 1. The float cast stops
        // integer division from truncating the ratio. For example, args[0] = 50 at 40 of 100 HP
        // gives 0.4 <= 0.5, so it fires.
        if ((float)shipData.currentHP / shipData.maxHP <= args[0] / 100f && num.Value == 0)
        {
            num.Value = 1;
            shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, args[1]), false);
            ChangeSprite(activeSprite);
            SkillTextFlowSpecial();
            Yell("CustomYell/503_1");
        }
    }
}
