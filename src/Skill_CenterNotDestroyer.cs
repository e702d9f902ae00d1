/// <summary>
/// At level 1, lowers the initial power count by one at the start of the player turn in round one.
/// </summary>
public class Skill_CenterNotDestroyer : ShipUnitSkill, IPlayerTurnInit
{
    public void OnPlayerTurnInit()
    {
        if (shipUnitController.unitData.lv == 1 && IsBattleRoundEqualTo(1))
        {
            PowerManager.Instance().powerInitNum -= 1;
        }
    }
}
