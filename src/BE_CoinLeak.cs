/*
 * Counts damage dealt to the opposing ship while the round is below 2, adds the same amount as
 * coin to the wanted process, and shows the running total from num on the event panel. The panel
 * closes from round 3's turn init.
 */
using Lean.Localization;
using static Define;

/// <summary>
/// 漏财 第一回合对敌方造成的伤害转为金钱
/// </summary>
public class BE_CoinLeak : BattleEventSkill , IHPDamaged, IPlayerTurnInit
{
    public override float ShowPanel()
    {
        float fl = base.ShowPanel();
        RefreshInfo(string.Format(LeanLocalization.GetTranslationText(dataBattleEvent.ExtraInfo), num.Value));
        return fl;
    }

    public void OnHPDamaged(ShipData shipData, DynamicValue<int> value)
    {
        if (Singleton<BattleManager>.Instance().round >= 2) return;

        //只有对方伤害有效
        if (shipData == this.shipData) return;

        // Zero or negative damage is ignored. For example, hits of 5 and 3 give num 8 and 8 coins.
        if (value.Value <= 0) return;

        num.Value += value.Value;
        RefreshInfo(string.Format(LeanLocalization.GetTranslationText(dataBattleEvent.ExtraInfo), num.Value));
        Singleton<WantedManager>.Instance().wantedProcess.AddCoin(value.Value);
        Blink();
    }

    public void OnHPDamagedPreview(ShipData shipData, DynamicValue<int> value)
    {
    }

    public void OnPlayerTurnInit()
    {
        if (Singleton<BattleManager>.Instance().round > 2)
        {
            SetOver();
        }
    }
}
