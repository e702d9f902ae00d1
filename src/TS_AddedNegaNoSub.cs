/// <summary>
/// Sets the global addedNegaNoSub flag when this treasure is added. On removal the flag is cleared
/// only if no treasure in the item manager shares this treasure's data ID.
/// </summary>
public class TS_AddedNegaNoSub : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (this.itemTreasure == itemTreasure)
        {
            Define.defineValue.addedNegaNoSub = true;
        }
    }

    public override void OnRemove()
    {
        base.OnRemove();
        foreach (ItemTreasure i in Singleton<ItemManager>.Instance().treasures)
        {
            if (i.dataTreasure.ID == dataTreasure.ID)
            {
                return;
            }
        }
        Define.defineValue.addedNegaNoSub = false;
    }
}
