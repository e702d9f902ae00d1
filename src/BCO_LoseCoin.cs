/*
 * Spends args[0] star coins from the wanted process. While an instance is active, a static marker
 * stops the option from being offered again. AddListener sets the marker and OnBattleClear clears
 * it. Check fails when coins are short or the marker is set.
 */
using Lean.Localization;

public class BCO_LoseCoin : BattleChoiceOption
{
    /// <summary>
    /// Static, so it is shared by every instance of this option.
    /// </summary>
    static BCO_LoseCoin sign;
    public override bool Check()
    {
        if (args[0] > Singleton<WantedManager>.Instance().wantedProcess.starCoin)
        {
            return false;
        }
        if (sign != null)
        {
            return false;
        }
        return true;
    }

    public override void Do()
    {
        Singleton<WantedManager>.Instance().wantedProcess.CostCoin(args[0]);
        AddListener();
    }

    public override void AddListener()
    {
        base.AddListener();
        sign = this;
    }

    public override void OnBattleClear()
    {
        base.OnBattleClear();
        sign = null;
    }
}
