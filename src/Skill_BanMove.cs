/// <summary>
/// Whenever a ship of the other side moves, loads args[0] of added power into this unit, yelling
/// only during the player turn. The preview hook mirrors the load without text or yells.
/// </summary>
public class Skill_BanMove : ShipUnitSkill, IMove
{
    public void OnMove(ShipController shipController, int y)
    {
        if (!IsSameFlag((ShipBaseController)shipController))
        {
            shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]), false);
            if (Singleton<BattleManager>.Instance().turnStatus == TurnStatus.PlayerTurn)
                Yell(new string[] { "CustomYell/507_1", "CustomYell/507_2", "CustomYell/507_3" });
            SkillTextFlow("SkillTextFlow/PowerAdded");
        }
    }

    public void OnMovePreview(ShipController shipController, int y)
    {
        if (!IsSameFlag((ShipBaseController)shipController))
            shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, args[0]));
    }
}
