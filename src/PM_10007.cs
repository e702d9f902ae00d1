
/// <summary>
/// Reacts to shield gains outside battle and to listed treasures and units. Init adds a
/// shieldMaxAdd listener after the base setup, and RemoveNormalSkill drops it. The base
/// RemoveListener calls RemoveNormalSkill, so this listener goes together with the others.
/// </summary>
public class PM_10007 : PilotMono, IAdd, IAddAUnit
{
    public override void Init(PlayerPilotData playerPilotData, ShipData shipData)
    {
        base.Init(playerPilotData, shipData);

        Singleton<EventCenter>.Instance().AddEventListener<ShipData, int>(EventName.shieldMaxAdd, ShieldAdd);
    }

    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();

        Singleton<EventCenter>.Instance().RemoveEventListener<ShipData, int>(EventName.shieldMaxAdd, ShieldAdd);
    }

    protected override void OnInitSay()
    {
        Say("PilotMono/10007/Init_1", "PilotMono/10007/Init_2");
    }

    protected override void WaitNoInput()
    {
        Say("PilotMono/10007/Idle_1", "PilotMono/10007/Idle_2", "PilotMono/10007/Idle_3");
    }

    private void ShieldAdd(ShipData shipData, int num)
    {
        // Only positive increases outside battle count. A num of 0 or less, or any gain while
        // BattleManager reports inBattle, says nothing.
        if(num > 0 && !Singleton<BattleManager>.Instance().inBattle)
        {
            Say("PilotMono/10007/GetShield_1", "PilotMono/10007/GetShield_2");
        }
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        // Five treasure IDs share GetTreasure, and any other treasure is ignored.
        if(itemTreasure.treasureID == 701||
            itemTreasure.treasureID == 3013||
            itemTreasure.treasureID == 702||
            itemTreasure.treasureID == 706||
            itemTreasure.treasureID == 1605)
        {
            Say("PilotMono/10007/GetTreasure");
        }
    }

    public void OnAddAUnit(UnitData unitData)
    {
        // Six unit IDs share GetUnit, and any other unit is ignored.
        if(unitData.id == 15001||
            unitData.id == 15002 ||
            unitData.id == 15003 ||
            unitData.id == 15801 ||
            unitData.id == 15802 ||
            unitData.id == 15803)
        {
            Say("PilotMono/10007/GetUnit");
        }
    }
}
