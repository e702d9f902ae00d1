/*
 * Holds one ship's stats (hull, shield, movement, exchange), its color-slot lists, its load limit
 * and a grid of cells holding units, and changes them while announcing each change through
 * EventCenter. Every stat change funnels through four clamping helpers (AddMax, SubMax,
 * AddCurrent, SubCurrent), and their return value becomes the event payload. Most stats come in
 * Normal, Battle and BattlePreview variants. Normal and Battle edit the fields and differ in which
 * events fire. Preview edits a caller-owned ref copy, so a result can be shown without touching
 * the real current values. Data reading, grid building and the origin and center lookups are
 * virtual stubs left to subclasses.
 */
using Mods;
using System;
using System.Collections.Generic;
using Tool.Database;
using UnityEngine;

public class ShipData : IData
{
	public int dataID { get; protected set; }
	/// <summary>
	/// Backing value for saveDataID; the getter may overwrite it from the mod identity below.
	/// </summary>
	public int _saveDataID;
	/// <summary>
	/// Mod identity of the saved ship; while saveDataModID is non-null, this pair decides what
	/// saveDataID returns.
	/// </summary>
	public string saveDataModID;
	public string saveDataNameInMod;
	public Vector2Int shipCenter;
	public Vector2Int shipSize;
	public int currentHP;
	public int maxHP;
	public int currentShield;
	public int maxShield;
	public int currentMove;
	public int maxMove;
	public int currentExchange;
	public int maxExchange;
	public int saveDataID
	{
		get
		{
			// Each read re-resolves the ID from the mod ID and name through ModUtils.AutoAssign
			// and caches it in _saveDataID, so the stored number is ignored whenever a mod ID is
			// set.
			if (saveDataModID != null)
			{
				_saveDataID = ModUtils.AutoAssign(saveDataModID, saveDataNameInMod);
			}
			return _saveDataID;
		}
		protected set
		{
			_saveDataID = value;
			// The raw value is kept even when no DataShip matches. Only a found entry whose ID is
			// not 1 replaces it and records that entry's mod ID and name, which later getter reads
			// then use.
			DataShip dataByID = DataShipManager.Instance().GetDataByID(value);
			if(dataByID!=null && dataByID.ID != 1)
			{
				_saveDataID = dataByID.ID;
				saveDataModID = dataByID.modID;
				saveDataNameInMod = dataByID.nameInMod;
			}
		}
	}
	public GridMap<ShipCell> grid { get; protected set; }
	public List<UnitData> inventoryUnits = new List<UnitData>();
	/// <summary>
	/// 船的战斗中装填上限，<=装填容量，优先为装填上限
	/// </summary>
	public int shipLoadLimit = 6;

	/// <summary>
	/// 战斗中颜色槽位列表
	/// </summary>
	public List<int> colorSlotListBattle = new List<int>();
	/// <summary>
	/// Persistent slot list; InitOnBattle copies it into colorSlotListBattle, so battle edits never
	/// reach it.
	/// </summary>
	public List<int> colorSlotList = new List<int>();

	public ShipData()
	{
	}

	/// <summary>
	/// Assigning saveDataID goes through the property setter, so the DataShip lookup runs before
	/// ReadFromCSV. ReadFromCSV is virtual and called from this base constructor, so a subclass
	/// override runs before the subclass's own constructor body.
	/// </summary>
	public ShipData(int dataID)
	{
		this.dataID = dataID;
		this.saveDataID = dataID;
		this.ReadFromCSV();
	}

	public virtual void ResetDataID(int dataID)
	{
		this.dataID = dataID;
		this.ReadFromCSV();
	}
	/// <summary>
	/// Unlike ResetDataID, this only swaps the ID and leaves every loaded stat as it was; neither
	/// method touches saveDataID.
	/// </summary>
	public virtual void ResetDataIDInProcess(int dataID)
	{
		this.dataID = dataID;
	}

	public int GetSaveDataID()
	{
		// A zero save ID is treated as unset, so the plain dataID is returned instead.
		if(saveDataID == 0)
		{
			return dataID;
		}
		return saveDataID;
	}

	public virtual void ReadFromCSV()
	{
	}

	/// <summary>
	/// Refills shield and exchange to their maximums and rebuilds colorSlotListBattle as a fresh
	/// copy of colorSlotList; HP and movement carry over unchanged.
	/// </summary>
	public virtual void InitOnBattle()
	{
		this.currentShield = this.maxShield;
		this.currentExchange = this.maxExchange;
		this.colorSlotListBattle.Clear();
		foreach(int i in colorSlotList)
		{
			colorSlotListBattle.Add(i);
		}
	}

	public virtual void InitGrid(float cellSize = 1f)
	{
	}

	public virtual Vector3 GetOrigionOffset()
	{
		return Vector3.zero;
	}

	public virtual Vector2Int GetShipCenter()
	{
		return Vector2Int.zero;
	}

	/// <summary>
	/// Raises max without any cap and returns the full offset, which callers pass on as the amount
	/// to add to the current value.
	/// </summary>
	public virtual int AddMax(ref int max, int offset)
	{
		max += offset;
		return offset;
	}

	/// <summary>
	/// Lowers max but never below zero and returns the amount actually removed. Example: max 3,
	/// offset 5 gives 3 - 5 &lt;= 0, so offset becomes 3, max ends at 0 and 3 is returned.
	/// </summary>
	public virtual int SubMax(ref int max, int offset)
	{
		if(max - offset <= 0)
		{
			offset = max;
		}
		max -= offset;
		return offset;
	}
	/// <summary>
	/// Raises current but caps it at max and returns the amount actually gained. Example: max 10,
	/// current 8, offset 5: 10 &gt; 13 fails, so offset becomes 10 - 8 = 2 and current becomes 10.
	/// If current already exceeds max, the cap pulls it down and the return is negative. max is
	/// passed by ref but never changed here.
	/// </summary>
	public virtual int AddCurrent(ref int max, ref int current, int offset)
	{
		if (max > offset + current)
		{
			current += offset;
		}
		else
		{
			offset = max - current;
			current = max;
		}
		return offset;
	}

	/// <summary>
	/// Lowers current with a floor of zero, but returns the requested offset rather than the amount
	/// removed. Current 3 with offset 5 leaves current at 0 and returns 5, so events built on this
	/// report the full request.
	/// </summary>
	public virtual int SubCurrent(ref int current, int offset)
	{
		if (current - offset > 0)
		{
			current -= offset;
		}
		else
		{
			current = 0;
		}
		return offset;
	}

	/// <summary>
	/// Out-of-battle HP change: a positive offset heals up to maxHP and reports the real gain, a
	/// negative one damages and reports the requested amount; no pre-damage events fire.
	/// </summary>
	public virtual void SetHP_Normal(int offset)
	{
		if(offset >= 0)
		{
			int effectValue = AddCurrent(ref maxHP, ref currentHP, offset);
			EventCenter.Instance().EventTrigger(EventName.healDamage_normal, this, effectValue);
		}
		else
		{
			int effectValue = SubCurrent(ref currentHP, -offset);
			EventCenter.Instance().EventTrigger(EventName.takeDamage_normal, this, effectValue);
		}
	}

	public virtual int SetHP_Battle(int offset)
	{
		if (offset >= 0)
		{
			int effectValue = AddCurrent(ref maxHP, ref currentHP, offset);
			EventCenter.Instance().EventTrigger(EventName.hpHealed, this, effectValue);
			return effectValue;
		}
		else
		{
			// The damage is wrapped in a DynamicValue, so the same object passes through
			// hpDamagePre and then hpDamagePreAfter. Whatever Value holds after both is
			// subtracted, and the result is written back before hpDamaged fires and is returned.
			DynamicValue<int> effectValueDy = new DynamicValue<int>(-offset);
			EventCenter.Instance().EventTrigger(EventName.hpDamagePre, this, effectValueDy);
			EventCenter.Instance().EventTrigger(EventName.hpDamagePreAfter, this, effectValueDy);
			effectValueDy.Value = SubCurrent(ref currentHP, effectValueDy.Value);
			EventCenter.Instance().EventTrigger(EventName.hpDamaged, this, effectValueDy);
			return effectValueDy.Value;
		}
	}

	/// <summary>
	/// Same flow as SetHP_Battle but on a caller-owned copy of current HP; maxHP is only read.
	/// Heals fire no event, and damage fires one pre-event before the subtraction and two events
	/// after it.
	/// </summary>
	public virtual int SetHP_BattlePreview(ref int previewCurrentHP, int offset)
	{
		int effectValue;
		if(offset >= 0)
		{
			effectValue = AddCurrent(ref maxHP,ref previewCurrentHP, offset);
		}
		else
		{
			DynamicValue<int> effectValueDy = new DynamicValue<int>(-offset);
			EventCenter.Instance().EventTrigger(EventName.hpDamagePrePreview, this, effectValueDy);
			effectValueDy.Value = SubCurrent(ref previewCurrentHP, effectValueDy.Value);
			EventCenter.Instance().EventTrigger(EventName.hpDamagedPreview, this, effectValueDy);
			EventCenter.Instance().EventTrigger(EventName.hpDamagedAfterPreview, this, effectValueDy);
			effectValue = effectValueDy.Value;
		}

		return effectValue;
	}

	public virtual void SetMaxHP_Normal(int offset)
	{
		if(offset >= 0)
		{
			// Raising the maximum also heals by the same amount through SetHP_Normal, so
			// healDamage_normal fires before maxHPAdd.
			int effectValue = AddMax(ref maxHP, offset);
			SetHP_Normal(effectValue);
			EventCenter.Instance().EventTrigger(EventName.maxHPAdd, this, effectValue);
		}
		else
		{
			// maxHP is never cut below 1. With maxHP 5 and offset -7, 5 - 7 <= 0, so offset
			// becomes -4, SubMax lowers maxHP to 1 and maxHPLose reports 4.
			if (maxHP + offset <= 0)
			{
				offset = -(maxHP - 1);
			}
			int effectValue = SubMax(ref maxHP, -offset);
			EventCenter.Instance().EventTrigger(EventName.maxHPLose, this, effectValue);
			// HP above the new maximum is cut down through SetHP_Normal, so a damage event fires
			// for the lost HP; the inner check pins currentHP to maxHP if an override of
			// SetHP_Normal left it higher.
			if (currentHP > maxHP)
			{
				SetHP_Normal(maxHP - currentHP);
				if (currentHP > maxHP)
				{
					currentHP = maxHP;
				}
			}
		}
	}

	/// <summary>
	/// 设置船当前护盾
	/// </summary>
	/// <param name="offset"></param>
	public virtual int SetCurrentShield_Battle(int offset)
	{
		if (offset >= 0)
		{
			int effectValue = AddCurrent(ref maxShield, ref currentShield, offset);
			EventCenter.Instance().EventTrigger(EventName.shieldHealed, this, effectValue);
			return effectValue;
		}
		else
		{
			int effectValue = SubCurrent(ref currentShield, -offset);
			EventCenter.Instance().EventTrigger(EventName.shieldDamaged, this, effectValue);
			// shieldBreak needs a non-zero hit that leaves the shield at 0. Because effectValue is
			// the requested amount, a hit on an already empty shield also fires it.
			if(effectValue != 0 && currentShield == 0)
			{
				EventCenter.Instance().EventTrigger(EventName.shieldBreak, this);
			}
			return effectValue;
		}
	}
	/// <summary>
	/// 设置船当前护盾
	/// </summary>
	/// <param name="offset"></param>
	public virtual int SetCurrentShield_BattlePreview(ref int previewCurrentShield, int offset)
	{
		// Preview counterpart of SetCurrentShield_Battle, acting on a caller-owned shield value
		// and firing only the preview events.
		if (offset >= 0)
		{
			int effectValue = AddCurrent(ref maxShield, ref previewCurrentShield, offset);
			EventCenter.Instance().EventTrigger(EventName.shieldHealedPreview, this, effectValue);
			return effectValue;
		}
		else
		{
			int effectValue = SubCurrent(ref previewCurrentShield, -offset);
			EventCenter.Instance().EventTrigger(EventName.shieldDamagedPreview, this, effectValue);
			if (effectValue != 0 && previewCurrentShield == 0)
			{
				EventCenter.Instance().EventTrigger(EventName.shieldBreakPreview, this);
			}
			return effectValue;
		}
	}

	/// <summary>
	/// Outside battle, every change to the maximum also refills the current shield to the new
	/// maximum. Example: max 10, current 2, offset -3 leaves max 7 and current 7.
	/// </summary>
	public virtual void SetMaxShield(int offset)
	{
		if(offset >= 0)
		{
			maxShield += offset;
			currentShield = maxShield;
			EventCenter.Instance().EventTrigger(EventName.shieldMaxAdd, this, offset);
		}
		else
		{

			if (maxShield + offset > 0)
			{
				maxShield += offset;
				currentShield = maxShield;
				EventCenter.Instance().EventTrigger(EventName.shieldMaxSub, this, -offset);
			}
			else
			{
				// The maximum would reach zero or below, so the event reports the whole old
				// maximum as lost and both values are zeroed.
				EventCenter.Instance().EventTrigger(EventName.shieldMaxSub, this, -maxShield);
				currentShield = 0;
				maxShield = 0;
			}
		}
	}
	/// <summary>
	/// In battle, the current shield moves by the same offset through SetCurrentShield_Battle
	/// instead of being refilled, so shield events fire. Example: max 10, current 4, offset -3
	/// leaves max 7 and current 1.
	/// </summary>
	public virtual void SetMaxShield_Battle(int offset)
	{
		if (offset >= 0)
		{
			maxShield += offset;
			SetCurrentShield_Battle(offset);
		}
		else
		{
			if (maxShield + offset > 0)
			{
				maxShield += offset;
				SetCurrentShield_Battle(offset);
			}
			else
			{
				// Drains the shield by the old maximum before zeroing it, which can fire
				// shieldBreak.
				SetCurrentShield_Battle(-maxShield);
				maxShield = 0;
			}
		}
	}
	/// <summary>
	/// 设置船的移动力，Normal时不受各种buff影响
	/// （当offset为正时有用） 
	/// </summary>
	/// <param name="offset"></param>
	public virtual void SetMove_Normal(int offset)
	{
		if (offset >= 0)
		{
			int effectValue = AddCurrent(ref maxMove, ref currentMove, offset);
			EventCenter.Instance().EventTrigger(EventName.moveAdd_normal, this, effectValue);
		}
		else
		{
			int effectValue = SubCurrent(ref currentMove, -offset);
			// The sub event carries the amount as a negative number, while the add event carries a
			// positive gain.
			EventCenter.Instance().EventTrigger(EventName.moveSub_normal, this, -effectValue);
		}
	}

	/// <summary>
	/// Both directions are reported through moveChangeInBattle with a signed amount; the preview
	/// version does the same on a caller-owned value.
	/// </summary>
	public virtual void SetMove_Battle(int offset)
	{
		if (offset >= 0)
		{
			int effectValue = AddCurrent(ref maxMove, ref currentMove, offset);
			EventCenter.Instance().EventTrigger(EventName.moveChangeInBattle, this, effectValue);
		}
		else
		{
			int effectValue = SubCurrent(ref currentMove, -offset);
			EventCenter.Instance().EventTrigger(EventName.moveChangeInBattle, this, -effectValue);
		}
	}
	public virtual void SetMove_BattlePreview(ref int currentMovePreview, int offset)
	{
		if (offset >= 0)
		{
			int effectValue = AddCurrent(ref maxMove, ref currentMovePreview, offset);
			EventCenter.Instance().EventTrigger(EventName.moveChangeInBattlePreview, this, effectValue);
		}
		else
		{
			int effectValue = SubCurrent(ref currentMovePreview, -offset);
			EventCenter.Instance().EventTrigger(EventName.moveChangeInBattlePreview, this, -effectValue);
		}
	}
	/// <summary>
	/// 设置最大移动值，内有调整现有移动力上限
	/// （当offset为正时有用） 
	/// </summary>
	/// <param name="offset"></param>
	public virtual void SetMaxMove(int offset)
	{
		// Unlike SetMaxHP_Normal, the maximum can reach 0 here, and a raised maximum also grants
		// the same amount of current movement.
		if (offset >= 0)
		{
			int effectValue = AddMax(ref maxMove, offset);
			SetMove_Normal(effectValue);
		}
		else
		{
			int effectValue = SubMax(ref maxMove, -offset);
			// Current movement is cut back only when it exceeds the new maximum, by passing the
			// negative difference.
			if (currentMove > maxMove)
			{
				SetMove_Normal(maxMove - currentMove);
			}
		}
	}
	/// <summary>
	/// Same as SetMaxMove, but the current change goes through SetMove_Battle so the battle event
	/// fires.
	/// </summary>
	public virtual void SetMaxMove_Battle(int offset)
	{
		if (offset >= 0)
		{
			int effectValue = AddMax(ref maxMove, offset);
			SetMove_Battle(effectValue);
		}
		else
		{
			int effectValue = SubMax(ref maxMove, -offset);
			if (currentMove > maxMove)
			{
				SetMove_Battle(maxMove - currentMove);
			}
		}
	}

	/// <summary>
	/// 设置当前交换次数，内有刷新船交换力显示
	/// （当offset为正时有用） 
	/// </summary>
	/// <param name="offset"></param>
	public virtual void SetExchange_Normal(int offset)
	{
		if (offset >= 0)
		{
			int effectValue = AddCurrent(ref maxExchange, ref currentExchange, offset);
			EventCenter.Instance().EventTrigger(EventName.exchangeAdd_normal, this, effectValue);
		}
		else
		{
			int effectValue = SubCurrent(ref currentExchange, -offset);
			EventCenter.Instance().EventTrigger(EventName.exchangeSub_normal, this, -effectValue);
		}
	}
	/// <summary>
	/// 设置当前交换次数，内有刷新船交换力显示，战斗中的函数
	/// </summary>
	/// <param name="offset"></param>
	public virtual void SetExchange_Battle(int offset)
	{
		// Unlike the Normal version, the event carries the resulting currentExchange rather than
		// the change, and the helpers' return values are ignored.
		if (offset >= 0)
		{
			AddCurrent(ref maxExchange, ref currentExchange, offset);
			EventCenter.Instance().EventTrigger(EventName.exchangeChangeInBattle, this, currentExchange);
		}
		else
		{
			SubCurrent(ref currentExchange, -offset);
			EventCenter.Instance().EventTrigger(EventName.exchangeChangeInBattle, this, currentExchange);
		}
	}
	public virtual void SetExchange_BattlePreview(ref int currentExchangePreview, int offset)
	{
		if (offset >= 0)
		{
			// The same payload rule applies to the preview copy.
			AddCurrent(ref maxExchange, ref currentExchangePreview, offset);
			EventCenter.Instance().EventTrigger(EventName.exchangeChangeInBattlePreview, this, currentExchangePreview);
		}
		else
		{
			SubCurrent(ref currentExchangePreview, -offset);
			EventCenter.Instance().EventTrigger(EventName.exchangeChangeInBattlePreview, this, currentExchangePreview);
		}
	}

	/// <summary>
	/// 设置最大交换次数，内有调整现有交换力上限
	/// （当offset为正时有用） 
	/// </summary>
	/// <param name="offset"></param>
	public virtual void SetMaxExchange_Normal(int offset)
	{
		// Mirrors SetMaxMove for exchanges: a raise also grants that many current exchanges, and a
		// cut can take the maximum to 0 and trims the current value down to it.
		if (offset >= 0)
		{
			int effectValue = AddMax(ref maxExchange, offset);
			SetExchange_Normal(effectValue);
		}
		else
		{
			int effectValue = SubMax(ref maxExchange, -offset);
			if (currentExchange > maxExchange)
			{
				SetExchange_Normal(maxExchange - currentExchange);
			}
		}
	}
	/// <summary>
	/// Battle variant; its SetExchange_Battle calls report the resulting count rather than the
	/// change.
	/// </summary>
	public virtual void SetMaxExchange_Battle(int offset)
	{
		if (offset >= 0)
		{
			int effectValue = AddMax(ref maxExchange, offset);
			SetExchange_Battle(effectValue);
		}
		else
		{
			int effectValue = SubMax(ref maxExchange, -offset);
			if (currentExchange > maxExchange)
			{
				SetExchange_Battle(maxExchange - currentExchange);
			}
		}
	}

	public virtual void AddColorSlotList_Normal(int slotRare, int times)
	{
		// Only slot values 1 to 3 are accepted; other values are ignored with no event. The event
		// reports times as given, even when it is zero or negative and nothing was added.
		if(slotRare > 0 && slotRare < 4)
		{
			for(int i = 0; i < times; i++)
			{
				colorSlotList.Add(slotRare);
			}
			
			EventCenter.Instance().EventTrigger(EventName.colorSlotListAdd_normal, this, slotRare, times);
		}
	}
	public virtual void SubColorSlotList_Normal(int slotRare, int times)
	{
		if (slotRare > 0 && slotRare < 4)
		{
			int count = 0;
			// List.Remove drops one matching entry per pass, so up to times copies go. count
			// records how many were really removed and is what the event reports.
			for(int i = 0; i < times; i++)
			{
				if (colorSlotList.Contains(slotRare))
				{
					colorSlotList.Remove(slotRare);
					count++;
				}
			}
			
			EventCenter.Instance().EventTrigger(EventName.colorSlotListSub_normal, this, slotRare, count);
		}
	}

	/// <summary>
	/// Battle slot changes edit only colorSlotListBattle and send just the slot value, without the
	/// ship as sender.
	/// </summary>
	public virtual void AddColorSlotList_Battle(int slotRare)
	{
		if (slotRare > 0 && slotRare < 4)
		{
			colorSlotListBattle.Add(slotRare);
			EventCenter.Instance().EventTrigger(EventName.colorSlotListAdd_battle, slotRare);
		}
	}
	/// <summary>
	/// Adds to the caller's preview list instead of colorSlotListBattle.
	/// </summary>
	public virtual void AddColorSlotList_BattlePreview(List<int> list, int slotRare)
	{
		if (slotRare > 0 && slotRare < 4)
		{
			list.Add(slotRare);
			EventCenter.Instance().EventTrigger(EventName.colorSlotListAdd_battlePreview, slotRare);
		}
	}

	public virtual void SubColorSlotList_Battle(int slotRare)
	{
		// Removal happens only when the slot is present, so no event fires for a missing slot.
		if (slotRare >0 && slotRare<4 && colorSlotListBattle.Contains(slotRare))
		{
			colorSlotListBattle.Remove(slotRare);
			EventCenter.Instance().EventTrigger(EventName.colorSlotListSub_battle, slotRare);
		}
	}
	public virtual void SubColorSlotList_BattlePreview(List<int> list, int slotRare)
	{
		if (slotRare > 0 && slotRare < 4 && colorSlotListBattle.Contains(slotRare))
		{
			list.Remove(slotRare);
			EventCenter.Instance().EventTrigger(EventName.colorSlotListSub_battlePreview, slotRare);
		}
	}

	/// <summary>
	/// Adds offset to shipLoadLimit with no bounds check; the event carries the change rather than
	/// the new limit.
	/// </summary>
	public void SetLoad(int offset)
	{
		this.shipLoadLimit += offset;
		EventCenter.Instance().EventTrigger(EventName.loadLimit, offset);
	}
	public ShipUnitController FindShipUnitByCoor(int x,int y)
	{
		ShipCell shipCell = grid.GetContent(x, y);
		// Yields null when the cell is null or holds no unit controller.
		if(shipCell != null && shipCell.shipUnitController != null)
		{
			return shipCell.shipUnitController;
		}
		return null;
	}
	public ShipCell FindShipCellByCoor(int x, int y)
	{
		return grid.GetContent(x, y);
	}

	/// <summary>
	/// Matches on the unit controller's own coor.y, not on the cell's, and considers only cells
	/// that hold a controller.
	/// </summary>
	public List<ShipUnitController> GetShipUnitsByLine(int y)
	{
		List<ShipUnitController> shipUnits = new List<ShipUnitController>();
		this.grid.TraversalGridContent(delegate (ShipCell shipCell)
		{
			if (shipCell.shipUnitController != null)
			{
				if (shipCell.shipUnitController.coor.y == y)
				{
					shipUnits.Add(shipCell.shipUnitController);
				}
			}
		});
		return shipUnits;
	}
	/// <summary>
	/// Matches on each cell's coor.y; GetShipCellsByVerticle does the same on coor.x.
	/// </summary>
	public List<ShipCell> GetShipCellsByLine(int y)
	{
		List<ShipCell> result = new List<ShipCell>();
		this.grid.TraversalGridContent(delegate (ShipCell shipCell)
		{
			if (shipCell != null)
			{
				if (shipCell.coor.y == y)
				{
					result.Add(shipCell);
				}
			}
		});
		return result;
	}
	public List<ShipCell> GetShipCellsByVerticle(int x)
	{
		List<ShipCell> result = new List<ShipCell>();
		this.grid.TraversalGridContent(delegate (ShipCell shipCell)
		{
			if (shipCell != null)
			{
				if (shipCell.coor.x == x)
				{
					result.Add(shipCell);
				}
			}
		});
		return result;
	}

	public List<ShipUnitController> GetShipUnits()
	{
		List<ShipUnitController> shipUnits = new List<ShipUnitController>();
		this.grid.TraversalGridContent(delegate (ShipCell shipCell)
		{
			if (shipCell.shipUnitController != null)
			{
				shipUnits.Add(shipCell.shipUnitController);
			}
		});
		return shipUnits;
	}
	/// <summary>
	/// Keeps only units tagged as Cannon.
	/// </summary>
	public List<ShipUnitController> GetShipCannons()
	{
		List<ShipUnitController> shipUnits = new List<ShipUnitController>();
		this.grid.TraversalGridContent(delegate (ShipCell shipCell)
		{
			if (shipCell.shipUnitController != null && shipCell.shipUnitController.shipUnitTag == ShipUnitTag.Cannon)
			{
				shipUnits.Add(shipCell.shipUnitController);
			}
		});
		return shipUnits;
	}
	public List<ShipCell> GetEquipedShipCells()
	{
		List<ShipCell> shipCells = new List<ShipCell>();
		// The grid is built on first use by InitGrid. The base InitGrid is empty, so this depends
		// on a subclass assigning grid there.
		if(grid == null)
		{
			this.InitGrid();
		}
		this.grid.TraversalGridContent(delegate (ShipCell shipCell)
		{
			if (shipCell.shipCellStatus == ShipCellStatus.Equipped)
			{
				shipCells.Add(shipCell);
			}
		});
		return shipCells;
	}
	public List<ShipCell> GetEmptyShipCells()
	{
		List<ShipCell> shipCells = new List<ShipCell>();
		if (grid == null)
		{
			this.InitGrid();
		}
		this.grid.TraversalGridContent(delegate (ShipCell shipCell)
		{
			// A cell counts as empty when its status is anything but None and it holds no unit
			// controller.
			if (shipCell.shipCellStatus != ShipCellStatus.None && shipCell.shipUnitController == null)
			{
				shipCells.Add(shipCell);
			}
		});
		return shipCells;
	}

	/// <summary>
	/// Sums GetEquiptLimit over every cell that holds unit data; the result is 0 when none do.
	/// </summary>
	public int GetShipUnitsEquiptLimits()
	{
		int limit = 0;
		this.grid.TraversalGridContent(delegate (ShipCell shipCell)
		{
			if(shipCell.unitData != null)
			{
				limit += shipCell.unitData.GetEquiptLimit();
			}
		});
		return limit;
	}

	public bool CheckUnitIsEquipted(UnitData unitData)
	{
		bool check = false;
		this.grid.TraversalGridContent(delegate (ShipCell shipCell)
		{
			if (shipCell.unitData == unitData)
			{
				check = true;
				// This return only ends the current callback. The traversal still visits the
				// remaining cells, but check stays true once set.
				return;
			}
		});
		return check;
	}
}
