/// <summary>
/// On each shop entry, adds args[0] coins and adds them to count.
/// </summary>
public class TS_EnterShopCoin : TreasureSkill, IEnterShop
{
    public void OnEnterShop()
    {
        Singleton<WantedManager>.Instance().wantedProcess.AddCoin(args[0]);
        count.Value += args[0];
        Blink();
    }
}
