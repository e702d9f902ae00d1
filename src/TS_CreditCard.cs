
/// <summary>
/// Sets the global creditCard flag while any copy is owned. At the start of a boss battle with
/// negative starCoin, it turns that debt into a DamageMaker on this ship of half the debt, then
/// sets coins to 0.
/// </summary>
public class TS_CreditCard : TreasureSkill, IAdd, IBattleStart
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure == this.itemTreasure)
        {
            Define.defineValue.creditCard = true;
        }
    }

    public void OnBattleStart()
    {
        if (Singleton<BattleManager>.Instance().enemyType == EnemyType.Boss
            && Singleton<WantedManager>.Instance().wantedProcess.starCoin < 0)
        {
            DamageMaker damageMaker = new DamageMaker(shipController, shipController, 
                (int)(-Singleton<WantedManager>.Instance().wantedProcess.starCoin / 2f));
            damageMaker.Damage();
            Singleton<WantedManager>.Instance().wantedProcess.SetCoinWithListener(0);
            Blink();
        }
    }

    public override void OnRemove()
    {
        base.OnRemove();
        //其余相同拥有的先生
        foreach (var item in Singleton<ItemManager>.Instance().treasures)
        {
            // Another treasure with the same ID is still listed, so the flag stays on.
            if (item.dataTreasure.ID == dataTreasure.ID)
            {
                return;
            }
        }
        Define.defineValue.creditCard = false;
    }
}
