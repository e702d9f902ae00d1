
/// <summary>
/// Tracks star coins against a rising threshold held in count, which Init sets to 50 after the base
/// setup. Each OnAddCoin that finds starCoin at or above the threshold raises it by 20 and says
/// GetCoin.
/// </summary>
public class PM_10004 : PilotMono, IEnterShop, IAddCoin, IAdd
{
    public override void Init(PlayerPilotData playerPilotData, ShipData shipData)
    {
        base.Init(playerPilotData, shipData);
        count = 50;
    }

    protected override void OnInitSay()
    {
        Say("PilotMono/10004/Init_1", "PilotMono/10004/Init_2");
    }

    protected override void WaitNoInput()
    {
        Say("PilotMono/10004/Idle_1", "PilotMono/10004/Idle_2", "PilotMono/10004/Idle_3");
    }

    public void OnEnterShop()
    {
        Say("PilotMono/10004/EnterShop_1", "PilotMono/10004/EnterShop_2", "PilotMono/10004/EnterShop_3");
    }

    public void OnAddCoin(int addNum)
    {
        // The threshold moves one step per call. If starCoin jumps from 40 to 120, count rises
        // only from 50 to 70, so the next coin gain speaks again. count also rises when SayBase
        // drops the line.
        if (Singleton<WantedManager>.Instance().wantedProcess.starCoin >= count)
        {
            count += 20;
            Say("PilotMono/10004/GetCoin");
        }
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure.treasureID == 5002)
        {
            Say("PilotMono/10004/GetTreasure");
        }
    }
}
