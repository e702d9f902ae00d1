/// <summary>
/// Before each player turn, calls CreatePower(1) once for each hand slot below nine, counted at the
/// start, and then shows the special text.
/// </summary>
public class Skill_EnemyOnePointToNine : ShipUnitSkill, IPlayerTurnPre
{
    public void OnPlayerTurnPre()
    {
        for (int i = PowerManager.Instance().GetHandPowersNum(); i < 9; i++)
        {
            this.CreatePower(1);
        }
        this.SkillTextFlowSpecial();

    }
}
