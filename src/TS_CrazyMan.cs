//随机1个炮台单位，附赠3个瑕疵（人员）
//Crazy Man
public class TS_CrazyMan : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure == this.itemTreasure)
        {
            // Picks a random cannon unit with no rarity limit. If one is found, it gets args[0]
            // AddPowerAdded refit entries before joining the items; if none is found, nothing is
            // added.
            var data = RandomTypes.RandomByShipUnitByRandomType(RandomRareLimit.Null, RandomUnitLimit.Cannon, 0, null, "key_" + GetType().Name);
            if (data != null)
            {
                for (int i = 0; i < args[0]; i++)
                {
                    data.slotRefitTypes.Add(SlotRefitType.AddPowerAdded);
                }
                Singleton<ItemManager>.Instance().AddItem(data);
            }
        }
    }
}
