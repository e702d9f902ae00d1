/// <summary>
/// Gives args[0] coins whenever an event ends or a bounty event finishes, and adds the same amount
/// to its own tally.
/// </summary>
public class TS_VacationEventOverCoin : TreasureSkill, IEventOver, IBountyEventFinished
{
    public void OnBountyEventFinished()
    {
        Singleton<WantedManager>.Instance().wantedProcess.AddCoin(args[0]);
        count.Value += args[0];
        Blink();
    }

    public void OnEventOver()
    {
        Singleton<WantedManager>.Instance().wantedProcess.AddCoin(args[0]);
        count.Value += args[0];
        Blink();
    }
}
