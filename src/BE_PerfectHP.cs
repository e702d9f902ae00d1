/*
 * Records hull HP at init in num and compares current HP against it: lower HP marks the event
 * failed, otherwise it is normal. This is rechecked after every clear-load, damage hook and heal
 * event. At battle end, HP at or above the recorded value passes args[0] to SetMaxHP_Normal.
 */
using static Define;

/// <summary>
/// 现在不损坏的话，战斗结束获得本场战斗额外的耐久上限
/// </summary>
public class BE_PerfectHP : BattleEventSkill, IBattleEnd, IClearLoadEnd, IHPDamaged
{
    public override void Init(Tool.Database.DataBattleEvent dataBattleEvent, ShipData shipData, ShipController shipController)
    {
        base.Init(dataBattleEvent, shipData, shipController);
        // This is set after base.Init so shipData is assigned. For example, with 20 recorded,
        // damage down to 17 fails the event, healing back to 20 returns it to normal, and the
        // battle-end reward still applies.
        num.Value = shipData.currentHP;
    }

    public void OnBattleEnd()
    {
        if(shipData.currentHP >= num.Value)
        {
            shipData.SetMaxHP_Normal(args[0]);
        }
    }
    
    public void OnClearLoadEnd()
    {
        if(shipData.currentHP < num.Value)
        {
            SetFail();
        }
        else
        {
            SetNormal();
        }
    }

    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        Singleton<EventCenter>.Instance().AddEventListener<ShipData, int>(EventName.hpHealed, OnHPHeal);
    }
    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipData, int>(EventName.hpHealed, OnHPHeal);
    }

    public void OnHPDamaged(ShipData shipData, DynamicValue<int> value)
    {
        OnClearLoadEnd();
    }

    public void OnHPDamagedPreview(ShipData shipData, DynamicValue<int> value)
    {
    }

    public void OnHPHeal(ShipData shipData, int value)
    {
        OnClearLoadEnd();
    }
}
