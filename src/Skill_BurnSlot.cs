/// <summary>
/// Lets the player pick one ship unit that has power slots and no Buff_Corrupt, then corrupts it
/// and gives it two extra slots. Each slot has the value args[0], or 1 when a TS_WhiteRoot treasure
/// is held. OnTwoStepClick builds the candidate list and opens the direction panel with Do and the
/// preview callback. Do applies the effect and closes the panel. OnUpdater keeps the use buff
/// enabled only while at least one candidate exists.
/// </summary>
public class Skill_BurnSlot : ShipUnitSkill, ITwoStepUse, ITwoStepClick, IClick, IUse, IRangeEffectUnit, IUpdater
{
    /// <summary>
    /// Shared candidate list. OnTwoStepClick and OnRangeEffectUnit both clear and refill it with
    /// the same filter, and this same instance is handed to the panel.
    /// </summary>
    System.Collections.Generic.List<ShipUnitController> result = new System.Collections.Generic.List<ShipUnitController>();
    private Buff_Use buff;
    /// <summary>
    /// Set in InitBattleSkill when a TS_WhiteRoot treasure is held; it fixes the added slot value
    /// at 1 instead of args[0].
    /// </summary>
    private bool white;
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        white = false;
        foreach (var treasure in ItemManager.Instance().treasures)
        {
            if (treasure.skill is TS_WhiteRoot)
            {
                white = true;
                break;
            }
        }
    }

    public bool OnTwoStepClick()
    {
        // Only player units open the panel; any other controller skips this block and returns
        // true.
        if (shipUnitController is PlayerShipUnitController)
        {
            result.Clear();
            foreach (var unit in GetShipUnits())
            {
                if (unit.unitData.GetData().PowerSlot.Length > 0 && unit.GetBuff<Buff_Corrupt>()==null)
                {
                    result.Add(unit);
                }
            }
            if (result.Count == 0)
            {
                // Returns false when no unit qualifies, so the two-step use does not go on.
                return false;
            }
            UIManager.Instance().ShowPanel<ShipDirPanel>(FilePath.shipDirPanel, UI_Layer.Middle, delegate (ShipDirPanel panel) { panel.Init(result, Do, OnClickPreview); }, false);
        }
        return true;
    }

    public void OnClick()
    {
        SkillTextFlow();
    }
    /// <summary>
    /// Callback chosen in the panel. For example, args[0]=3 without white gives the target
    /// Buff_Corrupt plus two slots of 3, and the buff then keeps it out of later candidate lists.
    /// </summary>
    void Do(ShipUnitController target)
    {
        OnClickTrigger();
        
        target.AddBuff<Buff_Corrupt>();
        if (white)
        {
            target.AddSlotInBattle(1);
            target.AddSlotInBattle(1);
        }
        else
        {
            target.AddSlotInBattle(args[0]);
            target.AddSlotInBattle(args[0]);
        }
        UIManager.Instance().HidePanel(FilePath.shipDirPanel);
    }

    public void OnClickPreview(ShipUnitController target)
    {
        OnClickTriggerPreview();

        target.AddBuffPreview<Buff_Corrupt>();
        if (white)
        {
            target.AddSlotInBattlePreview(1);
            target.AddSlotInBattlePreview(1);
        }
        else
        {
            target.AddSlotInBattlePreview(args[0]);
            target.AddSlotInBattlePreview(args[0]);
        }
    }

    public void OnClickPreview()
    {
    }

    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        result.Clear();
        foreach (var unit in GetShipUnits())
        {
            if (unit.unitData.GetData().PowerSlot.Length > 0 && unit.GetBuff<Buff_Corrupt>() == null)
            {
                result.Add(unit);
            }
        }
        foreach (var unit in result)
        {
            action(unit);
        }
    }

    public void OnUpdater()
    {
        if (buff==null)
        {
            buff = GetBuff<Buff_Use>();
        }
        foreach (var unit in GetShipUnits())
        {
            if (unit.unitData.GetData().PowerSlot.Length > 0 && unit.GetBuff<Buff_Corrupt>() == null)
            {
                // A single qualifying unit is enough to enable use, so the loop stops at the first
                // one.
                buff.useable = true;
                return;
            }
        }
        buff.useable = false;
    }
}
