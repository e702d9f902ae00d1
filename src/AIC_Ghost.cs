/// <summary>
/// At the start of the player's turn, if the enemy ship is in a break turn and any unit's
/// Skill_Ghost has triggerTurn still false, it yells one of two lines once and stops checking.
/// </summary>
public class AIC_Ghost : AIController, IPlayerTurnInit
{

    /// <summary>
    /// 玩家回合开始
    /// </summary>
    public void OnPlayerTurnInit()
    {
        if ((shipController as EnemyShipController).breakSystem.breakTurn)
        {
            foreach (var skill in GetShipUnits())
            {
                if (skill.skill is Skill_Ghost && !(skill.skill as Skill_Ghost).triggerTurn)
                {
                    Yell("CustomYell/301_1", "CustomYell/301_2");
                    return;
                }
            }
        }
    }
}
