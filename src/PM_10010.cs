
/// <summary>
/// Speaks when one of the listed treasures or units is added, along with the init and idle lines.
/// </summary>
public class PM_10010 : PilotMono, IAdd, IAddAUnit
{
    protected override void OnInitSay()
    {
        Say("PilotMono/10010/Init_1", "PilotMono/10010/Init_2");
    }

    protected override void WaitNoInput()
    {
        Say("PilotMono/10010/Idle_1", "PilotMono/10010/Idle_2", "PilotMono/10010/Idle_3");
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        // Six treasure IDs share GetTreasure, and any other treasure passes without a line.
        if(itemTreasure.treasureID == 901||
            itemTreasure.treasureID == 902||
            itemTreasure.treasureID == 903||
            itemTreasure.treasureID == 904||
            itemTreasure.treasureID == 917||
            itemTreasure.treasureID == 914)
        {
            Say("PilotMono/10010/GetTreasure");
        }
    }

    public void OnAddAUnit(UnitData unitData)
    {
        // Nine unit IDs share GetUnit. The ID is matched directly, so rarity or type plays no
        // part.
        if (unitData.id == 12003||unitData.id == 12009||
            unitData.id == 12801||unitData.id == 12803||
            unitData.id == 12806||unitData.id == 22002||
            unitData.id == 22016||unitData.id == 24002||
            unitData.id == 80802)
        {
            Say("PilotMono/10010/GetUnit");
        }
    }
}
