
/// <summary>
/// Speaks a pilot line when a treasure or unit with one of the listed IDs is added, along with the
/// usual init and idle lines.
/// </summary>
public class PM_10002 : PilotMono, IAdd, IAddAUnit
{
    protected override void OnInitSay()
    {
        Say("PilotMono/10002/Init_1", "PilotMono/10002/Init_2");
    }

    protected override void WaitNoInput()
    {
        Say("PilotMono/10002/Idle_1", "PilotMono/10002/Idle_2", "PilotMono/10002/Idle_3");
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        if(itemTreasure.treasureID == 2201||
            itemTreasure.treasureID == 2007)
        {
            Say("PilotMono/10002/GetTreasure");
        }
    }

    public void OnAddAUnit(UnitData unitData)
    {
        // Unit IDs are matched one by one, and any of the six gives GetUnit.
        if(unitData.id == 12008||
            unitData.id == 12806||
            unitData.id == 12010||
            unitData.id == 24002||
            unitData.id == 22010||
            unitData.id == 32008)
        {
            Say("PilotMono/10002/GetUnit");
        }
    }
}
