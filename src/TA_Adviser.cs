/*
 * Grants a random pair of items once, when the process is initialized. One roll picks one of six
 * pairs, and the ship's save data ID picks which table of pairs applies. The roll is also written
 * to the talent's count, whose callback from TalentSkill.Init copies it into the saved Talent, and
 * then the slot is flashed. Save data IDs other than the three checked here still get the roll
 * stored and the blink, but no items.
 */
using UnityEngine;
using Tool.Database;
using Utils;

public class TA_Adviser : TalentSkill, IProcessInited
{
    public void OnProcessInited()
    {
        // The roll is drawn under a key built from the runtime class name, so a subclass would
        // draw under its own key. The branches below handle rolls 0 through 5; any other value
        // falls through every branch and adds nothing.
        var count = UtilsClass.RandomRange(0, 6, "key_" + GetType().Name);
        // Stored before any item is added, so the count holds the roll even when no table matches.
        this.count.Value = count;
        Blink();
        // Each table maps a roll to two AddItem calls, each with an item ID and a quantity. For
        // example, a roll of 1 under this ID adds one each of 11803 and 11802.
        if (shipData.GetSaveDataID() == 7)
        {
            if (count == 0)
            {
                ItemManager.Instance().AddItem(11006, 1);
                ItemManager.Instance().AddItem(11808, 1);
            }
            else if (count == 1)
            {
                ItemManager.Instance().AddItem(11803, 1);
                ItemManager.Instance().AddItem(11802, 1);
            }
            else if (count == 2)
            {
                ItemManager.Instance().AddItem(12801, 1);
                ItemManager.Instance().AddItem(11014, 1);
            }
            else if (count == 3)
            {
                ItemManager.Instance().AddItem(11809, 1);
                ItemManager.Instance().AddItem(12004, 1);
            }
            else if (count == 4)
            {
                ItemManager.Instance().AddItem(15001, 1);
                ItemManager.Instance().AddItem(15802, 1);
            }
            else if (count == 5)
            {
                ItemManager.Instance().AddItem(12803, 1);
                ItemManager.Instance().AddItem(12010, 1);
            }
        }
        else if (shipData.GetSaveDataID() == 77)
        {
            // Some entries in this table add two of an item. For example, a roll of 1 adds one
            // 21858 and two 21859.
            if (count == 0)
            {
                ItemManager.Instance().AddItem(23004, 1);
                ItemManager.Instance().AddItem(23005, 1);
            }
            else if (count == 1)
            {
                ItemManager.Instance().AddItem(21858, 1);
                ItemManager.Instance().AddItem(21859, 2);
            }
            else if (count == 2)
            {
                ItemManager.Instance().AddItem(22003, 1);
                ItemManager.Instance().AddItem(21855, 2);
            }
            else if (count == 3)
            {
                ItemManager.Instance().AddItem(21802, 1);
                ItemManager.Instance().AddItem(21010, 1);
            }
            else if (count == 4)
            {
                ItemManager.Instance().AddItem(22802, 2);
                ItemManager.Instance().AddItem(21839, 1);
            }
            else if (count == 5)
            {
                ItemManager.Instance().AddItem(21004, 1);
                ItemManager.Instance().AddItem(21807, 2);
            }
        }
        else if (shipData.GetSaveDataID() == 88)
        {
            // Last table; as in the one above, some rolls add a quantity of two.
            if (count == 0)
            {
                ItemManager.Instance().AddItem(32803, 1);
                ItemManager.Instance().AddItem(31021, 1);
            }
            else if (count == 1)
            {
                ItemManager.Instance().AddItem(35801, 2);
                ItemManager.Instance().AddItem(31019, 1);
            }
            else if (count == 2)
            {
                ItemManager.Instance().AddItem(31806, 2);
                ItemManager.Instance().AddItem(33005, 1);
            }
            else if (count == 3)
            {
                ItemManager.Instance().AddItem(31040, 1);
                ItemManager.Instance().AddItem(33808, 1);
            }
            else if (count == 4)
            {
                ItemManager.Instance().AddItem(35001, 1);
                ItemManager.Instance().AddItem(35805, 1);
            }
            else if (count == 5)
            {
                ItemManager.Instance().AddItem(31014, 1);
                ItemManager.Instance().AddItem(31029, 1);
            }
        }
    }
}
