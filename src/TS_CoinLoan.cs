/// <summary>
/// Grants args[0] coins when this treasure is added. At each new area during the last big phase it
/// charges args[0] back, and clears all coins instead when CostCoin reports it could not pay.
/// </summary>
public class TS_CoinLoan : TreasureSkill, IAdd, IProcessNewArea
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (this.itemTreasure != itemTreasure)
        {
            return;
        }
        Singleton<WantedManager>.Instance().wantedProcess.AddCoin(args[0]);
    }

    public void OnProcessNewArea()
    {
        if (Singleton<WantedManager>.Instance().wantedProcess.wantedPhases.IsLastBigPhases())
        {
            if (!Singleton<WantedManager>.Instance().wantedProcess.CostCoin(args[0]))
            {
                Singleton<WantedManager>.Instance().wantedProcess.ClearCoin();
            }
            Blink();
        }
    }
}
