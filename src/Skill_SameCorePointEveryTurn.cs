/*
 * At each player-turn start, clears the power core's weights and adds num as the new weight, then
 * shows that value. num starts at 6 and cycles 6, 5, 4, 3, 2, 1, 6.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class Skill_SameCorePointEveryTurn : ShipUnitSkill,  IPlayerTurnPre
{
    TextMeshPro text;

    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        num.Value = 6;
        text = FindModPartComponentByName<TextMeshPro>("Text");
    }
    public override void InitControllerAfter()
    {
        if (text != null)
        {
            text.text = num.Value.ToString();
        }
    }

    public void OnPlayerTurnPre()
    {
        Singleton<PowerManager>.Instance().powerCore.ClearWeight();
        Singleton<PowerManager>.Instance().powerCore.AddWeight(num.Value);
        // The text is set before the decrement, so it shows the weight applied this turn.
        if (text != null)
            text.text = num.Value.ToString();
        num.Value--;
        // Example: after a turn that used 1, num drops to 0 and is reset to 6.
        if (num.Value == 0)
            num.Value = 6;
        SkillTextFlowSpecial();
    }
}
