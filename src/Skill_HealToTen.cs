/// <summary>
/// Before each player turn, passes 10 minus HP mod 10 to SetHP_Battle when HP is not a multiple of
/// ten and its tens are below max HP's tens. For example, 37 of 50 passes 3, and 52 of 55 passes
/// nothing.
/// </summary>
public class Skill_HealToTen : ShipUnitSkill, IPlayerTurnPreAfter
{
    public void OnPlayerTurnPreAfter()
    {
        var h = shipData.currentHP % 10;
        var i = shipData.currentHP / 10;
        var j = shipData.maxHP / 10;
        if (h > 0 && j > i)
        {
            shipData.SetHP_Battle(10 - h);
            this.SkillTextFlowSpecial();
        }
    }
}
