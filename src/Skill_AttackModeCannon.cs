/// <summary>
/// At each player turn start, wakes this enemy cannon when its transfer AI is attacking, or puts it
/// to sleep indefinitely otherwise. If the cannon is still inactive, it then charges args[0] of
/// added power.
/// </summary>
public class Skill_AttackModeCannon : ShipUnitSkill, IPlayerTurnInit
{
    public void OnPlayerTurnInit()
    {
        if (((shipController as EnemyShipController).AIController as TransferAIC).transferAttcak)
        {
            if (!shipUnitController.shipUnitActive)
            {
                RemoveBuff<Buff_Sleep>();
                SkillTextFlow("SkillTextFlow/Enable");
            }
        }
        else
        {
            if (shipUnitController.shipUnitActive)
                AddBuff<Buff_Sleep>().SetSleepInfinite();
        }

        if (!shipUnitController.shipUnitActive)
        {
            shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]), false);
            SkillTextFlow("SkillTextFlow/Charge");
        }
    }
}
