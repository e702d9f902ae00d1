/*
 * When its treasure is added, it picks a random ship unit whose formatted description passes the
 * keyword check against key_1 through key_7, then adds that unit to the items. No rarity or unit
 * limit is applied, and the random key is built from this class name.
 */
using Tool.Database;
using Lean.Localization;

public class TS_RandomDirUnit : TreasureSkill, IAdd
{

    string key_1 = @"KeyWord/Near";
    string key_2 = @"KeyWord/Back";
    string key_3 = @"KeyWord/Front";
    string key_4 = @"KeyWord/Up";
    string key_5 = @"KeyWord/Down";
    string key_6 = @"KeyWord/UpAndDown";
    string key_7 = @"KeyWord/FrontAndBack";

    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure == this.itemTreasure)
        {
            var target = RandomTypes.RandomByShipUnitByRandomTypeFunc(RandomRareLimit.Null,
                RandomUnitLimit.Null, 0, null, (Tool.Database.DataShipUnit data) =>
                {
                    if (!KeyWord.CheckKeyword(UnitData.FormatDescription(data), key_1, key_2, key_3, key_4, key_5, key_6, key_7))
                    {
                        return false;
                    }
                    return true;
                }
                ,"key_"+GetType().Name);
            // A null result, for example when no unit passes the filter, adds nothing.
            if (target != null)
            {
                ItemManager.Instance().AddItem(target);
            }
        }
    }
}
