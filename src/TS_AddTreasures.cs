/// <summary>
/// When this treasure is added, adds one treasure for each ID in args, in order.
/// </summary>
public class TS_AddTreasures : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure == this.itemTreasure)
        {
            for (int i = 0; i < args.Count; i++)
                Singleton<ItemManager>.Instance().AddTreasure(args[i]);
        }
    }
}
