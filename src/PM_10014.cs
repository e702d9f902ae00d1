
/// <summary>
/// Comments on every added treasure, choosing the line set by rarity, and on each shop entry.
/// </summary>
public class PM_10014 : PilotMono, IAdd, IEnterShop
{
    protected override void OnInitSay()
    {
        Say("PilotMono/10014/Init_1", "PilotMono/10014/Init_2");
    }

    protected override void WaitNoInput()
    {
        Say("PilotMono/10014/Idle_1", "PilotMono/10014/Idle_2", "PilotMono/10014/Idle_3");
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        // Rare 0 or 1 gives one of three lines and returns. Every other value, including 2, falls
        // through to GetTreasure_4 or GetTreasure_5.
        if (itemTreasure.dataTreasure.Rare == 0 | itemTreasure.dataTreasure.Rare == 1)
        {
            Say("PilotMono/10014/GetTreasure_1", "PilotMono/10014/GetTreasure_2","PilotMono/10014/GetTreasure_3");
            return;
        }

        Say("PilotMono/10014/GetTreasure_4", "PilotMono/10014/GetTreasure_5");
    }

    public void OnEnterShop()
    {
        Say("PilotMono/10014/EnterShop_1", "PilotMono/10014/EnterShop_2");
    }
}
