/*
 * When its own treasure is added, it gives one random treasure limited by OnlyRare_3, using a
 * random key built from this class name.
 */
using Tool.Database;


public class TS_RandomTalent : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (this.itemTreasure == itemTreasure)
        {
            ItemManager.Instance().AddTreasure(RandomTypes.RandomByTreasureByRandomType(RandomRareLimit.OnlyRare_3, null, "key_" + GetType().Name), 1);
        }
    }
}
