/*
 * Gives one pilot fixed opening and idle lines. It also reacts to four things: max-HP increases,
 * treasure 5059, unit 15001, and the first initialisation of a wanted process against enemy 907.
 * The maxHPAdd and wantedFirstInit listeners are added and removed together with the normal skill.
 * Treasure and unit reactions come through IAdd and IAddAUnit.
 */
using UnityEngine;
using DG.Tweening;
using DG;

public class PM_10054 : PilotMono, IAdd, IAddAUnit
{
    protected override void OnInitSay()
    {
        Say("PilotMono/10054/Init_1" , "PilotMono/10054/Init_2");
    }
    protected override void WaitNoInput()
    {
        Say("PilotMono/10054/Idle_1", "PilotMono/10054/Idle_2","PilotMono/10054/Idle_3");
    }
    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        Singleton<EventCenter>.Instance().AddEventListener<ShipData, int>(EventName.maxHPAdd, MaxHPAdd);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.wantedFirstInit, WantedInit);
    }

    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipData, int>(EventName.maxHPAdd, MaxHPAdd);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.wantedFirstInit, WantedInit);
    }
    private void MaxHPAdd(ShipData shipData, int add)
    {
        // Gains of 1 or less, including zero or negative values, are skipped. A gain of 2 or more
        // speaks.
        if(add <= 1)
        {
            return;
        }
        Say("PilotMono/10054/GetMaxHp_1" , "PilotMono/10054/GetMaxHp_2");
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure.treasureID == 5059)
        {
            Say("PilotMono/10054/GetTreasure");
        }
    }
    private void Switch()
    {
        Say("PilotMono/10053/Switch_1","PilotMono/10053/Switch_2");
    }

    public void OnAddAUnit(UnitData unitData)
    {
        if(unitData.id == 15001)
        {
            Say("PilotMono/10054/GetTreasure");
        }
    }

    private void WantedInit()
    {
        // The null check runs first, so enemyData is only read when a current wanted entry exists.
        // Then only enemy ID 907 speaks.
        if(Singleton<WantedManager>.Instance().wantedProcess.currentWanted != null && Singleton<WantedManager>.Instance().wantedProcess.currentWanted.enemyData.ID == 907)
        {
            Say("PilotMono/10054/Wanted");
        }
    }
}
