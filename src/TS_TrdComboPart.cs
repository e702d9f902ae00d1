/*
 * When this treasure is added, finds the current pilot's talents whose ID equals args[0] and takes
 * the talent's count value as its level. The level and the ship's save data ID together pick one
 * AddItem call. Three save data IDs each have their own table for levels 0 to 5, and some entries
 * pass 2 as a second argument. Any other save data ID, or a level outside 0 to 5, adds nothing.
 */
using UnityEngine;

public class TS_TrdComboPart : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure == this.itemTreasure)
        {
            // Each talent entry with a matching ID runs its own AddItem call, so two matching
            // entries would each add an item.
            foreach (var talent in Singleton<ShipDatasManager>.Instance().currentPilotData.talentSkills)
            {
                if (talent.dataTalent.ID == args[0])
                {
                    // Example: level 2 with save data ID 88 reaches the AddItem(33807) branch, and
                    // level 3 with save data ID 77 reaches AddItem(21020).
                    var level = talent.count.Value;
                    // The three ID checks are separate if statements, and a save data ID can match
                    // only one of them, so at most one table runs for each talent.
                    if (shipData.GetSaveDataID() == 7)
                    {
                        if (level == 0)
                        {
                            Singleton<ItemManager>.Instance().AddItem(11015);
                        }
                        if (level == 1)
                        {
                            Singleton<ItemManager>.Instance().AddItem(12007);
                        }
                        if (level == 2)
                        {
                            Singleton<ItemManager>.Instance().AddItem(12806);
                        }
                        if (level == 3)
                        {
                            Singleton<ItemManager>.Instance().AddItem(13006);
                        }
                        if (level == 4)
                        {
                            Singleton<ItemManager>.Instance().AddItem(15003);
                        }
                        if (level == 5)
                        {
                            Singleton<ItemManager>.Instance().AddItem(14805);
                        }
                    }
                    if (shipData.GetSaveDataID() == 77)
                    {
                        if (level == 0)
                        {
                            Singleton<ItemManager>.Instance().AddItem(23804);
                        }
                        if (level == 1)
                        {
                            Singleton<ItemManager>.Instance().AddItem(21846,2);
                        }
                        if (level == 2)
                        {
                            Singleton<ItemManager>.Instance().AddItem(22003,2);
                        }
                        if (level == 3)
                        {
                            Singleton<ItemManager>.Instance().AddItem(21020);
                        }
                        if (level == 4)
                        {
                            Singleton<ItemManager>.Instance().AddItem(22018,2);
                        }
                        if (level == 5)
                        {
                            Singleton<ItemManager>.Instance().AddItem(21816);
                        }
                    }
                    if (shipData.GetSaveDataID() == 88)
                    {
                        if (level == 0)
                        {
                            Singleton<ItemManager>.Instance().AddItem(32008, 2);
                        }
                        if (level == 1)
                        {
                            Singleton<ItemManager>.Instance().AddItem(34007);
                        }
                        if (level == 2)
                        {
                            Singleton<ItemManager>.Instance().AddItem(33807);
                        }
                        if (level == 3)
                        {
                            Singleton<ItemManager>.Instance().AddItem(31039, 2);
                        }
                        if (level == 4)
                        {
                            Singleton<ItemManager>.Instance().AddItem(35004, 2);
                        }
                        if (level == 5)
                        {
                            Singleton<ItemManager>.Instance().AddItem(34809);
                        }
                    }
                }
            }
        }
    }
}
