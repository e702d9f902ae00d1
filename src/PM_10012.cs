
/// <summary>
/// Speaks on treasures whose data has a nonzero OnlyTalent and on single coin gains of 10 or more.
/// </summary>
public class PM_10012 : PilotMono, IAdd, IAddCoin
{
    protected override void OnInitSay()
    {
        Say("PilotMono/10012/Init_1", "PilotMono/10012/Init_2");
    }

    protected override void WaitNoInput()
    {
        Say("PilotMono/10012/Idle_1", "PilotMono/10012/Idle_2", "PilotMono/10012/Idle_3");
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        // Any nonzero OnlyTalent matches, and the value itself is not used.
        if (itemTreasure.dataTreasure.OnlyTalent != 0)
        {
            Say("PilotMono/10012/GetTreasure");
        }
    }

    public void OnAddCoin(int addNum)
    {
        if (addNum >= 10)
        {
            Say("PilotMono/10012/AddCoin");
        }
    }
}
