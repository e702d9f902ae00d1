
/// <summary>
/// Speaks for one treasure ID and for every added unit whose data has Rare 2.
/// </summary>
public class PM_10008 : PilotMono,IAdd, IAddAUnit
{
    protected override void OnInitSay()
    {
        Say("PilotMono/10008/Init_1", "PilotMono/10008/Init_2");
    }

    protected override void WaitNoInput()
    {
        Say("PilotMono/10008/Idle_1", "PilotMono/10008/Idle_2", "PilotMono/10008/Idle_3");
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure.treasureID == 5005)
        {
            Say("PilotMono/10008/GetTreasure");
        }
    }

    public void OnAddAUnit(UnitData unitData)
    {
        // Rarity comes from GetData() and not from the id, so any unit with Rare 2 matches.
        if (unitData.GetData().Rare == 2)
        {
            Say("PilotMono/10008/GetUnit_1", "PilotMono/10008/GetUnit_2", "PilotMono/10008/GetUnit_3");
        }
    }
}
