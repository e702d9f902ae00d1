
/// <summary>
/// Speaks on large single coin gains and on the bounty event with id 300.
/// </summary>
public class PM_10011 : PilotMono, IAddCoin, IEventBountyStart
{
    protected override void OnInitSay()
    {
        Say("PilotMono/10011/Init_1", "PilotMono/10011/Init_2");
    }

    protected override void WaitNoInput()
    {
        Say("PilotMono/10011/Idle_1", "PilotMono/10011/Idle_2", "PilotMono/10011/Idle_3");
    }

    public void OnAddCoin(int addNum)
    {
        // The test is per gain and does not add up gains: a gain of 10 speaks, but two gains of 5
        // do not.
        if (addNum >= 8)
        {
            Say("PilotMono/10011/GetCoin_1", "PilotMono/10011/GetCoin_2");
        }
    }

    public void OnEventBountyStart(int id)
    {
        if (id == 300)
        {
            Say("PilotMono/10011/TriggerSupport_1", "PilotMono/10011/TriggerSupport_2", "PilotMono/10011/TriggerSupport_3");
        }
    }
}
