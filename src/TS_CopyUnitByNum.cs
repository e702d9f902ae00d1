/// <summary>
/// When this treasure is added, draws args[0] random units keyed by the class name and adds a clone
/// of each to the items. A draw that returns null is skipped and not retried.
/// </summary>
public class TS_CopyUnitByNum : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure == this.itemTreasure)
        {
            for (int i = 0; i < args[0]; i++)
            {
                UnitData unitRandom = OptionContent.GetRandomUnit(null, "key_" + GetType().Name);
                if (unitRandom != null)
                {
                    var unit = Utils.UtilsClass.Clone(unitRandom);
                    Singleton<ItemManager>.Instance().AddItem(unit);
                }
            }
        }
    }
}
