/*
 * Implements item-bound skills that each derive from TreasureSkill and respond to the hooks they
 * implement, such as moves, power loads, created energy, battle and turn phases, and being added
 * as an item. Some skills instead subscribe to EventCenter events in InitBattleSkill and remove
 * the same handlers in RemoveBattleSkill. Many hooks come in pairs. The real call changes counters
 * or ship state, loads power or deals damage, and then Blinks. Its Preview twin works on separate
 * fields such as numPreview, countPreview and preview lists, and calls LoadPowerPreview or
 * SignDamagePreview, so a preview never uses up the real state. Each OnAdd acts only when the
 * ItemTreasure passed in is the skill's own. The range-effect methods only pass the affected units
 * or cells to a caller-supplied action.
 */
using Febucci.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using Tool.Database;
using UnityEngine;
using Random = System.Random;
using DG.Tweening;

/// <summary>
/// Gives every cannon one PowerAdded point the first time a ship on this skill's side moves in a
/// battle. num works as a once-per-battle flag.
/// </summary>
public class TS_FirstMovePowerAdded : TreasureSkill, IMove, IBattleStart,IRangeEffectUnit
{
    public void OnBattleStart()
    {
        // Clears the flag at battle start so the bonus can fire again in the next battle.
        // numPreview is not reset here.
        num.Value = 0;
    }

    public void OnMove(ShipController shipController,int y)
    {
        // IsSameFlag filters out moves by the other side. num.Value == 0 means the bonus has not
        // fired yet this battle.
        if(IsSameFlag(shipController)&& num.Value == 0)
        {
            // The flag is set before the loop, so a second move in the same battle skips the
            // bonus.
            num.Value = 1;
            foreach(var item in GetShipCannons())
            {
                item.LoadPower(new PowerData(PowerDataType.PowerAdded, 1));
            }
        }
    }
    /// <summary>
    /// Uses numPreview instead of num, so showing a preview never spends the real once-per-battle
    /// flag.
    /// </summary>
    public void OnMovePreview(ShipController shipController, int y)
    {
        if (IsSameFlag(shipController) && numPreview.Value == 0)
        {
            numPreview.Value = 1;
            foreach (var item in GetShipCannons())
            {
                item.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, 1));
            }
        }
    }
    /// <summary>
    /// Reports the ship's cannons as the affected range by passing each one to the caller's action.
    /// </summary>
    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var item in GetShipCannons())
        {
            action(item);
        }
    }
}

/// <summary>
/// Sums break damage dealt to ships not on this skill's side during a turn. When the turn
/// calculation ends with a total of 3 or more, it calls CreatePower and Blinks.
/// </summary>
public class TS_FullBreakGenerate : TreasureSkill, IPlayerTurnInit
{
    /// <summary>
    /// Running total of breakHurt amounts from the opposing side. It is reset at player turn init
    /// and after every turn calculation.
    /// </summary>
    private int caculate;
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();

        // Both listeners are added here and removed with the same event names and handlers in
        // RemoveBattleSkill. The two lists must stay matched.
        Singleton<EventCenter>.Instance().AddEventListener(EventName.turnCaculateEndAfter, OnTurnCaculateEndAfter);
        Singleton<EventCenter>.Instance().AddEventListener<ShipController, int>(EventName.breakHurt, BreakHurt);
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();

        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.turnCaculateEndAfter, OnTurnCaculateEndAfter);
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipController, int>(EventName.breakHurt, BreakHurt);
    }

    private void BreakHurt(ShipController shipController, int num)
    {
        // Break damage on this skill's own side returns early, so only the opposing ship's amounts
        // are summed.
        if (IsSameFlag(shipController))
        {
            return;
        }
        // Example: breaks of 1 and then 2 in one turn make caculate 3, which meets the threshold
        // below.
        caculate += num;
    }

    public void OnPlayerTurnInit()
    {
        caculate = 0;
    }
    public void OnTurnCaculateEndAfter()
    {
        // The threshold is the fixed value 3, not an args entry.
        if (caculate >= 3)
        {
            CreatePower();
            Blink();
        }
            // The total is reset whether or not the threshold was reached, so it never carries
            // over into the next turn.
            caculate = 0;
    }
}

/// <summary>
/// When this treasure is added while the shop panel is open and active, calls GetAllUnit on that
/// panel. Otherwise nothing happens.
/// </summary>
public class TS_GetAllShopUnit : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        // OnAdd is called with whichever treasure was added, so only the instance that owns this
        // skill goes on.
        if(this.itemTreasure != itemTreasure)
        {
            return;
        }

        ShopPanel shopPanel = Singleton<UIManager>.Instance().GetPanel<ShopPanel>(FilePath.shopPanel);
        // A null panel and a panel that exists but is inactive in the hierarchy are both skipped.
        if (shopPanel != null && shopPanel.gameObject.activeInHierarchy)
        {
            shopPanel.GetAllUnit();
        }
    }
}

/// <summary>
/// On being added, appends SubEquiptLimit to every cannon that passes IsInitCannon. This covers
/// cannons in the item list and type-1 units equipped on the player ship, and the inventory view is
/// then refreshed.
/// </summary>
public class TS_GetLimitLowerInit : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (this.itemTreasure != itemTreasure)
        {
            return;
        }

        //成长仓库中和船上所有主炮的船槽限制降级，无法降级的主炮不受影响。
        foreach (ItemUnit itemUnit in Singleton<ItemManager>.Instance().itemCannons)
        {
            // Only ids that pass IsInitCannon are changed. Other entries in itemCannons are left
            // untouched.
            if (IsInitCannon(itemUnit.unitData.id))
            {
                itemUnit.unitData.slotRefitTypes.Add(SlotRefitType.SubEquiptLimit);
            }
        }
        // Refreshes the cannon inventory after the data change so the modified entries are shown.
        // This step is skipped when the panel isn't found.
        InventoryPanel inventoryPanel = Singleton<UIManager>.Instance().GetPanel<InventoryPanel>(FilePath.inventoryPanel);
        if (inventoryPanel != null)
        {
            inventoryPanel.RefreshCannonInventory();
        }

        foreach (ShipCell cell in Singleton<ShipDatasManager>.Instance().currentPlayerShipData.GetEquipedShipCells())
        {
            // Limits this pass to equipped cells whose unit data has Type 1 and that also pass the
            // same IsInitCannon test used above.
            if (cell.unitData.GetData().Type == 1 && IsInitCannon(cell.unitData.id))
            {
                cell.unitData.slotRefitTypes.Add(SlotRefitType.SubEquiptLimit);
                // Re-equips each cell with its own unit data, now carrying the added refit entry.
                cell.EquipShipUnit(cell.unitData, true, true);
            }
        }
    }
}
/// <summary>
/// On being added, gives the player args[0] units that have equip limit 0. It first tries that many
/// random draws, then tops up from a filtered data list if any draw returned null.
/// </summary>
public class TS_GetLimitZero : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure == this.itemTreasure)
        {
            List<UnitData> list = new List<UnitData>();
            // Each pass tries one random draw. Null results are dropped, so the list can end up
            // shorter than args[0].
            for (int i = 0; i < args[0]; i++)
            {
                // The key passed here is built from this class's name, and the fallback pick below
                // uses the same key.
                UnitData unitData = RandomTypes.RandomByShipUnitByRandomTypeByEquiptLimit(0, CompareTag.Equal, RandomRareLimit.Null, RandomUnitLimit.Null, 0, null, "key_"+this.GetType().Name);
                if (unitData != null)
                {
                    list.Add(unitData);
                }
            }

            // The fallback runs only when at least one draw failed. Example: args[0] = 3 with two
            // successful draws leaves one unit to pick from datas_1.
            if (list.Count < args[0])
            {
                // Despite the name, this holds the current player ship's saveDataID, which is
                // matched against each entry's Pros list.
                int datadamageType = Singleton<ShipDatasManager>.Instance().currentPlayerShipData.saveDataID;
                List<DataShipUnit> datas_1 = new List<DataShipUnit>();
                foreach (var item in DataShipUnitManager.Instance().GetDataListByEquiptLimit(0))
                {
                    // A candidate must be InGame, must list the current ship's save id in Pros,
                    // and must have GainType 0 or 4.
                    if (item.InGame && item.Pros.Contains(datadamageType))
                    {
                        if (item.GainType == 0 || item.GainType == 4)
                        {
                            datas_1.Add(item);
                        }
                    }
                }
                // Asks for args[0] - list.Count values. The loop below adds whatever number
                // RandomValues returns.
                List<DataShipUnit> datas = Utils.UtilsClass.RandomValues(datas_1, args[0] - list.Count, "key_" + this.GetType().Name);
                for (int i = 0; i < datas.Count; i++)
                {
                    list.Add(new UnitData(datas[i]));
                }
            }

            // Units reach ItemManager only after both passes, so they are all added together.
            foreach (var item in list)
            {
                Singleton<ItemManager>.Instance().AddItem(item);
            }
        }
    }
}

/// <summary>
/// On being added, offers a choice of 3 random talents, waiting for the wanted process to
/// initialize if needed. While an offer is open, its ids are kept out of the offers made by other
/// instances.
/// </summary>
public class TS_GetRandomTalent : TreasureSkill, IAdd
{
    /// <summary>
    /// Static, so every instance shares it. It maps each instance to the talent ids that instance
    /// has on offer, and their union is excluded from new draws.
    /// </summary>
    private static Dictionary<object, List<int>> exceptDic = new Dictionary<object, List<int>>();
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (this.itemTreasure != itemTreasure)
        {
            return;
        }

        // If the wanted process isn't initialized yet, showing the panel is deferred to the
        // startProcessAfter event. StartProcessAfter unsubscribes after it runs.
        if(!Singleton<WantedManager>.Instance().wantedProcess.inited)
        {
            Singleton<EventCenter>.Instance().AddEventListener(EventName.startProcessAfter, StartProcessAfter);
            return;
        }
        CreateChoicePanel();
    }

    private void CreateChoicePanel()
    {
        // Builds the union of the ids every instance currently has on offer, with no duplicates.
        List<int> exceptList = new List<int>();
        foreach (var item in exceptDic.Values)
        {
            foreach (var id in item)
            {
                if (!exceptList.Contains(id))
                {
                    exceptList.Add(id);
                }
            }
        }

        // While a current wanted exists and its bounty isn't over, Aftermost and OffGuard are also
        // excluded from the draw.
        if (Singleton<WantedManager>.Instance().wantedProcess.currentWanted != null && !Singleton<WantedManager>.Instance().wantedProcess.currentWanted.bountyOver)
        {
            if (!exceptList.Contains((int)TalentUniqueType.Aftermost))
            {
                exceptList.Add((int)TalentUniqueType.Aftermost);
            }
            if (!exceptList.Contains((int)TalentUniqueType.OffGuard))
            {
                exceptList.Add((int)TalentUniqueType.OffGuard);
            }
        }

        // Draws 3 talents, then records their ids under this instance before the panel is shown.
        List<DataTalent> datas = RandomTypes.RandomRandomTalent(3, exceptList, "key_" + this.GetType().Name);
        // The entry is created on first use. Later calls append to the same list.
        if (!exceptDic.ContainsKey(this))
        {
            exceptDic.Add(this, new List<int>());
        }
        foreach (var item in datas)
        {
            exceptDic[this].Add(item.ID);
        }
        // Passes DicRemove along so that, when it is invoked, this instance's ids stop blocking
        // other instances' offers.
        Singleton<WantedManager>.Instance().ShowTalentChioce(datas, null, DicRemove, true);
    }

    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();

        // Drops this instance's entry when the skill is removed as well. DicRemove does nothing if
        // the entry is already gone.
        DicRemove(true);
    }

    private void DicRemove(bool click)
    {
        // The ContainsKey guard makes repeated calls do nothing. The click argument is not read.
        if (exceptDic.ContainsKey(this))
        {
            exceptDic[this].Clear();
            exceptDic.Remove(this);
        }
    }
    private void StartProcessAfter()
    {
        CreateChoicePanel();
        // Unsubscribes after the first run, so a deferred add shows the panel only once.
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.startProcessAfter, StartProcessAfter);
    }

    public override void RemoveListener()
    {
        base.RemoveListener();

        // Also unsubscribes here, so a deferral that is still waiting doesn't fire after the
        // skill's listeners are removed.
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.startProcessAfter, StartProcessAfter);
    }
}
    /// <summary>
    /// On being added, looks up a ship unit from args[0] and args[1] and adds it as an item.
    /// Nothing is added when the lookup returns null.
    /// </summary>
    public class TS_GetUnit : TreasureSkill, IAdd
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure == this.itemTreasure)
        {
            DataShipUnit dataShipUnit = UnitData.GetDataShipUnit(args[0], args[1]);
            if(dataShipUnit != null)
            {
                Singleton<ItemManager>.Instance().AddItem(dataShipUnit);
            }
        }
    }
}
/// <summary>
/// Adds args[0] to the power of any created energy whose colors include purple.
/// </summary>
public class TS_GoldAngle : TreasureSkill, ICreatePower
{
    public void OnCreatePower(EnergyData energyData)
    {
        if (energyData.powerColors.HasColor(PowerColor.Purple))
        {
            energyData.power += args[0];
            Blink();
        }
    }

    public void OnCreatePowerPreview(EnergyDataPreview energyDataPreview)
    {
        // The preview changes power only when both color and power are shown, so hidden previews
        // stay as they are.
        if (energyDataPreview.showPowerColor && energyDataPreview.showPower && energyDataPreview.powerColors.HasColor(PowerColor.Purple))
        {
            energyDataPreview.power += args[0];
            BlinkPreview();
        }
    }
}

/// <summary>
/// When a unit on this side is loaded from the power at hand position args[0], counted from 1,
/// deals args[1] damage to the opposite ship.
/// </summary>
public class TS_Hand4Damage : TreasureSkill, ILoadPower
{
    public void OnLoadPower(PowerData powerData)
    {
        if(!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        // Loads without a source, or whose source has no powerController, are ignored.
        if(powerData.from == null)
        {
            return;
        }
        if(powerData.from.powerController == null)
        {
            return;
        }
        // The hand must hold at least args[0] powers, or the index below would be out of range.
        // Example: args[0] = 4 needs four powers and compares against index 3.
        if (Singleton<PowerManager>.Instance().GetHandPowers().Count < args[0])
        {
            return;
        }
        if(powerData.from != Singleton<PowerManager>.Instance().GetHandPowers()[args[0]-1])
        {
            return;
        }
        // Builds the DamageMaker from OppositeController(), this skill's shipController and
        // args[1], then applies it.
        DamageMaker damageMaker = new DamageMaker(OppositeController(), shipController, args[1]);
        damageMaker.Damage();

        Blink();
    }
    public void OnLoadPowerPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (powerData.from == null)
        {
            return;
        }
        if (powerData.from.powerController == null)
        {
            return;
        }
        if (Singleton<PowerManager>.Instance().GetHandPowersPreview().Count < args[0])
        {
            return;
        }
        // Preview hand entries wrap an energyData, so the source is compared with that field
        // instead of the entry itself.
        if (powerData.from != Singleton<PowerManager>.Instance().GetHandPowersPreview()[args[0] - 1].energyData)
        {
            return;
        }
        // The preview only marks pending damage on the opposite ship. No DamageMaker is created.
        OppositeController().SignDamagePreview(args[1]);
    }
}

/// <summary>
/// At the end of each battle, calls SetHP_Normal with args[0] on this skill's ship data and Blinks.
/// </summary>
public class TS_HpLoseAddCoinSame : TreasureSkill, IBattleEnd
{
    public void OnBattleEnd()
    {
        shipData.SetHP_Normal(args[0]);
        Blink();
    }
}
/// <summary>
/// After the player turn's pre phase, if current HP is at or below args[0], loads args[1] extra
/// power into every cannon.
/// </summary>
public class TS_ImpassePower : TreasureSkill, IPlayerTurnPreAfter,IRangeEffectUnit
{
    public void OnPlayerTurnPreAfter()
    {
        // Checked again each turn. Example: with args[0] = 5, the bonus applies at HP 5 or lower.
        if(shipData.currentHP <= args[0])
        {
            foreach (var item in GetShipCannons())
            {
                item.LoadPower(new PowerData(PowerDataType.PowerExtra, args[1]));
            }
            Blink();
        }
    }
    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var item in GetShipCannons())
        {
            action(item);
        }
    }
}
/// <summary>
/// Listens for the King talent's trigger event. When it fires, sets shield and exchange to their
/// maximums and re-adds each color slot for the battle.
/// </summary>
public class TS_KingBack : TreasureSkill
{
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        // The event name is the talentTrigger prefix plus the King value as a number, so removal
        // must build exactly the same string.
        Singleton<EventCenter>.Instance().AddEventListener(EventName.talentTrigger + ((int)TalentUniqueType.King).ToString(), TalentTrigger);
    }
    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.talentTrigger + ((int)TalentUniqueType.King).ToString(), TalentTrigger);
    }

    private void TalentTrigger()
    {
        // Each refill is skipped when its maximum is zero or less, and the color slots are skipped
        // when the list is empty.
        if (shipData.maxShield > 0)
        {
            shipData.SetCurrentShield_Battle(shipData.maxShield);
        }
        if (shipData.maxExchange > 0)
        {
            shipData.SetExchange_Battle(shipData.maxExchange);
        }
        if (shipData.colorSlotList.Count > 0)
        {
            foreach (var item in shipData.colorSlotList)
            {
                shipData.AddColorSlotList_Battle(item);
            }
        }
    }
}
/// <summary>
/// Calls SetMaxHP_Normal(4) on the current player ship when this treasure is added, and again in
/// OnAddCancel.
/// </summary>
public class TS_KingCopy : TreasureSkill,IAdd,IAddCancel
{
    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (itemTreasure != this.itemTreasure)
        {
            return;
        }

        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxHP_Normal(4);
    }
    public void OnAddCancel(ItemTreasure itemTreasure)
    {
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxHP_Normal(4);
    }
}

/// <summary>
/// When a cannon on this side is loaded from the only power left in hand, loads args[0] extra power
/// into that same cannon.
/// </summary>
public class TS_LastPowerAllCannon : TreasureSkill, ILoadPower,IRangeEffectUnit
{
    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var item in GetShipCannons())
        {
            action(item);
        }
    }

    public void OnLoadPower(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
        {
            return;
        }
        // Both conditions must hold: exactly one power is in hand, and that power is the load's
        // source. Example: with two powers in hand nothing happens.
        if(Singleton<PowerManager>.Instance().GetHandPowersNum() == 1 && Singleton<PowerManager>.Instance().GetHandPowers()[0] == powerData.from)
        {
            powerData.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
            Blink();
        }
    }
    public void OnLoadPowerPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
        {
            return;
        }
        // The preview maps the source to its preview entry with GetPreviewByEnergyData before
        // comparing. The count check still uses GetHandPowersNum.
        if (Singleton<PowerManager>.Instance().GetHandPowersNum() == 1 && Singleton<PowerManager>.Instance().GetHandPowersPreview()[0] == Singleton<PowerManager>.Instance().GetPreviewByEnergyData(powerData.from))
        {
            powerData.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
            Blink();
        }
    }
}

/// <summary>
/// Records the rounds in which this skill's side moved. At each player turn's pre phase, if no move
/// was recorded for the previous round, loads args[0] extra power into every cannon.
/// </summary>
public class TS_LastTurnNoMovePower : TreasureSkill, IMove, IBattleStart, IPlayerTurnPre, IRangeEffectUnit
{
    /// <summary>
    /// Round numbers in which a move happened. It is cleared at battle start.
    /// </summary>
    private List<int> moveRound = new List<int>();
    public void OnBattleStart()
    {
        moveRound.Clear();
        // Seeds round - 1 so the first turn isn't treated as following a round without a move.
        // Example: if round is 1 at battle start, 0 is stored and the first check finds it.
        moveRound.Add(Singleton<BattleManager>.Instance().round - 1);
    }
    public void OnMove(ShipController shipController, int y)
    {
        // The Contains check stores each round at most once.
        if (IsSameFlag(shipController)&& !moveRound.Contains(Singleton<BattleManager>.Instance().round))
        {
            moveRound.Add(Singleton<BattleManager>.Instance().round);
        }
    }
    /// <summary>
    /// Left empty, so previews never record moves.
    /// </summary>
    public void OnMovePreview(ShipController shipController, int y)
    {
        
    }
    public void OnPlayerTurnPre()
    {
        // Checks the previous round, not the current one.
        if (!moveRound.Contains( Singleton<BattleManager>.Instance().round - 1))
        {
            foreach (var item in GetShipCannons())
            {
                item.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
            }
        }
    }
    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var item in GetShipCannons())
        {
            action(item);
        }
    }
}
/// <summary>
/// Each added unit with Rare 2 is passed to UpgradePlayerUnit with true, and the skill Blinks.
/// </summary>
public class TS_LegendLvUp : TreasureSkill, IAddAUnit
{
    public void OnAddAUnit(UnitData unitData)
    {
        if(unitData.GetData().Rare == 2)
        {
            UnitData.UpgradePlayerUnit(unitData, true);
            Blink();
        }
    }
}

/// <summary>
/// In the player turn of round 1, loads args[0] white energy into each center unit. The range hooks
/// report center cells without slots and center units that have slots.
/// </summary>
public class TS_LoadCenter : TreasureSkill, IPlayerTurn, IRangeEffectUnit, IRangeEffectErrorCell
{
    public void OnPlayerTurn()
    {
        if (Singleton<BattleManager>.Instance().round == 1)
        {
            foreach (var item in GetShipCenterUnit())
            {
                item.LoadEnergy(new EnergyData(args[0], PowerColor.White), null, true);
                // Blink is inside the loop, so it runs once per center unit.
                Blink();
            }
        }
    }

    public void OnRangeEffectErrorCell(Action<ShipCell> action)
    {
        foreach (var item in GetShipCenterCell())
        {
            // A center cell counts as an error when it has no unit or its unit has no slots.
            if (item.shipUnitController == null || item.shipUnitController.unitSlots.Count == 0)
            {
                action(item);
            }
        }
    }
    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var item in GetShipCenterUnit())
        {
            // The complement of the error cells: only center units with at least one slot.
            if (item.unitSlots.Count > 0)
            {
                action(item);
            }
        }
    }
}

/// <summary>
/// Counts power loads on this side within a player turn. On every args[0]-th load, loads args[1]
/// extra power into every cannon.
/// </summary>
public class TS_LoadCorePower : TreasureSkill, IPlayerTurnInit, IBattleEnd, IPowerLoaded, IRangeEffectUnit
{
    public void OnBattleEnd()
    {
        // count is reset at battle end and at each player turn init. Neither hook resets
        // countPreview.
        count.Value = 0;
    }

    public void OnPlayerTurnInit()
    {
        count.Value = 0;
    }
    public void OnPowerLoaded(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        // Example: with args[0] = 3 the bonus fires on the third load and resets to 0, so it fires
        // again on the sixth load.
        count.Value++;
        if (count.Value == args[0])
        {
            // The reset comes before the cannon loop, so any OnPowerLoaded calls made during that
            // loop count from zero instead of past args[0].
            count.Value = 0;
            foreach (var item in GetShipCannons())
            {
                item.LoadPower(new PowerData(PowerDataType.PowerExtra, args[1]));
            }
            Blink();
        }
    }
    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        countPreview.Value++;
        if (countPreview.Value == args[0])
        {
            countPreview.Value = 0;
            foreach (var item in GetShipCannons())
            {
                item.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[1]));
            }
            BlinkPreview();
        }
    }
    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var item in GetShipCannons())
        {
            action(item);
        }
    }
}

/// <summary>
/// Gives args[0] PowerAdded to the first cannon in a battle that loads from a power with a source.
/// num is set to 1 before battle start and cleared when the bonus is used.
/// </summary>
public class TS_LoadFirstCannonAdded : TreasureSkill, ILoadPower, IBattleStartPreBefore,IRangeEffectUnit
{
    public void OnBattleStartPreBefore()
    {
        // Arms the one-shot bonus. numPreview is not set here.
        num.Value = 1;
    }
    public void OnLoadPower(PowerData powerData)
    {
        if (powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
        {
            return;
        }
        if (powerData.from == null)
        {
            return;
        }
        if (powerData.from.powerController == null)
        {
            return;
        }
        if (num.Value == 0)
        {
            return;
        }
        // Cleared before the bonus load, so any call re-entered from it sees 0 and returns.
        num.Value = 0;
        powerData.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));
        Blink();
    }

    public void OnLoadPowerPreview(PowerData powerData)
    {
        if (powerData.shipUnitController.shipUnitTag != ShipUnitTag.Cannon)
        {
            return;
        }
        if (powerData.from == null)
        {
            return;
        }
        if (powerData.from.powerController == null)
        {
            return;
        }
        if (numPreview.Value == 0)
        {
            return;
        }
        numPreview.Value = 0;
        powerData.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, args[0]));
        BlinkPreview();
    }
    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var item in GetShipCannons())
        {
            action(item);
        }
    }
}

/// <summary>
/// At battle start, counts ship units whose skill implements ILoadFull and calls CreatePower(1,
/// PowerColor.White, true) once for each.
/// </summary>
public class TS_LoadFullToPurple : TreasureSkill, IBattleStart,IRangeEffectUnit
{
    public void OnBattleStart()
    {
        int count = 0;
        foreach (ShipUnitController item in GetShipUnits())
        {
            if(item.skill is ILoadFull)
            {
                count++;
            }
        }
        // With zero matches nothing is created and there is no Blink.
        if(count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                CreatePower(1, PowerColor.White, true);
            }
            Blink();
        }
    }

    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (ShipUnitController item in GetShipUnits())
        {
            if (item.skill is ILoadFull)
            {
                action(item);
            }
        }
    }
}

/// <summary>
/// After each turn calculation is fully over, if the hand holds at least args[0] powers, adds 1 to
/// the power of every power in hand.
/// </summary>
public class TS_LoadLessPointUp : TreasureSkill
{
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();

        Singleton<EventCenter>.Instance().AddEventListener(EventName.turnCaculateEndAfterOver, TurnCaculateEndAfterOver);
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();

        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.turnCaculateEndAfterOver, TurnCaculateEndAfterOver);
    }

    private void TurnCaculateEndAfterOver()
    {
        if(Singleton<PowerManager>.Instance().GetHandPowersNum() >= args[0])
        {
            foreach (var item in Singleton<PowerManager>.Instance().GetHandPowers())
            {
                // Example: with args[0] = 3, a hand of 4 powers gives each +1, while a hand of 2
                // gets nothing.
                item.power++;
            }
            Blink();
        }
    }
}

/// <summary>
/// When a unit on this side loads power, lowers the rare of the slot it used by one, with a floor
/// of 1.
/// </summary>
public class TS_LoadLowerColor : TreasureSkill, ILoadPower,IRangeEffectUnit
{
    public void OnLoadPower(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        int rare = powerData.slot.rare;
        // Rare of 1 or less is left alone. Example: rare 3 becomes 2, and rare 1 stays 1.
        if(rare <= 1)
        {
            return;
        }
        powerData.slot.SetRare(rare-1);
        Blink();
    }
    public void OnLoadPowerPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        int rare = powerData.slot.rare;
        if (rare <= 1)
        {
            return;
        }
        // The preview changes rare through SetRarePreview, not SetRare.
        powerData.slot.SetRarePreview(rare - 1);
        BlinkPreview();
    }
    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (ShipUnitController item in GetShipUnits())
        {
            // Only units with at least one slot are in range.
            if(item.unitSlots.Count >0)
            {
                action(item);
            }
        }
    }
}

/// <summary>
/// Each load into a unit on this side from a power whose colors include purple deals args[0] damage
/// to the opposite ship. The preview only marks that damage.
/// </summary>
public class TS_LoadMissile : TreasureSkill, IPowerLoaded
{
    public void OnPowerLoaded(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (powerData.GetFromPowerColors().HasColor(PowerColor.Purple))
        {
            DamageMaker damageMaker = new DamageMaker(OppositeController(), shipController, args[0]);
            damageMaker.Damage();
            Blink();
        }
    }
    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (powerData.GetFromPowerColors().HasColor(PowerColor.Purple))
        {
            OppositeController().SignDamagePreview(args[0]);
        }
    }
}

/// <summary>
/// Gives args[0] PowerAdded to a cannon loaded with exactly 9 power, or to a unit whose source
/// energy was recorded with 9 power when the load was tried.
/// </summary>
public class TS_LoadNineAdded : TreasureSkill, IPowerLoaded, ITryLoadPower, IRangeEffectUnit
{
    /// <summary>
    /// EnergyData objects seen with power 9 aimed at a cannon during the try-load hook. The preview
    /// keeps its own separate list.
    /// </summary>
    private List<EnergyData> energyDatas = new List<EnergyData>();
    private List<EnergyData> energyDatasPreview = new List<EnergyData>();
    public void OnPowerLoaded(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (powerData.shipUnitController.shipUnitTag == ShipUnitTag.Cannon && powerData.power == 9 || energyDatas.Contains(powerData.from))
        {
            powerData.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, args[0]));
            Blink();
        }
    }
    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (powerData.shipUnitController.shipUnitTag == ShipUnitTag.Cannon && powerData.power == 9 || energyDatasPreview.Contains(powerData.from))
        {
            powerData.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, args[0]));
            BlinkPreview();
        }
    }
    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var item in GetShipCannons())
        {
            action(item);
        }
    }

    /// <summary>
    /// Records 9-power energy aimed at a cannon, so a later OnPowerLoaded can qualify through
    /// energyDatas even if powerData.power is not 9.
    /// </summary>
    public void OnTryLoadPower(EnergyData energyData, ShipUnitController shipUnitController)
    {
        if (!IsSameFlag(shipUnitController))
        {
            return;
        }
        if (energyData.power == 9 && shipUnitController.shipUnitTag == ShipUnitTag.Cannon)
        {
            energyDatas.Add(energyData);
        }
    }
    public void OnTryLoadPowerPreview(EnergyData energyData, ShipUnitController shipUnitController)
    {
        if (!IsSameFlag(shipUnitController))
        {
            return;
        }
        if (energyData.power == 9 && shipUnitController.shipUnitTag == ShipUnitTag.Cannon)
        {
            energyDatasPreview.Add(energyData);
        }
    }
}

/// <summary>
/// When a cannon on this side is loaded with exactly args[0] power, or from a source recorded in
/// the try-load hook, creates one power in the source's colors.
/// </summary>
public class TS_LoadSixGenerate : TreasureSkill, IPowerLoaded, IRangeEffectSelfUnit, ITryLoadPower
{
    private List<EnergyData> energyDatas = new List<EnergyData>();
    private List<EnergyData> energyDatasPreview = new List<EnergyData>();
    public void OnPowerLoaded(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        // Unlike TS_LoadNineAdded, the Cannon check wraps both conditions, so a recorded source
        // still needs a cannon as the target.
        if (powerData.power == args[0] || energyDatas.Contains(powerData.from))
        {
            if (powerData.shipUnitController.shipUnitTag == ShipUnitTag.Cannon)
            {
                CreatePower(1, powerData.GetFromPowerColors());
                Blink();
            }
        }
    }
    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (powerData.power == args[0] || energyDatasPreview.Contains(powerData.from))
        {
            if (powerData.shipUnitController.shipUnitTag == ShipUnitTag.Cannon)
            {
                CreatePowerPreview(1, powerData.GetFromPowerColors());
                BlinkPreview();
            }
        }
    }
    /// <summary>
    /// Implements the self-unit range variant and reports the ship's cannons.
    /// </summary>
    public void OnRangeEffectSelfUnit(Action<ShipUnitController> action)
    {
        foreach (var item in GetShipCannons())
        {
            action(item);
        }
    }


    public void OnTryLoadPower(EnergyData energyData, ShipUnitController shipUnitController)
    {
        if (!IsSameFlag(shipUnitController))
        {
            return;
        }
        if (energyData.power == args[0] && shipUnitController.shipUnitTag == ShipUnitTag.Cannon)
        {
            energyDatas.Add(energyData);
        }
    }
    public void OnTryLoadPowerPreview(EnergyData energyData, ShipUnitController shipUnitController)
    {
        if (!IsSameFlag(shipUnitController))
        {
            return;
        }
        if (energyData.power == args[0] && shipUnitController.shipUnitTag == ShipUnitTag.Cannon)
        {
            energyDatasPreview.Add(energyData);
        }
    }
}

/// <summary>
/// Collects the cannons on the player-ship row of each lost battle result and, after the player
/// turn's pre phase, loads args[0] extra power into them. The list is cleared at the player turn.
/// </summary>
public class TS_LosePower : TreasureSkill, ILoseListener, IPlayerTurnPreAfter, IPlayerTurn, IRangeEffectUnit
{
    private List<ShipUnitController> cannonList = new List<ShipUnitController>();
    public void OnLoseListener(BattleResultInfo battleResultInfo)
    {
        // Converts the battle-grid row into the player ship's row before the line lookup.
        int y = Singleton<BattleManager>.Instance().GetPlayerShipYByBattleGridY(battleResultInfo.y);
        foreach (var item in GetShipCannonsByLine(y))
        {
            // Filters again on coor.y, keeping only cannons whose y equals the converted row.
            if(item.coor.y == y)
            {
                cannonList.Add(item);
            }
        }
    }
    public void OnPlayerTurn()
    {
        // Each OnLoseListener call appends without a duplicate check, so a cannon added twice is
        // loaded twice in OnPlayerTurnPreAfter.
        cannonList.Clear();
    }
    public void OnPlayerTurnPreAfter()
    {
        foreach (var item in cannonList)
        {
            item.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
        }
    }
    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var item in GetShipCannons())
        {
            action(item);
        }
    }
}

/// <summary>
/// At battle start, adds a damage replacement to every power-data line container of this ship that
/// turns any result at or below args[0] into 1. It Blinks when damage of that size lands on this
/// ship.
/// </summary>
public class TS_LowDamageProtect : TreasureSkill, ITurnCaculate_Damaged,IBattleStart
{
    public void OnBattleStart()
    {
        foreach (var item in shipController.powerDataLineContainers)
        {
            item.Value.AddDamagedReplaces(ProtectDamage);
        }
    }
    private int ProtectDamage(PowerDataLineContainer powerDataLineContainer,int result)
    {
        // Example: with args[0] = 3, a result of 2 becomes 1 and 5 is returned unchanged. A result
        // of 0 or less also becomes 1.
        if (result <= args[0])
        {
            return 1;
        }
        return result;
    }

    public void OnTurnCaculate_Damaged(DamageMaker damageMaker, int damage)
    {
        // Blink needs a battle result, this ship as the target, and damage within args[0]. It only
        // signals; the replacement above changes the value.
        if(damageMaker.battleResultInfo != null && damageMaker.target == shipController && damage <= args[0])
        {
            Blink();
        }
    }
}

/// <summary>
/// At the end of battle start, lowers the rare of every slot on every support unit by one and
/// Blinks.
/// </summary>
public class TS_LowerSlotLimitByTurn : TreasureSkill, IBattleStartEnd, IRangeEffectUnit
{
    public void OnBattleStartEnd()
    {
        foreach (var item in GetShipSupports())
        {
            foreach (var unitslot in item.unitSlots)
            {
                // No floor is checked here, unlike TS_LoadLowerColor, so a slot at rare 0 is
                // passed -1.
                unitslot.SetRare(unitslot.rare - 1);
            }
        }
        // Blink runs even when there are no support units.
        Blink();
    }
    public void OnRangeEffectUnit(Action<ShipUnitController> action)
    {
        foreach (var item in GetShipSupports())
        {
            action(item);
        }
    }

}
