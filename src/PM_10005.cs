
/// <summary>
/// Plays lines when certain units and treasures are added and when one unit is removed. Unit IDs
/// 12004 and 11820 and treasure 1003 share the GetUnitOrTreasure key.
/// </summary>
public class PM_10005 : PilotMono, IAdd, IAddAUnit, IRemoveAUnit
{
    protected override void OnInitSay()
    {
        Say("PilotMono/10005/Init_1", "PilotMono/10005/Init_2");
    }

    protected override void WaitNoInput()
    {
        Say("PilotMono/10005/Idle_1", "PilotMono/10005/Idle_2", "PilotMono/10005/Idle_3");
    }

    public void OnAddAUnit(UnitData unitData)
    {
        if (unitData.id == 12004 ||
            unitData.id == 11820)
        {
            Say("PilotMono/10005/GetUnitOrTreasure");
        }
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        // 1003 returns after its line, so only 5018 reaches GetTreasure, and other IDs say
        // nothing.
        if(itemTreasure.treasureID == 1003)
        {
            Say("PilotMono/10005/GetUnitOrTreasure");
            return;
        }

        if(itemTreasure.treasureID == 5018)
        {
            Say("PilotMono/10005/GetTreasure");
        }
    }

    public void OnRemoveAUnit(UnitData unitData)
    {
        // Only the removal of unit 80803 speaks.
        if(unitData.id == 80803)
        {
            Say("PilotMono/10005/RemoveUnit");
        }
    }
}
