
/// <summary>
/// Speaks when treasure 5021 is added and on each shop entry, where Say picks one of three keys.
/// </summary>
public class PM_10017 : PilotMono, IAdd, IEnterShop
{
    protected override void OnInitSay()
    {
        Say("PilotMono/10017/Init_1", "PilotMono/10017/Init_2");
    }

    protected override void WaitNoInput()
    {
        Say("PilotMono/10017/Idle_1", "PilotMono/10017/Idle_2", "PilotMono/10017/Idle_3");
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        if(itemTreasure.treasureID == 5021)
        {
            Say("PilotMono/10017/GetTreasure");
        }
    }

    public void OnEnterShop()
    {
        Say("PilotMono/10017/EnterShop_1", "PilotMono/10017/EnterShop_2", "PilotMono/10017/EnterShop_3");
    }
}
