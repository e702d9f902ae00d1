/*
 * When this treasure is added, looks up ship unit data from args[0] and args[1] and adds it as an
 * item. It does nothing if the lookup returns null.
 */
using Tool.Database;

public class TS_AddUnit : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure == this.itemTreasure)
        {
            DataShipUnit dataShipUnit = UnitData.GetDataShipUnit(args[0], args[1]);
            if(dataShipUnit != null)
            Singleton<ItemManager>.Instance().AddItem(dataShipUnit);
        }
    }
}
