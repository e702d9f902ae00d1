/*
 * Keeps the player's unit inventory and treasure list, storing every unit in itemUnits and also in
 * itemCannons when its data Type is 1 or itemSupports otherwise. AddItem and AddTreasure first
 * raise a check event carrying a DynamicValue flag that listeners may set false to veto the
 * addition; accepted entries are claimed, listed and announced through a fixed sequence of events.
 * ToItem and ToCell move units between inventory and ship cells without the check, Claim or sound,
 * and treasure removal detaches the treasure's skill listeners.
 */
using System.Collections.Generic;
using System;
using Tool.Database;

public class ItemManager : Singleton<ItemManager> {

    public List<ItemUnit> itemUnits = new List<ItemUnit>();
    public List<ItemUnit> itemCannons = new List<ItemUnit>();
    public List<ItemUnit> itemSupports = new List<ItemUnit>();

    public List<ItemTreasure> treasures = new List<ItemTreasure>();

    /// <summary>
    /// Shared flag for addItemCheck: reset to true before each raise, then read once listeners have
    /// run.
    /// </summary>
    private DynamicValue<bool> itemCheck = new DynamicValue<bool>(true);
    private DynamicValue<bool> treasureCheck = new DynamicValue<bool>(true);

    /// <summary>
    /// Overloads wrap the data as a ShipUnit item; null data, or an id and level with no data, is
    /// ignored.
    /// </summary>
    public void AddItem(DataShipUnit dataShipUnit) {
        if (dataShipUnit != null) {
            AddItem(new ItemUnit(dataShipUnit, ItemType.ShipUnit));
        }
    }

    public void AddItem(UnitData unitData) {
        if (unitData != null) {
            AddItem(new ItemUnit(unitData, ItemType.ShipUnit));
        }
    }

    public void AddItem(int unitID, int unitLv = 1) {
        var data = UnitData.GetDataShipUnit(unitID, unitLv);
        if (data != null) {
            AddItem(new ItemUnit(data, ItemType.ShipUnit));
        }
    }
    
    /// <summary>
    /// The check event lets listeners cancel the add; if any leaves the flag false nothing is
    /// stored. Accepted units are claimed, added to itemUnits and their type list, then addItemPre,
    /// addItem and addedItem fire in that order, followed by the inventory refresh, itemRefresh and
    /// the pickup sound.
    /// </summary>
    public void AddItem(ItemUnit itemUnit) {
        if (itemUnit != null) {
            itemCheck.Value = true;
            EventCenter.Instance().EventTrigger(EventName.addItemCheck, itemUnit.unitData, itemCheck);
            if (!itemCheck.Value) {
                return;
            }
            
            itemUnit.unitData.Claim();
            itemUnits.Add(itemUnit);
            if (itemUnit.unitData.GetData().Type == 1) {
                itemCannons.Add(itemUnit);
            } else {
                itemSupports.Add(itemUnit);
            }
            EventCenter.Instance().EventTrigger(EventName.addItemPre, itemUnit.unitData);
            EventCenter.Instance().EventTrigger(EventName.addItem, itemUnit.unitData);
            EventCenter.Instance().EventTrigger(EventName.addedItem, itemUnit.unitData);
            EventCenter.Instance().EventTrigger(EventName.refreshInventory);
            EventCenter.Instance().EventTrigger(EventName.itemRefresh, itemUnit);
            
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "GetUnit");
        }
    }
    
    /// <summary>
    /// Returns a unit taken off a ship cell to the inventory under a new ItemUnit wrapper, with no
    /// check event, Claim or add events, so only the inventory views refresh.
    /// </summary>
    public void ToItem(UnitData unitData) {
        if (unitData != null) {
            var itemUnit = new ItemUnit(unitData, ItemType.ShipUnit);
            itemUnits.Add(itemUnit);
            if (itemUnit.unitData.GetData().Type == 1) {
                itemCannons.Add(itemUnit);
            } else {
                itemSupports.Add(itemUnit);
            }
            EventCenter.Instance().EventTrigger(EventName.refreshInventory);
            EventCenter.Instance().EventTrigger(EventName.itemRefresh, itemUnit);
        }
    }

    /// <summary>
    /// Takes a unit out of the inventory when it is equipped; returns false for null or a unit not
    /// in the list. Unlike RemoveItem, removeItem is not raised.
    /// </summary>
    public bool ToCell(ItemUnit itemUnit) {
        if (itemUnit == null) { return false; }
        if (itemUnits.Contains(itemUnit)) {
            itemUnits.Remove(itemUnit);
            if (itemUnit.unitData.GetData().Type == 1) {
                itemCannons.Remove(itemUnit);
            } else {
                itemSupports.Remove(itemUnit);
            }
            EventCenter.Instance().EventTrigger(EventName.refreshInventory);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same list removal as ToCell, but also raises removeItem with the unit's data.
    /// </summary>
    public bool RemoveItem(ItemUnit itemUnit) {
        if (itemUnits.Contains(itemUnit)) {
            itemUnits.Remove(itemUnit);
            if (itemUnit.unitData.GetData().Type == 1) {
                itemCannons.Remove(itemUnit);
            } else {
                itemSupports.Remove(itemUnit);
            }
            EventCenter.Instance().EventTrigger(EventName.refreshInventory);
            EventCenter.Instance().EventTrigger(EventName.removeItem, itemUnit.unitData);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Iterates a copy because RemoveItem changes itemUnits during the loop; each unit raises its
    /// own removeItem event before the final clears.
    /// </summary>
    public void RemoveAllItems() {
        var tempList = new List<ItemUnit>();
        foreach (var item in itemUnits) {
            tempList.Add(item);
        }
        foreach (var item in tempList) {
            RemoveItem(item);
        }
        itemUnits.Clear();
        itemCannons.Clear();
        itemSupports.Clear();
    }

    /// <summary>
    /// Finds the first item wrapping this exact UnitData reference, then removes it as the ItemUnit
    /// overload does; returns false if none matches.
    /// </summary>
    public bool RemoveItem(UnitData data) {
        ItemUnit remove = null;
        foreach (var item in itemUnits) {
            if (item.unitData == data) {
                remove = item;
                break;
            }
        }
        if (remove != null) {
            itemUnits.Remove(remove);
            if (remove.unitData.GetData().Type == 1) {
                itemCannons.Remove(remove);
            } else {
                itemSupports.Remove(remove);
            }
            EventCenter.Instance().EventTrigger(EventName.refreshInventory);
            EventCenter.Instance().EventTrigger(EventName.removeItem, remove.unitData);
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Empties all three lists without raising any events.
    /// </summary>
    public void ClearItem() {
        itemUnits.Clear();
        itemCannons.Clear();
        itemSupports.Clear();
    }
    
    public void AddTreasure(DataTreasure dataTreasure, int num = 1) {
        if (dataTreasure != null) {
            AddTreasure(new ItemTreasure(dataTreasure, ItemType.Treasure));
        }
    }
    
    public void AddTreasure(int id) {
        var dataTreeasure = DataTreasureManager.Instance().GetDataByID(id);
        if (dataTreeasure != null) {
            AddTreasure(new ItemTreasure(dataTreeasure, ItemType.Treasure));
        }
    }
    
    /// <summary>
    /// The treasure check works like the item check. When vetoed, the type named by the treasure's
    /// skill path is created if it implements IAddCancel and told of the cancellation. Accepted
    /// treasures get their skill added before being listed and announced.
    /// </summary>
    public void AddTreasure(ItemTreasure treasure) {
        if (treasure != null) {
            treasureCheck.Value = true;
            EventCenter.Instance().EventTrigger(EventName.addTreasureCheck, treasure, treasureCheck);
            if (!treasureCheck.Value) {
                var objType = Type.GetType(FilePath.GetNameWithPath(treasure.dataTreasure.SkillPath));
                if (typeof(IAddCancel).IsAssignableFrom(objType)) {
                    var addCancel = Activator.CreateInstance(objType) as IAddCancel;
                    if (addCancel == null) { return; }
                    addCancel.OnAddCancel(treasure);
                }
                return;
            }
            treasure.AddSkill();
            treasures.Add(treasure);
            EventCenter.Instance().EventTrigger(EventName.addTreasure, treasure);
            EventCenter.Instance().EventTrigger(EventName.addTreasureAfter, treasure);
            
            Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "GetTreasure");
        }
    }

    /// <summary>
    /// Detaches the skill's init and regular listeners and calls OnRemove before raising
    /// removeTreasure; treasures not in the list are ignored.
    /// </summary>
    public void RemoveTreasure(ItemTreasure treasure) {
        if (treasures.Contains(treasure)) {
            treasures.Remove(treasure);
            if (treasure.skill != null) {
                treasure.skill.RemoveInitListener();
                treasure.skill.RemoveListener();
                treasure.skill.OnRemove();
            }
            EventCenter.Instance().EventTrigger(EventName.removeTreasure);
        }
    }

    public void RemoveTreasure(DataTreasure data) {
        ItemTreasure remove = null;
        foreach (var item in treasures) {
            if (item.dataTreasure == data) {
                remove = item;
                break;
            }
        }
        if (remove != null) {
            treasures.Remove(remove);
            if (remove.skill != null) {
                remove.skill.RemoveInitListener();
                remove.skill.RemoveListener();
                remove.skill.OnRemove();
            }
            EventCenter.Instance().EventTrigger(EventName.removeTreasure);
        }
    }

    /// <summary>
    /// Unlike RemoveTreasure, this detaches skill listeners only: OnRemove is not called and
    /// removeTreasure is not raised.
    /// </summary>
    public void ClearTreasure() {
        foreach (var item in treasures) {
            if (item.skill != null) {
                item.skill.RemoveInitListener();
                item.skill.RemoveListener();
            }
        }
        treasures.Clear();
    }

}
