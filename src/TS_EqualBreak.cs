/// <summary>
/// Sets the global equalBreak flag when this treasure is added. On removal it clears the flag only
/// when no other owned treasure shares its ID.
/// </summary>
public class TS_EqualBreak : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (this.itemTreasure == itemTreasure)
        {
            Define.defineValue.equalBreak = true;
        }
    }

    public override void OnRemove()
    {
        base.OnRemove();
        //其余相同拥有的先生
        foreach (var item in Singleton<ItemManager>.Instance().treasures)
        {
            if (item.dataTreasure.ID == dataTreasure.ID)
            {
                return;
            }
        }
        Define.defineValue.equalBreak = false;
    }
}
