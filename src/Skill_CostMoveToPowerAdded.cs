/// <summary>
/// A usable skill that spends one ship move to load an added-power bonus of args[0] into every
/// cannon on the ship. OnUpdater enables the use buff only during the player turn and while
/// currentMove is nonzero. OnClick checks again that a move remains, spends it and applies the
/// bonus. OnClickPreview does the same against the preview move count, passing it by ref so that
/// count is updated.
/// </summary>
public class Skill_CostMoveToPowerAdded : ShipUnitSkill, IUse, IClick, IUpdater, IRangeEffectUnit
{
    private Buff_Use buff;
    public void OnClick()
    {
        // Nothing is spent or loaded when no move remains.
        if (shipController.shipData.currentMove > 0)
        {
            shipController.shipData.SetMove_Battle(-1);
            OnRangeEffectUnit(unit => { unit.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0])); });
            
            SkillTextFlow();
        }
    }

    public void OnUpdater()
    {
        if (buff == null)
        {
            buff = GetBuff<Buff_Use>();
        }
        if (buff == null)
            return;
        if (Singleton<BattleManager>.Instance().turnStatus != TurnStatus.PlayerTurn)
        {
            buff.useable = false;
            return;
        }
        if (shipData.currentMove == 0)
        {
            buff.useable = false;
            return;
        }
        buff.useable = true;
    }

    public void OnClickPreview()
    {
        if (shipController.previewCurrentMove > 0)
        {
            shipController.shipData.SetMove_BattlePreview(ref shipController.previewCurrentMove, -1);
            OnRangeEffectUnit(unit => { unit.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, args[0])); });
        }

    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        // The range covers every cannon that GetShipCannons returns, not only nearby units.
        foreach (var unit in GetShipCannons())
        {
            action(unit);
        }
    }
}
