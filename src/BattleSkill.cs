/*
 * Wires a ship-part skill into the global event bus according to the marker interfaces its
 * subclass implements, and gives subclasses helpers for picking grid units and cells, creating and
 * loading energy, resolving battle results and keeping talent values. InitNormalSkill and
 * RemoveNormalSkill handle run-level events such as shop, coin and area changes. InitBattleSkill
 * and RemoveBattleSkill handle battle events and are called as a pair with isPlayer unchanged in
 * between, because turn events are chosen by side. Many selection helpers build a list from a grid
 * and then raise an event carrying that same list, so listeners can edit it before it is filtered
 * or returned. Real actions have Preview twins that raise separate Preview events, and
 * dynamicValuePairs keeps preview copies of once and num equal to their real values at preview
 * start and end.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Utils;


/// <summary>
/// 零件攻击技能
/// </summary>
[Serializable]
public class BattleSkill
{
	/// <summary>
	/// Which side the skill belongs to. InitBattleSkill and RemoveBattleSkill use it to map the
	/// side-relative turn interfaces onto absolute event names; the opposite-ship helpers pass its
	/// negation with getShipUnits and getShipCannons; it also sets the centre-line offset and the
	/// lose-twice rule. Set it before InitBattleSkill and keep it until RemoveBattleSkill, or the
	/// removal names different events from the ones that were subscribed.
	/// </summary>
	public bool isPlayer = true;
	/// <summary>
	/// Maps each real dynamic value to its preview twin. While it holds entries, PreviewStart and
	/// PreviewEnd are subscribed and copy each key's value into its paired preview.
	/// SignInDynamicValuePair subscribes them on the first entry; SignOutDynamicValuePair or
	/// RemoveBattleSkill unsubscribes them when the map is emptied.
	/// </summary>
	protected Dictionary<IDynamicValue, IDynamicValue> dynamicValuePairs = new Dictionary<IDynamicValue, IDynamicValue>();

	/// <summary>
	/// Data of the ship this skill acts on. Its grid is what the own-side selection helpers walk,
	/// and IsSameFlag(ShipData) compares against it.
	/// </summary>
	public ShipData shipData;
	/// <summary>
	/// Controller of the same ship. Side checks read its playerflag, OppositeData and
	/// OppositeController pick the other ship by its runtime type, and it supplies the removal list
	/// used by IsAround and the per-row power containers. It must be set before any of these
	/// helpers run.
	/// </summary>
	protected ShipController shipController;

	#region Init

	/// <summary>
	/// Subscribes each run-level handler the concrete skill implements, one marker interface per
	/// event; a skill implementing none of them registers nothing. None of these events depend on
	/// isPlayer. RemoveNormalSkill checks the same interfaces and removes the same delegates, so a
	/// subscription added here needs a matching removal there.
	/// </summary>
	public virtual void InitNormalSkill()
	{
		// The interface test decides whether to subscribe; the method group bound to this instance
		// yields a delegate equal to the one RemoveNormalSkill builds the same way, which is what
		// lets removal find it.
		if (this is IProcessInited)
		{
			EventCenter.Instance().AddEventListener(EventName.processInited, (this as IProcessInited).OnProcessInited);
		}
		if (this is IProcessInitedAfter)
		{
			EventCenter.Instance().AddEventListener(EventName.processInitedAfter, (this as IProcessInitedAfter).OnProcessInitedAfter);
		}
		if (this is IProcessNewArea)
		{
			EventCenter.Instance().AddEventListener(EventName.processNewArea, (this as IProcessNewArea).OnProcessNewArea);
		}
		if (this is IAdd)
		{
			EventCenter.Instance().AddEventListener<ItemTreasure>(EventName.addTreasure, (this as IAdd).OnAdd);
		}
		if (this is IAddCoin)
		{
			EventCenter.Instance().AddEventListener<int>(EventName.addCoin, (this as IAddCoin).OnAddCoin);
		}
		if (this is ICostCoin)
		{
			EventCenter.Instance().AddEventListener<int>(EventName.costCoin, (this as ICostCoin).OnCostCoin);
		}
		if (this is IHealDamage_Normal)
		{
			// Registration has no ship filter, so the handler is reached for whichever ShipData
			// the trigger names; IsSameFlag(ShipData) is the helper for telling this skill's own
			// ship apart.
			EventCenter.Instance().AddEventListener<ShipData, int>(EventName.healDamage_normal, (this as IHealDamage_Normal).OnHealDamage_Normal);
		}
		if (this is ITakeDamage_Normal)
		{
			EventCenter.Instance().AddEventListener<ShipData, int>(EventName.takeDamage_normal, (this as ITakeDamage_Normal).OnTakeDamage_Normal);
		}
		if (this is IAddMove_Normal)
		{
			EventCenter.Instance().AddEventListener<ShipData, int>(EventName.moveAdd_normal, (this as IAddMove_Normal).OnAddMove_Normal);
		}
		if (this is ISubMove_Normal)
		{
			EventCenter.Instance().AddEventListener<ShipData, int>(EventName.moveSub_normal, (this as ISubMove_Normal).OnSubMove_Normal);
		}
		if (this is IEnterShop)
		{
			EventCenter.Instance().AddEventListener(EventName.enterShop, (this as IEnterShop).OnEnterShop);
		}
		if (this is IRefreshShop)
		{
			EventCenter.Instance().AddEventListener(EventName.refreshedShop, (this as IRefreshShop).OnRefreshShop);
		}
		if (this is IEnteredShop)
		{
			EventCenter.Instance().AddEventListener(EventName.enteredShop, (this as IEnteredShop).OnEnteredShop);
		}
		if (this is IBuy)
		{
			EventCenter.Instance().AddEventListener<Item, ShopPrice, int>(EventName.buy, (this as IBuy).OnBuy);
		}
		if (this is ILeaveShop)
		{
			EventCenter.Instance().AddEventListener(EventName.leaveShop, (this as ILeaveShop).OnLeaveShop);
		}
		if (this is ILeavedShop)
		{
			EventCenter.Instance().AddEventListener(EventName.leavedShop, (this as ILeavedShop).OnLeavedShop);
		}
		if (this is IEventStart)
		{
			EventCenter.Instance().AddEventListener<EventGroupItem>(EventName.eventStart, (this as IEventStart).OnEventStart);
		}
		if (this is IEventBountyStart)
		{
			EventCenter.Instance().AddEventListener<int>(EventName.eventBountyStart, (this as IEventBountyStart).OnEventBountyStart);
		}
		if (this is IEventOver)
		{
			EventCenter.Instance().AddEventListener(EventName.eventOver, (this as IEventOver).OnEventOver);
		}
		if (this is IBountyEventFinished)
		{
			EventCenter.Instance().AddEventListener(EventName.bountyEventFinished, (this as IBountyEventFinished).OnBountyEventFinished);
		}
		if (this is IAddAUnit)
		{
			EventCenter.Instance().AddEventListener<UnitData>(EventName.addItem, (this as IAddAUnit).OnAddAUnit);
		}
		if (this is IRemoveAUnit)
		{
			EventCenter.Instance().AddEventListener<UnitData>(EventName.removeItem, (this as IRemoveAUnit).OnRemoveAUnit);
		}
		if (this is IVacationStart)
		{
			EventCenter.Instance().AddEventListener(EventName.startVacation, (this as IVacationStart).OnVacationStart);
		}
		if (this is IVacationEnd)
		{
			EventCenter.Instance().AddEventListener(EventName.endVacation, (this as IVacationEnd).OnVacationEnd);
		}
		// Selection hooks: the direction helpers raise selectDirUnits and selectDirCells with the
		// list they are building, so a skill listening here can add or remove entries in that list
		// before the caller filters or returns it.
		if (this is ISelectDirUnits)
		{
			EventCenter.Instance().AddEventListener<List<ShipUnitController>, ShipUnitTag, ShipUnitController, Vector2Int[]>(EventName.selectDirUnits, (this as ISelectDirUnits).OnSelectDirUnits);
		}
		if (this is ISelectDirCells)
		{
			EventCenter.Instance().AddEventListener<List<ShipCell>, ShipUnitController, Vector2Int[]>(EventName.selectDirCells, (this as ISelectDirCells).OnSelectDirCells);
		}
		// One interface covers both the row and column unit events, so both handlers are added
		// together here and removed together in RemoveNormalSkill.
		if (this is ISelectLineColUnits)
		{
			EventCenter.Instance().AddEventListener<List<ShipUnitController>, ShipUnitTag, BattleSkill, int>(EventName.selectLineUnits, (this as ISelectLineColUnits).OnSelectLineUnits);
			EventCenter.Instance().AddEventListener<List<ShipUnitController>, ShipUnitTag, BattleSkill, int>(EventName.selectColUnits, (this as ISelectLineColUnits).OnSelectColUnits);
		}
		if (this is ISelectLineColCells)
		{
			EventCenter.Instance().AddEventListener<List<ShipCell>, BattleSkill, int>(EventName.selectLineCells, (this as ISelectLineColCells).OnSelectLineCells);
		}
	}

	/// <summary>
	/// Mirror of InitNormalSkill: for each implemented interface it unsubscribes the same delegate
	/// from the same event. It keeps no record of what was added and re-derives the set from the
	/// interfaces, so the two methods must list the same interface and event pairs.
	/// </summary>
	public virtual void RemoveNormalSkill()
	{
		if (this is IProcessInited)
		{
			EventCenter.Instance().RemoveEventListener(EventName.processInited, (this as IProcessInited).OnProcessInited);
		}
		if (this is IProcessInitedAfter)
		{
			EventCenter.Instance().RemoveEventListener(EventName.processInitedAfter, (this as IProcessInitedAfter).OnProcessInitedAfter);
		}
		if (this is IProcessNewArea)
		{
			EventCenter.Instance().RemoveEventListener(EventName.processNewArea, (this as IProcessNewArea).OnProcessNewArea);
		}
		if (this is IAdd)
		{
			EventCenter.Instance().RemoveEventListener<ItemTreasure>(EventName.addTreasure, (this as IAdd).OnAdd);
		}
		if (this is IAddCoin)
		{
			EventCenter.Instance().RemoveEventListener<int>(EventName.addCoin, (this as IAddCoin).OnAddCoin);
		}
		if (this is ICostCoin)
		{
			EventCenter.Instance().RemoveEventListener<int>(EventName.costCoin, (this as ICostCoin).OnCostCoin);
		}
		if (this is IHealDamage_Normal)
		{
			EventCenter.Instance().RemoveEventListener<ShipData, int>(EventName.healDamage_normal, (this as IHealDamage_Normal).OnHealDamage_Normal);
		}
		if (this is ITakeDamage_Normal)
		{
			EventCenter.Instance().RemoveEventListener<ShipData, int>(EventName.takeDamage_normal, (this as ITakeDamage_Normal).OnTakeDamage_Normal);
		}
		if (this is IAddMove_Normal)
		{
			EventCenter.Instance().RemoveEventListener<ShipData, int>(EventName.moveAdd_normal, (this as IAddMove_Normal).OnAddMove_Normal);
		}
		if (this is ISubMove_Normal)
		{
			EventCenter.Instance().RemoveEventListener<ShipData, int>(EventName.moveSub_normal, (this as ISubMove_Normal).OnSubMove_Normal);
		}
		if (this is IEnterShop)
		{
			EventCenter.Instance().RemoveEventListener(EventName.enterShop, (this as IEnterShop).OnEnterShop);
		}
		if (this is IRefreshShop)
		{
			EventCenter.Instance().RemoveEventListener(EventName.refreshedShop, (this as IRefreshShop).OnRefreshShop);
		}
		if (this is IEnteredShop)
		{
			EventCenter.Instance().RemoveEventListener(EventName.enteredShop, (this as IEnteredShop).OnEnteredShop);
		}
		if (this is IBuy)
		{
			EventCenter.Instance().RemoveEventListener<Item, ShopPrice, int>(EventName.buy, (this as IBuy).OnBuy);
		}
		if (this is ILeaveShop)
		{
			EventCenter.Instance().RemoveEventListener(EventName.leaveShop, (this as ILeaveShop).OnLeaveShop);
		}
		if (this is ILeavedShop)
		{
			EventCenter.Instance().RemoveEventListener(EventName.leavedShop, (this as ILeavedShop).OnLeavedShop);
		}
		if (this is IEventStart)
		{
			EventCenter.Instance().RemoveEventListener<EventGroupItem>(EventName.eventStart, (this as IEventStart).OnEventStart);
		}
		if (this is IEventBountyStart)
		{
			EventCenter.Instance().RemoveEventListener<int>(EventName.eventBountyStart, (this as IEventBountyStart).OnEventBountyStart);
		}
		if (this is IEventOver)
		{
			EventCenter.Instance().RemoveEventListener(EventName.eventOver, (this as IEventOver).OnEventOver);
		}
		if (this is IBountyEventFinished)
		{
			EventCenter.Instance().RemoveEventListener(EventName.bountyEventFinished, (this as IBountyEventFinished).OnBountyEventFinished);
		}
		if (this is IAddAUnit)
		{
			EventCenter.Instance().RemoveEventListener<UnitData>(EventName.addItem, (this as IAddAUnit).OnAddAUnit);
		}
		if (this is IRemoveAUnit)
		{
			EventCenter.Instance().RemoveEventListener<UnitData>(EventName.removeItem, (this as IRemoveAUnit).OnRemoveAUnit);
		}
		if (this is IVacationStart)
		{
			EventCenter.Instance().RemoveEventListener(EventName.startVacation, (this as IVacationStart).OnVacationStart);
		}
		if (this is IVacationEnd)
		{
			EventCenter.Instance().RemoveEventListener(EventName.endVacation, (this as IVacationEnd).OnVacationEnd);
		}
		if (this is ISelectDirUnits)
		{
			EventCenter.Instance().RemoveEventListener<List<ShipUnitController>, ShipUnitTag, ShipUnitController, Vector2Int[]>(EventName.selectDirUnits, (this as ISelectDirUnits).OnSelectDirUnits);
		}
		if (this is ISelectDirCells)
		{
			EventCenter.Instance().RemoveEventListener<List<ShipCell>, ShipUnitController, Vector2Int[]>(EventName.selectDirCells, (this as ISelectDirCells).OnSelectDirCells);
		}
		if (this is ISelectLineColUnits)
		{
			EventCenter.Instance().RemoveEventListener<List<ShipUnitController>, ShipUnitTag, BattleSkill, int>(EventName.selectLineUnits, (this as ISelectLineColUnits).OnSelectLineUnits);
			EventCenter.Instance().RemoveEventListener<List<ShipUnitController>, ShipUnitTag, BattleSkill, int>(EventName.selectColUnits, (this as ISelectLineColUnits).OnSelectColUnits);
		}
		if (this is ISelectLineColCells)
		{
			EventCenter.Instance().RemoveEventListener<List<ShipCell>, BattleSkill, int>(EventName.selectLineCells, (this as ISelectLineColCells).OnSelectLineCells);
		}
	}

	/// <summary>
	/// Subscribes the battle handlers the concrete skill implements. Many interfaces register a
	/// real handler and a Preview handler on paired event names, so preview runs reach a separate
	/// method from real runs. Turn interfaces are relative to the skill's side. The last step
	/// registers the once and num pairs, which also subscribes PreviewStart and PreviewEnd when the
	/// pair map was empty.
	/// </summary>
	public virtual void InitBattleSkill()
	{
		if (this is IPreviewStart)
		{
			EventCenter.Instance().AddEventListener<ShipUnitController>(EventName.previewStart, (this as IPreviewStart).OnPreviewStart);
		}
		if (this is IPreviewEnd)
		{
			EventCenter.Instance().AddEventListener(EventName.previewEnd, (this as IPreviewEnd).OnPreviewEnd);
		}
		if (this is IPreviewEndOver)
		{
			EventCenter.Instance().AddEventListener(EventName.previewEndOver, (this as IPreviewEndOver).OnPreviewEndOver);
		}
		if (this is IBattleStartPreBefore)
		{
			EventCenter.Instance().AddEventListener(EventName.battleStartPreBefore, (this as IBattleStartPreBefore).OnBattleStartPreBefore);
		}
		if (this is IBattleStartPre)
		{
			EventCenter.Instance().AddEventListener(EventName.battleStartPre, (this as IBattleStartPre).OnBattleStartPre);
		}
		if (this is IBattleStart)
		{
			EventCenter.Instance().AddEventListener(EventName.battleStart, (this as IBattleStart).OnBattleStart);
		}
		if (this is IBattleStartEnd)
		{
			EventCenter.Instance().AddEventListener(EventName.battleStartEnd, (this as IBattleStartEnd).OnBattleStartEnd);
		}
		if (this is IBattleStartEndAfter)
		{
			EventCenter.Instance().AddEventListener(EventName.battleStartEndAfter, (this as IBattleStartEndAfter).OnBattleStartEndAfter);
		}
		if (this is IBattleStartEndAfterOver)
		{
			EventCenter.Instance().AddEventListener(EventName.battleStartEndAfterOver, (this as IBattleStartEndAfterOver).OnBattleStartEndAfterOver);
		}
		// Side-relative turn events: for a player skill (isPlayer true) IEnemyTurnPre listens to
		// enemyTurnPre; for an enemy-side skill the same handler listens to playerTurnPre, since
		// for that skill the player is the opponent. The IPlayerTurn blocks below swap the other
		// way, so Player in those interface names means the skill's own side.
		if (this is IEnemyTurnPre)
		{
			EventCenter.Instance().AddEventListener(isPlayer ? EventName.enemyTurnPre : EventName.playerTurnPre, (this as IEnemyTurnPre).OnEnemyTurnPre);
		}
		if (this is IEnemyTurnPreAfter)
		{
			EventCenter.Instance().AddEventListener(isPlayer ? EventName.enemyTurnPreAfter : EventName.playerTurnPreAfter, (this as IEnemyTurnPreAfter).OnEnemyTurnPreAfter);
		}
		if (this is IEnemyTurnStart)
		{
			EventCenter.Instance().AddEventListener(isPlayer ? EventName.enemyTurnStart : EventName.playerTurnStart, (this as IEnemyTurnStart).OnEnemyTurnStart);
		}
		if (this is IEnemyTurn)
		{
			EventCenter.Instance().AddEventListener(isPlayer ? EventName.enemyTurn : EventName.playerTurn, (this as IEnemyTurn).OnEnemyTurn);
		}
		if (this is IEnemyTurnAfter)
		{
			EventCenter.Instance().AddEventListener(isPlayer ? EventName.enemyTurnAfter : EventName.playerTurnAfter, (this as IEnemyTurnAfter).OnEnemyTurnAfter);
		}
		if (this is IEnemyTurnAfterOver)
		{
			EventCenter.Instance().AddEventListener(isPlayer ? EventName.enemyTurnAfterOver : EventName.playerTurnAfterOver, (this as IEnemyTurnAfterOver).OnEnemyTurnAfterOver);
		}
		if (this is IEnemyTurnEndBefore)
		{
			EventCenter.Instance().AddEventListener(isPlayer ? EventName.enemyTurnEndBefore : EventName.playerTurnEndBefore, (this as IEnemyTurnEndBefore).OnEnemyTurnEndBefore);
		}
		if (this is IEnemyTurnEnd)
		{
			EventCenter.Instance().AddEventListener(isPlayer ? EventName.enemyTurnEnd : EventName.playerTurnEnd, (this as IEnemyTurnEnd).OnEnemyTurnEnd);
		}
		if (this is IEnemyTurnEndAfter)
		{
			EventCenter.Instance().AddEventListener(isPlayer ? EventName.enemyTurnEndAfter : EventName.playerTurnEndAfter, (this as IEnemyTurnEndAfter).OnEnemyTurnEndAfter);
		}
		if (this is IPlayerTurnInit)
		{
			EventCenter.Instance().AddEventListener(isPlayer ? EventName.playerTurnInit : EventName.enemyTurnInit, (this as IPlayerTurnInit).OnPlayerTurnInit);
		}
		if (this is IPlayerTurnPre)
		{
			EventCenter.Instance().AddEventListener(isPlayer ? EventName.playerTurnPre : EventName.enemyTurnPre, (this as IPlayerTurnPre).OnPlayerTurnPre);
		}
		if (this is IPlayerTurnPreAfter)
		{
			EventCenter.Instance().AddEventListener(isPlayer ? EventName.playerTurnPreAfter : EventName.enemyTurnPreAfter, (this as IPlayerTurnPreAfter).OnPlayerTurnPreAfter);
		}
		// Follows the own-side mapping: a player skill hears playerTurnCount, an enemy-side skill
		// hears enemyTurnCount through the same handler.
		if (this is ITurnCount)
		{
			EventCenter.Instance().AddEventListener(isPlayer ? EventName.playerTurnCount : EventName.enemyTurnCount, (this as ITurnCount).OnTurnCount);
		}
		if (this is IPlayerTurnStart)
		{
			EventCenter.Instance().AddEventListener(isPlayer ? EventName.playerTurnStart : EventName.enemyTurnStart, (this as IPlayerTurnStart).OnPlayerTurnStart);
		}
		if (this is IPlayerTurn)
		{
			EventCenter.Instance().AddEventListener(isPlayer ? EventName.playerTurn : EventName.enemyTurn, (this as IPlayerTurn).OnPlayerTurn);
		}
		if (this is IPlayerTurnAfter)
		{
			EventCenter.Instance().AddEventListener(isPlayer ? EventName.playerTurnAfter : EventName.enemyTurnAfter, (this as IPlayerTurnAfter).OnPlayerTurnAfter);
		}
		if (this is IPlayerTurnAfterOver)
		{
			EventCenter.Instance().AddEventListener(isPlayer ? EventName.playerTurnAfterOver : EventName.enemyTurnAfterOver, (this as IPlayerTurnAfterOver).OnPlayerTurnAfterOver);
		}
		if (this is IPlayerTurnEndBefore)
		{
			EventCenter.Instance().AddEventListener(isPlayer ? EventName.playerTurnEndBefore : EventName.enemyTurnEndBefore, (this as IPlayerTurnEndBefore).OnPlayerTurnEndBefore);
		}
		if (this is IPlayerTurnEnd)
		{
			EventCenter.Instance().AddEventListener(isPlayer ? EventName.playerTurnEnd : EventName.enemyTurnEnd, (this as IPlayerTurnEnd).OnPlayerTurnEnd);
		}
		if (this is IPlayerTurnEndAfter)
		{
			EventCenter.Instance().AddEventListener(isPlayer ? EventName.playerTurnEndAfter : EventName.enemyTurnEndAfter, (this as IPlayerTurnEndAfter).OnPlayerTurnEndAfter);
		}
		// Turn calculation, clear-load, battle end and battle clear events are shared by both
		// sides, so they ignore isPlayer and a skill on either ship receives them.
		if (this is ITurnCaculatePre)
		{
			EventCenter.Instance().AddEventListener(EventName.turnCaculatePre, (this as ITurnCaculatePre).OnTurnCaculatePre);
		}
		if (this is ITurnCaculate)
		{
			EventCenter.Instance().AddEventListener(EventName.turnCaculate, (this as ITurnCaculate).OnTurnCaculate);
		}
		if (this is ITurnCaculateEnd)
		{
			EventCenter.Instance().AddEventListener(EventName.turnCaculateEnd, (this as ITurnCaculateEnd).OnTurnCaculateEnd);
		}
		if (this is IClearLoadEnd)
		{
			EventCenter.Instance().AddEventListener(EventName.clearLoadEnd, (this as IClearLoadEnd).OnClearLoadEnd);
		}
		if (this is IBattleEnd)
		{
			EventCenter.Instance().AddEventListener(EventName.battleEnd, (this as IBattleEnd).OnBattleEnd);
		}
		if (this is IBattleClear)
		{
			EventCenter.Instance().AddEventListener(EventName.battleClear, (this as IBattleClear).OnBattleClear);
		}
		// From here most interfaces register two handlers, one on the real event and one on its
		// Preview twin, so RemoveBattleSkill has to remove both names for the same interface.
		if (this is ITryLoadPower)
		{
			EventCenter.Instance().AddEventListener<EnergyData, ShipUnitController>(EventName.tryLoadPower, (this as ITryLoadPower).OnTryLoadPower);
			EventCenter.Instance().AddEventListener<EnergyData, ShipUnitController>(EventName.tryLoadPowerPreview, (this as ITryLoadPower).OnTryLoadPowerPreview);
		}
		if (this is IPowerToContainer)
		{
			EventCenter.Instance().AddEventListener<PowerData>(EventName.powerToContainer, (this as IPowerToContainer).OnPowerToContainer);
			EventCenter.Instance().AddEventListener<PowerData>(EventName.powerToContainerPreview, (this as IPowerToContainer).OnPowerToContainerPreview);
		}
		if (this is ILoadPower)
		{
			EventCenter.Instance().AddEventListener<PowerData>(EventName.loadPower, (this as ILoadPower).OnLoadPower);
			EventCenter.Instance().AddEventListener<PowerData>(EventName.loadPowerPreview, (this as ILoadPower).OnLoadPowerPreview);
		}
		if (this is IPowerLoading)
		{
			EventCenter.Instance().AddEventListener<PowerData>(EventName.powerLoading, (this as IPowerLoading).OnPowerLoading);
			EventCenter.Instance().AddEventListener<PowerData>(EventName.powerLoadingPreview, (this as IPowerLoading).OnPowerLoadingPreview);
		}
		if (this is IPowerLoaded)
		{
			EventCenter.Instance().AddEventListener<PowerData>(EventName.powerLoaded, (this as IPowerLoaded).OnPowerLoaded);
			EventCenter.Instance().AddEventListener<PowerData>(EventName.powerLoadedPreview, (this as IPowerLoaded).OnPowerLoadedPreview);
		}
		if (this is IPowerLoadedAfter)
		{
			EventCenter.Instance().AddEventListener<PowerData>(EventName.powerLoadedAfter, (this as IPowerLoadedAfter).OnPowerLoadedAfter);
			EventCenter.Instance().AddEventListener<PowerData>(EventName.powerLoadedAfterPreview, (this as IPowerLoadedAfter).OnPowerLoadedAfterPreview);
		}
		if (this is IPowerLoadedAfterOver)
		{
			EventCenter.Instance().AddEventListener<PowerData>(EventName.powerLoadedAfterOver, (this as IPowerLoadedAfterOver).OnPowerLoadedAfterOver);
			EventCenter.Instance().AddEventListener<PowerData>(EventName.powerLoadedAfterOverPreview, (this as IPowerLoadedAfterOver).OnPowerLoadedAfterOverPreview);
		}
		if (this is IClearPower)
		{
			EventCenter.Instance().AddEventListener(EventName.clearLoad, (this as IClearPower).OnClearPower);
		}
		if (this is IPowerChange)
		{
			EventCenter.Instance().AddEventListener(EventName.updatePowerShow, (this as IPowerChange).OnPowerChange);
		}
		// Per-frame hooks go to MonoManager instead of EventCenter; RemoveBattleSkill removes the
		// same delegates from MonoManager.
		if (this is IUpdater)
		{
			MonoManager.Instance().AddUpdateListener((this as IUpdater).OnUpdater);
		}
		if (this is ILateUpdater)
		{
			MonoManager.Instance().AddUpdateListener((this as ILateUpdater).OnLateUpdater);
		}
		if (this is IUseListener)
		{
			EventCenter.Instance().AddEventListener<ShipUnitController, Action>(EventName.use, (this as IUseListener).OnUseListener);
			EventCenter.Instance().AddEventListener<ShipUnitController, Action>(EventName.usePreview, (this as IUseListener).OnUseListenerPreview);
		}
		if (this is ITimesListener)
		{
			EventCenter.Instance().AddEventListener<ShipUnitController, Action>(EventName.times, (this as ITimesListener).OnTimesListener);
			EventCenter.Instance().AddEventListener<ShipUnitController, Action>(EventName.timesPreview, (this as ITimesListener).OnTimesListenerPreview);
		}
		if (this is ICreatePower)
		{
			EventCenter.Instance().AddEventListener<EnergyData>(EventName.createPower, (this as ICreatePower).OnCreatePower);
			EventCenter.Instance().AddEventListener<EnergyDataPreview>(EventName.createPowerPreview, (this as ICreatePower).OnCreatePowerPreview);
		}
		if (this is ICreatePowerByUnit)
		{
			EventCenter.Instance().AddEventListener<EnergyData, ShipUnitController>(EventName.createPowerByUnit, (this as ICreatePowerByUnit).OnCreatePowerByUnit);
			EventCenter.Instance().AddEventListener<EnergyDataPreview, ShipUnitController>(EventName.createPowerByUnitPreview, (this as ICreatePowerByUnit).OnCreatePowerByUnitPreview);
		}
		if (this is ICreatedPower)
		{
			EventCenter.Instance().AddEventListener<EnergyData>(EventName.createdPower, (this as ICreatedPower).OnCreatedPower);
			EventCenter.Instance().AddEventListener<EnergyDataPreview>(EventName.createdPowerPreview, (this as ICreatedPower).OnCreatedPowerPreview);
		}
		if (this is ICreatePowerPre)
		{
			EventCenter.Instance().AddEventListener<EnergyData>(EventName.createPowerPre, (this as ICreatePowerPre).OnCreatePowerPre);
			EventCenter.Instance().AddEventListener<EnergyDataPreview>(EventName.createPowerPrePreview, (this as ICreatePowerPre).OnCreatePowerPrePreview);
		}
		if (this is ICreatedPowerByUnit)
		{
			EventCenter.Instance().AddEventListener<EnergyData, ShipUnitController>(EventName.createdPowerByUnit, (this as ICreatedPowerByUnit).OnCreatedPowerByUnit);
			EventCenter.Instance().AddEventListener<EnergyDataPreview, ShipUnitController>(EventName.createdPowerByUnitPreview, (this as ICreatedPowerByUnit).OnCreatedPowerByUnitPreview);
		}
		if (this is ICreatePowerPreByUnit)
		{
			EventCenter.Instance().AddEventListener<EnergyData, ShipUnitController>(EventName.createPowerPreByUnit, (this as ICreatePowerPreByUnit).OnCreatePowerPreByUnit);
			EventCenter.Instance().AddEventListener<EnergyDataPreview, ShipUnitController>(EventName.createPowerPreByUnitPreview, (this as ICreatePowerPreByUnit).OnCreatePowerPreByUnitPreview);
		}
		if (this is IPowerPointUp)
		{
			EventCenter.Instance().AddEventListener<PowerController>(EventName.powerPointUp, (this as IPowerPointUp).OnPowerPointUp);
			EventCenter.Instance().AddEventListener<EnergyDataPreview>(EventName.powerPointUpPreview, (this as IPowerPointUp).OnPowerPointUpPreview);
		}
		if (this is IPowerColorUp)
		{
			EventCenter.Instance().AddEventListener<PowerController>(EventName.powerColorUp, (this as IPowerColorUp).OnPowerColorUp);
			EventCenter.Instance().AddEventListener<EnergyDataPreview>(EventName.powerColorUpPreview, (this as IPowerColorUp).OnPowerColorUpPreview);
		}
		if (this is IPowerColorDown)
		{
			EventCenter.Instance().AddEventListener<PowerController>(EventName.powerColorDown, (this as IPowerColorDown).OnPowerColorDown);
			EventCenter.Instance().AddEventListener<EnergyDataPreview>(EventName.powerColorDownPreview, (this as IPowerColorDown).OnPowerColorDownPreview);
		}
		if (this is IPowerColorAdd)
		{
			EventCenter.Instance().AddEventListener<EnergyData, List<PowerColor>>(EventName.powerColorAdd, (this as IPowerColorAdd).OnPowerColorAdd);
			EventCenter.Instance().AddEventListener<EnergyDataPreview, List<PowerColor>>(EventName.powerColorAddPreview, (this as IPowerColorAdd).OnPowerColorAddPreview);
		}
		if (this is ITurnCaculate_DamagePre)
		{
			EventCenter.Instance().AddEventListener<DamageMaker>(EventName.turnCaculate_DamagePre, (this as ITurnCaculate_DamagePre).OnTurnCaculate_DamagePre);
		}
		if (this is ITurnCaculate_Damaged)
		{
			EventCenter.Instance().AddEventListener<DamageMaker, int>(EventName.turnCaculate_Damaged, (this as ITurnCaculate_Damaged).OnTurnCaculate_Damaged);
		}
		if (this is IShieldHealed)
		{
			EventCenter.Instance().AddEventListener<ShipData, int>(EventName.shieldHealed, (this as IShieldHealed).OnShieldHealed);
			EventCenter.Instance().AddEventListener<ShipData, int>(EventName.shieldHealedPreview, (this as IShieldHealed).OnShieldHealedPreview);
		}
		if (this is IShieldDamaged)
		{
			EventCenter.Instance().AddEventListener<ShipData, int>(EventName.shieldDamaged, (this as IShieldDamaged).OnShieldDamaged);
			EventCenter.Instance().AddEventListener<ShipData, int>(EventName.shieldDamagedPreview, (this as IShieldDamaged).OnShieldDamagedPreview);
		}
		if (this is IHPDamagePre)
		{
			EventCenter.Instance().AddEventListener<ShipData, DynamicValue<int>>(EventName.hpDamagePre, (this as IHPDamagePre).OnHPDamagePre);
			EventCenter.Instance().AddEventListener<ShipData, DynamicValue<int>>(EventName.hpDamagePrePreview, (this as IHPDamagePre).OnHPDamagePrePreview);
		}
		if (this is IHPDamaged)
		{
			EventCenter.Instance().AddEventListener<ShipData, DynamicValue<int>>(EventName.hpDamaged, (this as IHPDamaged).OnHPDamaged);
			EventCenter.Instance().AddEventListener<ShipData, DynamicValue<int>>(EventName.hpDamagedPreview, (this as IHPDamaged).OnHPDamagedPreview);
		}
		if (this is IMoveCheck)
		{
			EventCenter.Instance().AddEventListener<ShipController>(EventName.moveCheck, (this as IMoveCheck).OnMoveCheck);
			EventCenter.Instance().AddEventListener<ShipController>(EventName.moveCheckPreview, (this as IMoveCheck).OnMoveCheckPreview);
		}
		if (this is IMove)
		{
			EventCenter.Instance().AddEventListener<ShipController, int>(EventName.moved, (this as IMove).OnMove);
			EventCenter.Instance().AddEventListener<ShipController, int>(EventName.movedPreview, (this as IMove).OnMovePreview);
		}
		if (this is IMoveNumChange)
		{
			EventCenter.Instance().AddEventListener<ShipData, int>(EventName.moveChangeInBattle, (this as IMoveNumChange).OnMoveNumChange);
			EventCenter.Instance().AddEventListener<ShipData, int>(EventName.moveChangeInBattlePreview, (this as IMoveNumChange).OnMoveNumChangePreview);
		}
		if (this is IShieldBreak)
		{
			EventCenter.Instance().AddEventListener<ShipData>(EventName.shieldBreak, (this as IShieldBreak).OnShieldBreak);
			EventCenter.Instance().AddEventListener<ShipData>(EventName.shieldBreakPreview, (this as IShieldBreak).OnShieldBreakPreview);
		}
		if (this is IDestroyPowerCore)
		{
			EventCenter.Instance().AddEventListener<EnergyData>(EventName.destroyPowerCore, (this as IDestroyPowerCore).OnDestroyPowerCore);
			EventCenter.Instance().AddEventListener<EnergyDataPreview>(EventName.destroyPowerCorePreview, (this as IDestroyPowerCore).OnDestroyPowerCorePreview);
		}
		if (this is ISleep)
		{
			EventCenter.Instance().AddEventListener<ShipUnitController>(EventName.sleep, (this as ISleep).OnSleep);
			EventCenter.Instance().AddEventListener<ShipUnitController>(EventName.sleepPreview, (this as ISleep).OnSleepPreview);
		}
		if (this is IWake)
		{
			EventCenter.Instance().AddEventListener<ShipUnitController>(EventName.wake, (this as IWake).OnWake);
			EventCenter.Instance().AddEventListener<ShipUnitController>(EventName.wakePreview, (this as IWake).OnWakePreview);
		}
		if (this is IExchange)
		{
			EventCenter.Instance().AddEventListener<ShipCell, ShipCell>(EventName.exchange, (this as IExchange).OnExchange);
			EventCenter.Instance().AddEventListener<ShipCell, ShipCell>(EventName.exchangePreview, (this as IExchange).OnExchangePreview);
		}
		if (this is IExchangePre)
		{
			EventCenter.Instance().AddEventListener<ShipCell, ShipCell>(EventName.exchangePre, (this as IExchangePre).OnExchangePre);
			EventCenter.Instance().AddEventListener<ShipCell, ShipCell>(EventName.exchangePrePreview, (this as IExchangePre).OnExchangePrePreview);
		}
		// Load-full listeners receive the unit plus an object sender; the TriggerLoadFullTwice
		// helpers pass the calling skill as that sender.
		if (this is ILoadFullListener)
		{
			EventCenter.Instance().AddEventListener<ShipUnitController, object>(EventName.loadFull, (this as ILoadFullListener).OnLoadFullListener);
			EventCenter.Instance().AddEventListener<ShipUnitController, object>(EventName.loadFullPreview, (this as ILoadFullListener).OnLoadFullListenerPreview);
		}
		if (this is IOverclockListener)
		{
			EventCenter.Instance().AddEventListener<ShipUnitController>(EventName.overclock, (this as IOverclockListener).OnOverclockListner);
			EventCenter.Instance().AddEventListener<ShipUnitController>(EventName.overclockPreview, (this as IOverclockListener).OnOverclockListnerPreview);
		}
		if (this is IChargeListener)
		{
			EventCenter.Instance().AddEventListener<ShipUnitController, PowerData, DynamicValue<int>>(EventName.charge, (this as IChargeListener).OnChargeListener);
			EventCenter.Instance().AddEventListener<ShipUnitController, PowerData, DynamicValue<int>>(EventName.chargePreview, (this as IChargeListener).OnChargeListenerPreview);
		}
		if (this is IChargeTriggerListener)
		{
			EventCenter.Instance().AddEventListener<ShipUnitController>(EventName.chargeTrigger, (this as IChargeTriggerListener).OnChargeTriggerListener);
			EventCenter.Instance().AddEventListener<ShipUnitController>(EventName.chargeTriggerPreview, (this as IChargeTriggerListener).OnChargeTriggerListenerPreview);
		}
		if (this is ISumListener)
		{
			EventCenter.Instance().AddEventListener<ShipUnitController, PowerData>(EventName.sum, (this as ISumListener).OnSumListener);
			EventCenter.Instance().AddEventListener<ShipUnitController, PowerData>(EventName.sumPreview, (this as ISumListener).OnSumListenerPreview);
		}
		if (this is ISumTriggerListener)
		{
			EventCenter.Instance().AddEventListener<ShipUnitController, object>(EventName.sumTrigger, (this as ISumTriggerListener).OnSumTriggerListener);
			EventCenter.Instance().AddEventListener<ShipUnitController, object>(EventName.sumTriggerPreview, (this as ISumTriggerListener).OnSumTriggerListenerPreview);
		}
		if (this is ITriangleListener)
		{
			EventCenter.Instance().AddEventListener<ShipUnitController, PowerData>(EventName.triangle, (this as ITriangleListener).OnTriangleListener);
			EventCenter.Instance().AddEventListener<ShipUnitController, PowerData>(EventName.trianglePreview, (this as ITriangleListener).OnTriangleListenerPreview);
		}
		if (this is ITriangleTriggerListener)
		{
			EventCenter.Instance().AddEventListener<ShipUnitController>(EventName.triangleTrigger, (this as ITriangleTriggerListener).OnTriangleTriggerListener);
			EventCenter.Instance().AddEventListener<ShipUnitController>(EventName.triangleTriggerPreview, (this as ITriangleTriggerListener).OnTriangleTriggerListenerPreview);
		}
		if (this is ITriColorListener)
		{
			EventCenter.Instance().AddEventListener<ShipUnitController, PowerData>(EventName.triColor, (this as ITriColorListener).OnTriColorListener);
			EventCenter.Instance().AddEventListener<ShipUnitController, PowerData>(EventName.triColorPreview, (this as ITriColorListener).OnTriColorListenerPreview);
		}
		if (this is ITriColorTriggerListener)
		{
			EventCenter.Instance().AddEventListener<ShipUnitController>(EventName.triColorTrigger, (this as ITriColorTriggerListener).OnTriColorTriggerListener);
			EventCenter.Instance().AddEventListener<ShipUnitController>(EventName.triColorTriggerPreview, (this as ITriColorTriggerListener).OnTriColorTriggerListenerPreview);
		}
		if (this is ICountDownTriggerListener)
		{
			EventCenter.Instance().AddEventListener<ShipUnitController, Action>(EventName.countDownTrigger, (this as ICountDownTriggerListener).OnCountDownTriggerListener);
		}
		if (this is IBreak)
		{
			EventCenter.Instance().AddEventListener(EventName.breakTrigger, (this as IBreak).OnBreak);
			EventCenter.Instance().AddEventListener(EventName.breakTriggerPreview, (this as IBreak).OnBreakPreview);
		}
		if (this is IPowerAddedChange)
		{
			EventCenter.Instance().AddEventListener<PowerData>(EventName.powerAddedChange, (this as IPowerAddedChange).OnPowerAddedChange);
		}
		if (this is IPowerAddedAdd)
		{
			EventCenter.Instance().AddEventListener<PowerData, int>(EventName.powerAddedAdd, (this as IPowerAddedAdd).OnPowerAddedAdd);
			EventCenter.Instance().AddEventListener<PowerData, int>(EventName.powerAddedAddPreview, (this as IPowerAddedAdd).OnPowerAddedAddPreview);
		}
		if (this is IPowerAddedRemove)
		{
			EventCenter.Instance().AddEventListener<PowerData, int>(EventName.powerAddedRemove, (this as IPowerAddedRemove).OnPowerAddedRemove);
			EventCenter.Instance().AddEventListener<PowerData, int>(EventName.powerAddedRemovePreview, (this as IPowerAddedRemove).OnPowerAddedRemovePreview);
		}
		if (this is IWinListener)
		{
			EventCenter.Instance().AddEventListener<BattleResultInfo>(EventName.win, (this as IWinListener).OnWinListener);
		}
		if (this is ILoseListener)
		{
			EventCenter.Instance().AddEventListener<BattleResultInfo>(EventName.lose, (this as ILoseListener).OnLoseListener);
		}
		if (this is IEqualListener)
		{
			EventCenter.Instance().AddEventListener<BattleResultInfo>(EventName.equal, (this as IEqualListener).OnEqualListener);
		}
		// battleResultCheck carries the status being tested, the unit and the actual result.
		// CheckBattleResultHandle and CheckResultPreview raise it once per status key and then
		// read the first argument's Value, so a handler here can change which status counts as
		// met.
		if (this is IBattleResultCheck)
		{
			EventCenter.Instance().AddEventListener<DynamicValue<ResultStatus>, ShipUnitController, ResultStatus>(EventName.battleResultCheck, (this as IBattleResultCheck).OnBattleResultCheck);
		}
		if (this is IDestroyUnit)
		{
			EventCenter.Instance().AddEventListener<ShipUnitController>(EventName.destroyUnit, (this as IDestroyUnit).OnDestroyUnit);
			EventCenter.Instance().AddEventListener<ShipUnitController>(EventName.destroyUnitPreview, (this as IDestroyUnit).OnDestroyUnitPreview);
		}
		if (this is IDisturb)
		{
			EventCenter.Instance().AddEventListener<ShipUnitSlot>(EventName.disturbSlot, (this as IDisturb).OnDisturb);
			EventCenter.Instance().AddEventListener<ShipUnitSlot>(EventName.disturbSlotPreview, (this as IDisturb).OnDisturbPreview);
		}
		if (this is IDisturbUnit)
		{
			EventCenter.Instance().AddEventListener<ShipUnitController>(EventName.disturbUnit, (this as IDisturbUnit).OnDisturbUnit);
			EventCenter.Instance().AddEventListener<ShipUnitController>(EventName.disturbUnitPreview, (this as IDisturbUnit).OnDisturbUnitPreview);
		}
		// Pairs the real once and num values with their preview copies, seeding each preview from
		// its real value. Running this last means the preview sync listeners are added after all
		// interface subscriptions.
		SignInDynamicValuePair(once, oncePreview);
		SignInDynamicValuePair(num, numPreview);
	}

	/// <summary>
	/// Mirror of InitBattleSkill: unsubscribes by the same interface tests and the same
	/// isPlayer-based event names, including the MonoManager hooks, then drops every dynamic-value
	/// pair.
	/// </summary>
	protected virtual void RemoveBattleSkill()
	{
		if (this is IPreviewStart)
		{
			EventCenter.Instance().RemoveEventListener<ShipUnitController>(EventName.previewStart, (this as IPreviewStart).OnPreviewStart);
		}
		if (this is IPreviewEnd)
		{
			EventCenter.Instance().RemoveEventListener(EventName.previewEnd, (this as IPreviewEnd).OnPreviewEnd);
		}
		if (this is IPreviewEndOver)
		{
			EventCenter.Instance().RemoveEventListener(EventName.previewEndOver, (this as IPreviewEndOver).OnPreviewEndOver);
		}
		if (this is IBattleStartPreBefore)
		{
			EventCenter.Instance().RemoveEventListener(EventName.battleStartPreBefore, (this as IBattleStartPreBefore).OnBattleStartPreBefore);
		}
		if (this is IBattleStartPre)
		{
			EventCenter.Instance().RemoveEventListener(EventName.battleStartPre, (this as IBattleStartPre).OnBattleStartPre);
		}
		if (this is IBattleStart)
		{
			EventCenter.Instance().RemoveEventListener(EventName.battleStart, (this as IBattleStart).OnBattleStart);
		}
		if (this is IBattleStartEnd)
		{
			EventCenter.Instance().RemoveEventListener(EventName.battleStartEnd, (this as IBattleStartEnd).OnBattleStartEnd);
		}
		if (this is IBattleStartEndAfter)
		{
			EventCenter.Instance().RemoveEventListener(EventName.battleStartEndAfter, (this as IBattleStartEndAfter).OnBattleStartEndAfter);
		}
		if (this is IBattleStartEndAfterOver)
		{
			EventCenter.Instance().RemoveEventListener(EventName.battleStartEndAfterOver, (this as IBattleStartEndAfterOver).OnBattleStartEndAfterOver);
		}
		if (this is IEnemyTurnPre)
		{
			// Uses the same isPlayer choice as the subscription; if isPlayer changed since
			// InitBattleSkill, this names the opposite event and the subscription on the original
			// name is not touched.
			EventCenter.Instance().RemoveEventListener(isPlayer ? EventName.enemyTurnPre : EventName.playerTurnPre, (this as IEnemyTurnPre).OnEnemyTurnPre);
		}
		if (this is IEnemyTurnPreAfter)
		{
			EventCenter.Instance().RemoveEventListener(isPlayer ? EventName.enemyTurnPreAfter : EventName.playerTurnPreAfter, (this as IEnemyTurnPreAfter).OnEnemyTurnPreAfter);
		}
		if (this is IEnemyTurnStart)
		{
			EventCenter.Instance().RemoveEventListener(isPlayer ? EventName.enemyTurnStart : EventName.playerTurnStart, (this as IEnemyTurnStart).OnEnemyTurnStart);
		}
		if (this is IEnemyTurn)
		{
			EventCenter.Instance().RemoveEventListener(isPlayer ? EventName.enemyTurn : EventName.playerTurn, (this as IEnemyTurn).OnEnemyTurn);
		}
		if (this is IEnemyTurnAfter)
		{
			EventCenter.Instance().RemoveEventListener(isPlayer ? EventName.enemyTurnAfter : EventName.playerTurnAfter, (this as IEnemyTurnAfter).OnEnemyTurnAfter);
		}
		if (this is IEnemyTurnAfterOver)
		{
			EventCenter.Instance().RemoveEventListener(isPlayer ? EventName.enemyTurnAfterOver : EventName.playerTurnAfterOver, (this as IEnemyTurnAfterOver).OnEnemyTurnAfterOver);
		}
		if (this is IEnemyTurnEndBefore)
		{
			EventCenter.Instance().RemoveEventListener(isPlayer ? EventName.enemyTurnEndBefore : EventName.playerTurnEndBefore, (this as IEnemyTurnEndBefore).OnEnemyTurnEndBefore);
		}
		if (this is IEnemyTurnEnd)
		{
			EventCenter.Instance().RemoveEventListener(isPlayer ? EventName.enemyTurnEnd : EventName.playerTurnEnd, (this as IEnemyTurnEnd).OnEnemyTurnEnd);
		}
		if (this is IEnemyTurnEndAfter)
		{
			EventCenter.Instance().RemoveEventListener(isPlayer ? EventName.enemyTurnEndAfter : EventName.playerTurnEndAfter, (this as IEnemyTurnEndAfter).OnEnemyTurnEndAfter);
		}
		if (this is IPlayerTurnInit)
		{
			EventCenter.Instance().RemoveEventListener(isPlayer ? EventName.playerTurnInit : EventName.enemyTurnInit, (this as IPlayerTurnInit).OnPlayerTurnInit);
		}
		if (this is IPlayerTurnPre)
		{
			EventCenter.Instance().RemoveEventListener(isPlayer ? EventName.playerTurnPre : EventName.enemyTurnPre, (this as IPlayerTurnPre).OnPlayerTurnPre);
		}
		if (this is IPlayerTurnPreAfter)
		{
			EventCenter.Instance().RemoveEventListener(isPlayer ? EventName.playerTurnPreAfter : EventName.enemyTurnPreAfter, (this as IPlayerTurnPreAfter).OnPlayerTurnPreAfter);
		}
		if (this is ITurnCount)
		{
			EventCenter.Instance().RemoveEventListener(isPlayer ? EventName.playerTurnCount : EventName.enemyTurnCount, (this as ITurnCount).OnTurnCount);
		}
		if (this is IPlayerTurnStart)
		{
			EventCenter.Instance().RemoveEventListener(isPlayer ? EventName.playerTurnStart : EventName.enemyTurnStart, (this as IPlayerTurnStart).OnPlayerTurnStart);
		}
		if (this is IPlayerTurn)
		{
			EventCenter.Instance().RemoveEventListener(isPlayer ? EventName.playerTurn : EventName.enemyTurn, (this as IPlayerTurn).OnPlayerTurn);
		}
		if (this is IPlayerTurnAfter)
		{
			EventCenter.Instance().RemoveEventListener(isPlayer ? EventName.playerTurnAfter : EventName.enemyTurnAfter, (this as IPlayerTurnAfter).OnPlayerTurnAfter);
		}
		if (this is IPlayerTurnAfterOver)
		{
			EventCenter.Instance().RemoveEventListener(isPlayer ? EventName.playerTurnAfterOver : EventName.enemyTurnAfterOver, (this as IPlayerTurnAfterOver).OnPlayerTurnAfterOver);
		}
		if (this is IPlayerTurnEndBefore)
		{
			EventCenter.Instance().RemoveEventListener(isPlayer ? EventName.playerTurnEndBefore : EventName.enemyTurnEndBefore, (this as IPlayerTurnEndBefore).OnPlayerTurnEndBefore);
		}
		if (this is IPlayerTurnEnd)
		{
			EventCenter.Instance().RemoveEventListener(isPlayer ? EventName.playerTurnEnd : EventName.enemyTurnEnd, (this as IPlayerTurnEnd).OnPlayerTurnEnd);
		}
		if (this is IPlayerTurnEndAfter)
		{
			EventCenter.Instance().RemoveEventListener(isPlayer ? EventName.playerTurnEndAfter : EventName.enemyTurnEndAfter, (this as IPlayerTurnEndAfter).OnPlayerTurnEndAfter);
		}
		if (this is ITurnCaculatePre)
		{
			EventCenter.Instance().RemoveEventListener(EventName.turnCaculatePre, (this as ITurnCaculatePre).OnTurnCaculatePre);
		}
		if (this is ITurnCaculate)
		{
			EventCenter.Instance().RemoveEventListener(EventName.turnCaculate, (this as ITurnCaculate).OnTurnCaculate);
		}
		if (this is ITurnCaculateEnd)
		{
			EventCenter.Instance().RemoveEventListener(EventName.turnCaculateEnd, (this as ITurnCaculateEnd).OnTurnCaculateEnd);
		}
		if (this is IClearLoadEnd)
		{
			EventCenter.Instance().RemoveEventListener(EventName.clearLoadEnd, (this as IClearLoadEnd).OnClearLoadEnd);
		}
		if (this is IBattleEnd)
		{
			EventCenter.Instance().RemoveEventListener(EventName.battleEnd, (this as IBattleEnd).OnBattleEnd);
		}
		if (this is IBattleClear)
		{
			EventCenter.Instance().RemoveEventListener(EventName.battleClear, (this as IBattleClear).OnBattleClear);
		}
		if (this is ITryLoadPower)
		{
			EventCenter.Instance().RemoveEventListener<EnergyData, ShipUnitController>(EventName.tryLoadPower, (this as ITryLoadPower).OnTryLoadPower);
			EventCenter.Instance().RemoveEventListener<EnergyData, ShipUnitController>(EventName.tryLoadPowerPreview, (this as ITryLoadPower).OnTryLoadPowerPreview);
		}
		if (this is IPowerToContainer)
		{
			EventCenter.Instance().RemoveEventListener<PowerData>(EventName.powerToContainer, (this as IPowerToContainer).OnPowerToContainer);
			EventCenter.Instance().RemoveEventListener<PowerData>(EventName.powerToContainerPreview, (this as IPowerToContainer).OnPowerToContainerPreview);
		}
		if (this is ILoadPower)
		{
			EventCenter.Instance().RemoveEventListener<PowerData>(EventName.loadPower, (this as ILoadPower).OnLoadPower);
			EventCenter.Instance().RemoveEventListener<PowerData>(EventName.loadPowerPreview, (this as ILoadPower).OnLoadPowerPreview);
		}
		if (this is IPowerLoading)
		{
			EventCenter.Instance().RemoveEventListener<PowerData>(EventName.powerLoading, (this as IPowerLoading).OnPowerLoading);
			EventCenter.Instance().RemoveEventListener<PowerData>(EventName.powerLoadingPreview, (this as IPowerLoading).OnPowerLoadingPreview);
		}
		if (this is IPowerLoaded)
		{
			EventCenter.Instance().RemoveEventListener<PowerData>(EventName.powerLoaded, (this as IPowerLoaded).OnPowerLoaded);
			EventCenter.Instance().RemoveEventListener<PowerData>(EventName.powerLoadedPreview, (this as IPowerLoaded).OnPowerLoadedPreview);
		}
		if (this is IPowerLoadedAfter)
		{
			EventCenter.Instance().RemoveEventListener<PowerData>(EventName.powerLoadedAfter, (this as IPowerLoadedAfter).OnPowerLoadedAfter);
			EventCenter.Instance().RemoveEventListener<PowerData>(EventName.powerLoadedAfterPreview, (this as IPowerLoadedAfter).OnPowerLoadedAfterPreview);
		}
		if (this is IPowerLoadedAfterOver)
		{
			EventCenter.Instance().RemoveEventListener<PowerData>(EventName.powerLoadedAfterOver, (this as IPowerLoadedAfterOver).OnPowerLoadedAfterOver);
			EventCenter.Instance().RemoveEventListener<PowerData>(EventName.powerLoadedAfterOverPreview, (this as IPowerLoadedAfterOver).OnPowerLoadedAfterOverPreview);
		}
		if (this is IUseListener)
		{
			EventCenter.Instance().RemoveEventListener<ShipUnitController, Action>(EventName.use, (this as IUseListener).OnUseListener);
			EventCenter.Instance().RemoveEventListener<ShipUnitController, Action>(EventName.usePreview, (this as IUseListener).OnUseListenerPreview);
		}
		if (this is ITimesListener)
		{
			EventCenter.Instance().RemoveEventListener<ShipUnitController, Action>(EventName.times, (this as ITimesListener).OnTimesListener);
			EventCenter.Instance().RemoveEventListener<ShipUnitController, Action>(EventName.timesPreview, (this as ITimesListener).OnTimesListenerPreview);
		}
		if (this is ICreatePower)
		{
			EventCenter.Instance().RemoveEventListener<EnergyData>(EventName.createPower, (this as ICreatePower).OnCreatePower);
			EventCenter.Instance().RemoveEventListener<EnergyDataPreview>(EventName.createPowerPreview, (this as ICreatePower).OnCreatePowerPreview);
		}
		if (this is ICreatedPower)
		{
			EventCenter.Instance().RemoveEventListener<EnergyData>(EventName.createdPower, (this as ICreatedPower).OnCreatedPower);
			EventCenter.Instance().RemoveEventListener<EnergyDataPreview>(EventName.createdPowerPreview, (this as ICreatedPower).OnCreatedPowerPreview);
		}
		if (this is ICreatePowerByUnit)
		{
			EventCenter.Instance().RemoveEventListener<EnergyData, ShipUnitController>(EventName.createPowerByUnit, (this as ICreatePowerByUnit).OnCreatePowerByUnit);
			EventCenter.Instance().RemoveEventListener<EnergyDataPreview, ShipUnitController>(EventName.createPowerByUnitPreview, (this as ICreatePowerByUnit).OnCreatePowerByUnitPreview);
		}
		if (this is ICreatePowerPre)
		{
			EventCenter.Instance().RemoveEventListener<EnergyData>(EventName.createPowerPre, (this as ICreatePowerPre).OnCreatePowerPre);
			EventCenter.Instance().RemoveEventListener<EnergyDataPreview>(EventName.createPowerPrePreview, (this as ICreatePowerPre).OnCreatePowerPrePreview);
		}
		if (this is ICreatedPowerByUnit)
		{
			EventCenter.Instance().RemoveEventListener<EnergyData, ShipUnitController>(EventName.createdPowerByUnit, (this as ICreatedPowerByUnit).OnCreatedPowerByUnit);
			EventCenter.Instance().RemoveEventListener<EnergyDataPreview, ShipUnitController>(EventName.createdPowerByUnitPreview, (this as ICreatedPowerByUnit).OnCreatedPowerByUnitPreview);
		}
		if (this is ICreatePowerPreByUnit)
		{
			EventCenter.Instance().RemoveEventListener<EnergyData, ShipUnitController>(EventName.createPowerPreByUnit, (this as ICreatePowerPreByUnit).OnCreatePowerPreByUnit);
			EventCenter.Instance().RemoveEventListener<EnergyDataPreview, ShipUnitController>(EventName.createPowerPreByUnitPreview, (this as ICreatePowerPreByUnit).OnCreatePowerPreByUnitPreview);
		}
		if (this is IClearPower)
		{
			EventCenter.Instance().RemoveEventListener(EventName.clearLoad, (this as IClearPower).OnClearPower);
		}
		if (this is IPowerChange)
		{
			EventCenter.Instance().RemoveEventListener(EventName.updatePowerShow, (this as IPowerChange).OnPowerChange);
		}
		if (this is IUpdater)
		{
			MonoManager.Instance().RemoveUpdateListener((this as IUpdater).OnUpdater);
		}
		if (this is ILateUpdater)
		{
			MonoManager.Instance().RemoveUpdateListener((this as ILateUpdater).OnLateUpdater);
		}
		if (this is IPowerPointUp)
		{
			EventCenter.Instance().RemoveEventListener<PowerController>(EventName.powerPointUp, (this as IPowerPointUp).OnPowerPointUp);
			EventCenter.Instance().RemoveEventListener<EnergyDataPreview>(EventName.powerPointUpPreview, (this as IPowerPointUp).OnPowerPointUpPreview);
		}
		if (this is IPowerColorUp)
		{
			EventCenter.Instance().RemoveEventListener<PowerController>(EventName.powerColorUp, (this as IPowerColorUp).OnPowerColorUp);
			EventCenter.Instance().RemoveEventListener<EnergyDataPreview>(EventName.powerColorUpPreview, (this as IPowerColorUp).OnPowerColorUpPreview);
		}
		if (this is IPowerColorDown)
		{
			EventCenter.Instance().RemoveEventListener<PowerController>(EventName.powerColorDown, (this as IPowerColorDown).OnPowerColorDown);
			EventCenter.Instance().RemoveEventListener<EnergyDataPreview>(EventName.powerColorDownPreview, (this as IPowerColorDown).OnPowerColorDownPreview);
		}
		if (this is IPowerColorAdd)
		{
			EventCenter.Instance().RemoveEventListener<EnergyData, List<PowerColor>>(EventName.powerColorAdd, (this as IPowerColorAdd).OnPowerColorAdd);
			EventCenter.Instance().RemoveEventListener<EnergyDataPreview, List<PowerColor>>(EventName.powerColorAddPreview, (this as IPowerColorAdd).OnPowerColorAddPreview);
		}
		if (this is ITurnCaculate_DamagePre)
		{
			EventCenter.Instance().RemoveEventListener<DamageMaker>(EventName.turnCaculate_DamagePre, (this as ITurnCaculate_DamagePre).OnTurnCaculate_DamagePre);
		}
		if (this is ITurnCaculate_Damaged)
		{
			EventCenter.Instance().RemoveEventListener<DamageMaker, int>(EventName.turnCaculate_Damaged, (this as ITurnCaculate_Damaged).OnTurnCaculate_Damaged);
		}
		if (this is IShieldHealed)
		{
			EventCenter.Instance().RemoveEventListener<ShipData, int>(EventName.shieldHealed, (this as IShieldHealed).OnShieldHealed);
			EventCenter.Instance().RemoveEventListener<ShipData, int>(EventName.shieldHealedPreview, (this as IShieldHealed).OnShieldHealedPreview);
		}
		if (this is IShieldDamaged)
		{
			EventCenter.Instance().RemoveEventListener<ShipData, int>(EventName.shieldDamaged, (this as IShieldDamaged).OnShieldDamaged);
			EventCenter.Instance().RemoveEventListener<ShipData, int>(EventName.shieldDamagedPreview, (this as IShieldDamaged).OnShieldDamagedPreview);
		}
		if (this is IHPDamagePre)
		{
			EventCenter.Instance().RemoveEventListener<ShipData, DynamicValue<int>>(EventName.hpDamagePre, (this as IHPDamagePre).OnHPDamagePre);
			EventCenter.Instance().RemoveEventListener<ShipData, DynamicValue<int>>(EventName.hpDamagePrePreview, (this as IHPDamagePre).OnHPDamagePrePreview);
		}
		if (this is IHPDamaged)
		{
			EventCenter.Instance().RemoveEventListener<ShipData, DynamicValue<int>>(EventName.hpDamaged, (this as IHPDamaged).OnHPDamaged);
			EventCenter.Instance().RemoveEventListener<ShipData, DynamicValue<int>>(EventName.hpDamagedPreview, (this as IHPDamaged).OnHPDamagedPreview);
		}
		if (this is IMoveCheck)
		{
			EventCenter.Instance().RemoveEventListener<ShipController>(EventName.moveCheck, (this as IMoveCheck).OnMoveCheck);
			EventCenter.Instance().RemoveEventListener<ShipController>(EventName.moveCheckPreview, (this as IMoveCheck).OnMoveCheckPreview);
		}
		if (this is IMove)
		{
			EventCenter.Instance().RemoveEventListener<ShipController, int>(EventName.moved, (this as IMove).OnMove);
			EventCenter.Instance().RemoveEventListener<ShipController, int>(EventName.movedPreview, (this as IMove).OnMovePreview);
		}
		if (this is IMoveNumChange)
		{
			EventCenter.Instance().RemoveEventListener<ShipData, int>(EventName.moveChangeInBattle, (this as IMoveNumChange).OnMoveNumChange);
			EventCenter.Instance().RemoveEventListener<ShipData, int>(EventName.moveChangeInBattlePreview, (this as IMoveNumChange).OnMoveNumChangePreview);
		}
		if (this is IShieldBreak)
		{
			EventCenter.Instance().RemoveEventListener<ShipData>(EventName.shieldBreak, (this as IShieldBreak).OnShieldBreak);
			EventCenter.Instance().RemoveEventListener<ShipData>(EventName.shieldBreakPreview, (this as IShieldBreak).OnShieldBreakPreview);
		}
		if (this is IDestroyPowerCore)
		{
			EventCenter.Instance().RemoveEventListener<EnergyData>(EventName.destroyPowerCore, (this as IDestroyPowerCore).OnDestroyPowerCore);
			EventCenter.Instance().RemoveEventListener<EnergyDataPreview>(EventName.destroyPowerCorePreview, (this as IDestroyPowerCore).OnDestroyPowerCorePreview);
		}
		if (this is ISleep)
		{
			EventCenter.Instance().RemoveEventListener<ShipUnitController>(EventName.sleep, (this as ISleep).OnSleep);
			EventCenter.Instance().RemoveEventListener<ShipUnitController>(EventName.sleepPreview, (this as ISleep).OnSleepPreview);
		}
		if (this is IWake)
		{
			EventCenter.Instance().RemoveEventListener<ShipUnitController>(EventName.wake, (this as IWake).OnWake);
			EventCenter.Instance().RemoveEventListener<ShipUnitController>(EventName.wakePreview, (this as IWake).OnWakePreview);
		}
		if (this is IExchange)
		{
			EventCenter.Instance().RemoveEventListener<ShipCell, ShipCell>(EventName.exchange, (this as IExchange).OnExchange);
			EventCenter.Instance().RemoveEventListener<ShipCell, ShipCell>(EventName.exchangePreview, (this as IExchange).OnExchangePreview);
		}
		if (this is IExchangePre)
		{
			EventCenter.Instance().RemoveEventListener<ShipCell, ShipCell>(EventName.exchangePre, (this as IExchangePre).OnExchangePre);
			EventCenter.Instance().RemoveEventListener<ShipCell, ShipCell>(EventName.exchangePrePreview, (this as IExchangePre).OnExchangePrePreview);
		}
		if (this is ILoadFullListener)
		{
			EventCenter.Instance().RemoveEventListener<ShipUnitController, object>(EventName.loadFull, (this as ILoadFullListener).OnLoadFullListener);
			EventCenter.Instance().RemoveEventListener<ShipUnitController, object>(EventName.loadFullPreview, (this as ILoadFullListener).OnLoadFullListenerPreview);
		}
		if (this is IOverclockListener)
		{
			EventCenter.Instance().RemoveEventListener<ShipUnitController>(EventName.overclock, (this as IOverclockListener).OnOverclockListner);
			EventCenter.Instance().RemoveEventListener<ShipUnitController>(EventName.overclockPreview, (this as IOverclockListener).OnOverclockListnerPreview);
		}
		if (this is IChargeListener)
		{
			EventCenter.Instance().RemoveEventListener<ShipUnitController, PowerData, DynamicValue<int>>(EventName.charge, (this as IChargeListener).OnChargeListener);
			EventCenter.Instance().RemoveEventListener<ShipUnitController, PowerData, DynamicValue<int>>(EventName.chargePreview, (this as IChargeListener).OnChargeListenerPreview);
		}
		if (this is IChargeTriggerListener)
		{
			EventCenter.Instance().RemoveEventListener<ShipUnitController>(EventName.chargeTrigger, (this as IChargeTriggerListener).OnChargeTriggerListener);
			EventCenter.Instance().RemoveEventListener<ShipUnitController>(EventName.chargeTriggerPreview, (this as IChargeTriggerListener).OnChargeTriggerListenerPreview);
		}
		if (this is ISumListener)
		{
			EventCenter.Instance().RemoveEventListener<ShipUnitController, PowerData>(EventName.sum, (this as ISumListener).OnSumListener);
			EventCenter.Instance().RemoveEventListener<ShipUnitController, PowerData>(EventName.sumPreview, (this as ISumListener).OnSumListenerPreview);
		}
		if (this is ISumTriggerListener)
		{
			EventCenter.Instance().RemoveEventListener<ShipUnitController, object>(EventName.sumTrigger, (this as ISumTriggerListener).OnSumTriggerListener);
			EventCenter.Instance().RemoveEventListener<ShipUnitController, object>(EventName.sumTriggerPreview, (this as ISumTriggerListener).OnSumTriggerListenerPreview);
		}
		if (this is ITriangleListener)
		{
			EventCenter.Instance().RemoveEventListener<ShipUnitController, PowerData>(EventName.triangle, (this as ITriangleListener).OnTriangleListener);
			EventCenter.Instance().RemoveEventListener<ShipUnitController, PowerData>(EventName.trianglePreview, (this as ITriangleListener).OnTriangleListenerPreview);
		}
		if (this is ITriangleTriggerListener)
		{
			EventCenter.Instance().RemoveEventListener<ShipUnitController>(EventName.triangleTrigger, (this as ITriangleTriggerListener).OnTriangleTriggerListener);
			EventCenter.Instance().RemoveEventListener<ShipUnitController>(EventName.triangleTriggerPreview, (this as ITriangleTriggerListener).OnTriangleTriggerListenerPreview);
		}
		if (this is ITriColorListener)
		{
			EventCenter.Instance().RemoveEventListener<ShipUnitController, PowerData>(EventName.triColor, (this as ITriColorListener).OnTriColorListener);
			EventCenter.Instance().RemoveEventListener<ShipUnitController, PowerData>(EventName.triColorPreview, (this as ITriColorListener).OnTriColorListenerPreview);
		}
		if (this is ITriColorTriggerListener)
		{
			EventCenter.Instance().RemoveEventListener<ShipUnitController>(EventName.triColorTrigger, (this as ITriColorTriggerListener).OnTriColorTriggerListener);
			EventCenter.Instance().RemoveEventListener<ShipUnitController>(EventName.triColorTriggerPreview, (this as ITriColorTriggerListener).OnTriColorTriggerListenerPreview);
		}
		if (this is ICountDownTriggerListener)
		{
			EventCenter.Instance().RemoveEventListener<ShipUnitController, Action>(EventName.countDownTrigger, (this as ICountDownTriggerListener).OnCountDownTriggerListener);
		}
		if (this is IBreak)
		{
			EventCenter.Instance().RemoveEventListener(EventName.breakTrigger, (this as IBreak).OnBreak);
			EventCenter.Instance().RemoveEventListener(EventName.breakTriggerPreview, (this as IBreak).OnBreakPreview);
		}
		if (this is IPowerAddedChange)
		{
			EventCenter.Instance().RemoveEventListener<PowerData>(EventName.powerAddedChange, (this as IPowerAddedChange).OnPowerAddedChange);
		}
		if (this is IPowerAddedAdd)
		{
			EventCenter.Instance().RemoveEventListener<PowerData, int>(EventName.powerAddedAdd, (this as IPowerAddedAdd).OnPowerAddedAdd);
			EventCenter.Instance().RemoveEventListener<PowerData, int>(EventName.powerAddedAddPreview, (this as IPowerAddedAdd).OnPowerAddedAddPreview);
		}
		if (this is IPowerAddedRemove)
		{
			EventCenter.Instance().RemoveEventListener<PowerData, int>(EventName.powerAddedRemove, (this as IPowerAddedRemove).OnPowerAddedRemove);
			EventCenter.Instance().RemoveEventListener<PowerData, int>(EventName.powerAddedRemovePreview, (this as IPowerAddedRemove).OnPowerAddedRemovePreview);
		}
		if (this is IWinListener)
		{
			EventCenter.Instance().RemoveEventListener<BattleResultInfo>(EventName.win, (this as IWinListener).OnWinListener);
		}
		if (this is ILoseListener)
		{
			EventCenter.Instance().RemoveEventListener<BattleResultInfo>(EventName.lose, (this as ILoseListener).OnLoseListener);
		}
		if (this is IEqualListener)
		{
			EventCenter.Instance().RemoveEventListener<BattleResultInfo>(EventName.equal, (this as IEqualListener).OnEqualListener);
		}
		if (this is IBattleResultCheck)
		{
			EventCenter.Instance().RemoveEventListener<DynamicValue<ResultStatus>, ShipUnitController, ResultStatus>(EventName.battleResultCheck, (this as IBattleResultCheck).OnBattleResultCheck);
		}
		if (this is IDestroyUnit)
		{
			EventCenter.Instance().RemoveEventListener<ShipUnitController>(EventName.destroyUnit, (this as IDestroyUnit).OnDestroyUnit);
			EventCenter.Instance().RemoveEventListener<ShipUnitController>(EventName.destroyUnitPreview, (this as IDestroyUnit).OnDestroyUnitPreview);
		}
		if (this is IDisturb)
		{
			EventCenter.Instance().RemoveEventListener<ShipUnitSlot>(EventName.disturbSlot, (this as IDisturb).OnDisturb);
			EventCenter.Instance().RemoveEventListener<ShipUnitSlot>(EventName.disturbSlotPreview, (this as IDisturb).OnDisturbPreview);
		}
		if (this is IDisturbUnit)
		{
			EventCenter.Instance().RemoveEventListener<ShipUnitController>(EventName.disturbUnit, (this as IDisturbUnit).OnDisturbUnit);
			EventCenter.Instance().RemoveEventListener<ShipUnitController>(EventName.disturbUnitPreview, (this as IDisturbUnit).OnDisturbUnitPreview);
		}
		// Clears all pairs at once, including any a subclass added through SignInDynamicValuePair,
		// and unsubscribes the preview sync listeners only when there was something to clear. If
		// the map was already empty, either nothing was signed in or SignOutDynamicValuePair
		// already removed them.
		if (dynamicValuePairs.Count > 0)
		{
			dynamicValuePairs.Clear();
			EventCenter.Instance().RemoveEventListener<ShipUnitController>(EventName.previewStart, PreviewStart);
			EventCenter.Instance().RemoveEventListener(EventName.previewEnd, PreviewEnd);
		}
	}

	#endregion

	#region Check

	/// <summary>
	/// True when both controllers report the same playerflag. Both other and this skill's
	/// shipController must be non-null.
	/// </summary>
	protected bool IsSameFlag(ShipBaseController other)
	{
		if (other.playerflag == shipController.playerflag)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Resolves a unit to its owning ship controller, then compares sides through the controller
	/// overload.
	/// </summary>
	protected bool IsSameFlag(ShipUnitController other)
	{
		return IsSameFlag(other.shipController);
	}

	/// <summary>
	/// Unlike the controller overloads, this compares the given ShipData with this skill's shipData
	/// using == instead of comparing side flags.
	/// </summary>
	protected bool IsSameFlag(ShipData other)
	{
		if (other == shipData)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	#region Select

	/// <summary>
	/// Collects cells that are part of the ship layout (status not None) and hold no unit. No
	/// selection event is raised, so listeners cannot change this list.
	/// </summary>
	public List<ShipCell> GetEmptyShipCells()
	{
		List<ShipCell> shipCells = new List<ShipCell>();
		shipData.grid.TraversalGridContent((shipCell) =>
		{
			if (shipCell.shipCellStatus != ShipCellStatus.None && shipCell.shipUnitController == null)
			{
				shipCells.Add(shipCell);
			}
		});
		return shipCells;
	}

	/// <summary>
	/// Gathers each unit found on the own grid, one entry per cell that references a unit, then
	/// raises getShipUnits with the same list and isPlayer. Listeners edit that list in place, so
	/// what is returned is whatever remains after them.
	/// </summary>
	public List<ShipUnitController> GetShipUnits()
	{
		List<ShipUnitController> shipUnits = new List<ShipUnitController>();
		shipData.grid.TraversalGridContent((shipCell) =>
		{
			if (shipCell.shipUnitController != null)
			{
				shipUnits.Add(shipCell.shipUnitController);
			}
		});
		EventCenter.Instance().EventTrigger(EventName.getShipUnits, shipUnits, isPlayer);
		return shipUnits;
	}

	/// <summary>
	/// Same as GetShipUnits on the other ship's grid, raising getShipUnits with !isPlayer so
	/// listeners are told the side that was read. OppositeData must return a ship; when
	/// shipController is neither player nor enemy type it returns null and the grid access throws.
	/// </summary>
	public List<ShipUnitController> GetOppositeShipUnits()
	{
		List<ShipUnitController> shipUnits = new List<ShipUnitController>();
		OppositeData().grid.TraversalGridContent((shipCell) =>
		{
			if (shipCell.shipUnitController != null)
			{
				shipUnits.Add(shipCell.shipUnitController);
			}
		});
		EventCenter.Instance().EventTrigger(EventName.getShipUnits, shipUnits, !isPlayer);
		return shipUnits;
	}

	/// <summary>
	/// Unlike the row and column cannon helpers, this filters by Cannon before raising
	/// getShipCannons, so a unit a listener adds is returned without a tag check.
	/// </summary>
	public List<ShipUnitController> GetShipCannons()
	{
		List<ShipUnitController> shipUnits = new List<ShipUnitController>();
		shipData.grid.TraversalGridContent((shipCell) =>
		{
			if (shipCell.shipUnitController != null && shipCell.shipUnitController.shipUnitTag == ShipUnitTag.Cannon)
			{
				shipUnits.Add(shipCell.shipUnitController);
			}
		});
		EventCenter.Instance().EventTrigger(EventName.getShipCannons, shipUnits, isPlayer);
		return shipUnits;
	}

	/// <summary>
	/// Picks the other ship's data through BattleManager by the runtime type of this ship's
	/// controller; a controller of neither type yields null.
	/// </summary>
	protected ShipData OppositeData()
	{
		if (shipController is PlayerShipController)
		{
			return BattleManager.Instance().enemyShip.shipData;
		}
		else if (shipController is EnemyShipController)
		{
			return BattleManager.Instance().playerShip.shipData;
		}

		return null;
	}

	/// <summary>
	/// Same choice as OppositeData but returns the controller; callers need a null check for
	/// controllers of other types.
	/// </summary>
	protected ShipController OppositeController()
	{
		if (shipController is PlayerShipController)
		{
			return BattleManager.Instance().enemyShip;
		}
		else if (shipController is EnemyShipController)
		{
			return BattleManager.Instance().playerShip;
		}

		return null;
	}

	/// <summary>
	/// Opposite-ship counterpart of GetShipCannons: filters by Cannon on the other grid, then
	/// raises getShipCannons with !isPlayer.
	/// </summary>
	protected List<ShipUnitController> GetOppositeShipCannons()
	{
		List<ShipUnitController> shipUnits = new List<ShipUnitController>();
		OppositeData().grid.TraversalGridContent((shipCell) =>
		{
			if (shipCell.shipUnitController != null && shipCell.shipUnitController.shipUnitTag == ShipUnitTag.Cannon)
			{
				shipUnits.Add(shipCell.shipUnitController);
			}
		});
		EventCenter.Instance().EventTrigger(EventName.getShipCannons, shipUnits, !isPlayer);
		return shipUnits;
	}

	/// <summary>
	/// Support-tagged units on the own grid. No event is raised, so selection listeners cannot
	/// alter this list.
	/// </summary>
	protected List<ShipUnitController> GetShipSupports()
	{
		List<ShipUnitController> shipUnits = new List<ShipUnitController>();
		shipData.grid.TraversalGridContent((shipCell) =>
		{
			if (shipCell.shipUnitController != null && shipCell.shipUnitController.shipUnitTag == ShipUnitTag.Support)
			{
				shipUnits.Add(shipCell.shipUnitController);
			}
		});
		return shipUnits;
	}

	/// <summary>
	/// Returns the units in the frontmost occupied column using two passes: the first finds the
	/// extreme x among cells holding a unit, the second collects the units in that column. The
	/// player ship's front is the largest x, the enemy ship's the smallest. Example: units at x 1,
	/// 3 and 3 give column 3 and two units on the player side, column 1 and one unit on the enemy
	/// side. An empty grid returns an empty list.
	/// </summary>
	protected List<ShipUnitController> GetShipUnitsFrontest()
	{
		List<ShipUnitController> shipUnits = new List<ShipUnitController>();
		if (shipController.playerflag == true)
		{
			// -1 is below any grid x, so it stays -1 only when no cell holds a unit.
			int hasUnitCol = -1;
			shipData.grid.TraversalGridContent((shipCell) =>
			{
				if (shipCell.shipUnitController != null)
				{
					if (shipCell.coor.x > hasUnitCol)
					{
						hasUnitCol = shipCell.coor.x;
					}
				}
			});
			if (hasUnitCol == -1)
			{
				return shipUnits;
			}
			// The second pass adds a unit for each cell in that column that references one, so a
			// unit referenced from two cells there appears twice.
			shipData.grid.TraversalGridContent((shipCell) =>
			{
				if (shipCell.shipUnitController != null)
				{
					if (shipCell.coor.x == hasUnitCol)
					{
						shipUnits.Add(shipCell.shipUnitController);
					}
				}
			});
			return shipUnits;
		}
		else
		{
			// Start value for the minimum: an occupied cell with x below 10 replaces it, so a
			// value still at 10 after the pass means no such unit was found and the empty list is
			// returned. A unit at x 10 or higher is treated the same as none.
			int hasUnitCol = 10;
			shipData.grid.TraversalGridContent((shipCell) =>
			{
				if (shipCell.shipUnitController != null)
				{
					if (shipCell.coor.x < hasUnitCol)
					{
						hasUnitCol = shipCell.coor.x;
					}
				}
			});
			if (hasUnitCol == 10)
			{
				return shipUnits;
			}
			shipData.grid.TraversalGridContent((shipCell) =>
			{
				if (shipCell.shipUnitController != null)
				{
					if (shipCell.coor.x == hasUnitCol)
					{
						shipUnits.Add(shipCell.shipUnitController);
					}
				}
			});
		}
		return shipUnits;
	}

	/// <summary>
	/// Same two-pass scheme as GetShipUnitsFrontest, but over layout cells (non-null, status not
	/// None) whether or not they hold a unit, so it gives the front edge of the ship layout rather
	/// than of its parts.
	/// </summary>
	protected List<ShipCell> GetShipCellsFrontest()
	{
		List<ShipCell> shipCells = new List<ShipCell>();
		if (shipController.playerflag == true)
		{
			int hasUnitCol = -1;
			shipData.grid.TraversalGridContent((shipCell) =>
			{
				//普通单元格
				if (shipCell != null && shipCell.shipCellStatus != ShipCellStatus.None)
				{
					if (shipCell.coor.x > hasUnitCol)
					{
						hasUnitCol = shipCell.coor.x;
					}
				}
			});
			if (hasUnitCol == -1)
			{
				return shipCells;
			}
			shipData.grid.TraversalGridContent((shipCell) =>
			{
				if (shipCell != null && shipCell.shipCellStatus != ShipCellStatus.None)
				{
					if (shipCell.coor.x == hasUnitCol)
					{
						shipCells.Add(shipCell);
					}
				}
			});
			return shipCells;
		}
		else
		{
			// Same sentinel rule as in GetShipUnitsFrontest: only layout cells with x below 10 can
			// lower it, and 10 left over means the empty list.
			int hasUnitCol = 10;
			shipData.grid.TraversalGridContent((shipCell) =>
			{
				if (shipCell != null && shipCell.shipCellStatus != ShipCellStatus.None)
				{
					if (shipCell.coor.x < hasUnitCol)
					{
						hasUnitCol = shipCell.coor.x;
					}
				}
			});
			if (hasUnitCol == 10)
			{
				return shipCells;
			}
			shipData.grid.TraversalGridContent((shipCell) =>
			{
				if (shipCell != null)
				{
					if (shipCell.coor.x == hasUnitCol)
					{
						if (shipCell.shipCellStatus != ShipCellStatus.None)
						{
							shipCells.Add(shipCell);
						}
					}
				}
			});
		}
		return shipCells;
	}

	/// <summary>
	/// Matches on the unit's own coor rather than the cell's, then raises selectLineUnits with
	/// NoLimit, this skill and the row so ISelectLineColUnits listeners can edit the list. Nothing
	/// is filtered afterwards.
	/// </summary>
	protected List<ShipUnitController> GetShipUnitsByLine(int y)
	{
		List<ShipUnitController> shipUnits = new List<ShipUnitController>();
		shipData.grid.TraversalGridContent((shipCell) =>
		{
			if (shipCell.shipUnitController != null)
			{
				if (shipCell.shipUnitController.coor.y == y)
				{
					shipUnits.Add(shipCell.shipUnitController);
				}
			}
		});
		EventCenter.Instance().EventTrigger(EventName.selectLineUnits, shipUnits, ShipUnitTag.NoLimit, this, y);
		return shipUnits;
	}

	/// <summary>
	/// Column version of GetShipUnitsByLine: matches the unit's coor.x and raises selectColUnits
	/// with NoLimit.
	/// </summary>
	protected List<ShipUnitController> GetShipUnitsByCol(int x)
	{
		List<ShipUnitController> shipUnits = new List<ShipUnitController>();
		shipData.grid.TraversalGridContent((shipCell) =>
		{
			if (shipCell.shipUnitController != null)
			{
				if (shipCell.shipUnitController.coor.x == x)
				{
					shipUnits.Add(shipCell.shipUnitController);
				}
			}
		});
		EventCenter.Instance().EventTrigger(EventName.selectColUnits, shipUnits, ShipUnitTag.NoLimit, this, x);
		return shipUnits;
	}

	/// <summary>
	/// Includes every non-null cell in row y, even cells whose status is None, then raises
	/// selectLineCells with the same list, this skill and the row.
	/// </summary>
	protected List<ShipCell> GetShipCellsByLine(int y)
	{
		List<ShipCell> cells = new List<ShipCell>();
		shipData.grid.TraversalGridContent((shipCell) =>
		{
			if (shipCell != null)
			{
				if (shipCell.coor.y == y)
				{
					cells.Add(shipCell);
				}
			}
		});
		EventCenter.Instance().EventTrigger(EventName.selectLineCells, cells, this, y);
		return cells;
	}

	/// <summary>
	/// Column version of GetShipCellsByLine: every non-null cell with that x, then selectColCells
	/// with the same list.
	/// </summary>
	protected List<ShipCell> GetShipCellsByCol(int x)
	{
		List<ShipCell> cells = new List<ShipCell>();
		shipData.grid.TraversalGridContent((shipCell) =>
		{
			if (shipCell != null)
			{
				if (shipCell.coor.x == x)
				{
					cells.Add(shipCell);
				}
			}
		});
		EventCenter.Instance().EventTrigger(EventName.selectColCells, cells, this, x);
		return cells;
	}

	/// <summary>
	/// Collects all units in row y first, raises selectLineUnits with the Cannon tag, then drops
	/// non-Cannon entries. Because the filter runs after the event, a unit added by a listener is
	/// kept only if it is a cannon.
	/// </summary>
	protected List<ShipUnitController> GetShipCannonsByLine(int y)
	{
		List<ShipUnitController> shipUnits = new List<ShipUnitController>();
		shipData.grid.TraversalGridContent((shipCell) =>
		{
			if (shipCell.shipUnitController != null)
			{
				if (shipCell.shipUnitController.coor.y == y)
				{
					shipUnits.Add(shipCell.shipUnitController);
				}
			}
		});
		EventCenter.Instance().EventTrigger(EventName.selectLineUnits, shipUnits, ShipUnitTag.Cannon, this, y);
		UtilsClass.ListRemoveByAction
			(shipUnits, (result) =>
			{
				if (result.shipUnitTag != ShipUnitTag.Cannon)
				{
					return true;
				}
				return false;
			});
		return shipUnits;
	}

	/// <summary>
	/// Column version of GetShipCannonsByLine with the same order: collect every unit in the
	/// column, raise selectColUnits with Cannon, then filter.
	/// </summary>
	protected List<ShipUnitController> GetShipCannonsByCol(int x)
	{
		List<ShipUnitController> shipUnits = new List<ShipUnitController>();
		shipData.grid.TraversalGridContent((shipCell) =>
		{
			if (shipCell.shipUnitController != null)
			{
				if (shipCell.shipUnitController.coor.x == x)
				{
					shipUnits.Add(shipCell.shipUnitController);
				}
			}
		});
		EventCenter.Instance().EventTrigger(EventName.selectColUnits, shipUnits, ShipUnitTag.Cannon, this, x);
		//判断条件
		UtilsClass.ListRemoveByAction
			(shipUnits, (result) =>
			{
				if (result.shipUnitTag != ShipUnitTag.Cannon)
				{
					return true;
				}
				return false;
			});
		return shipUnits;
	}

	/// <summary>
	/// Row helper for Support units: same collect, raise and filter order, with Support as both the
	/// event tag and the filter.
	/// </summary>
	protected List<ShipUnitController> GetShipSupportsByLine(int y)
	{
		List<ShipUnitController> shipUnits = new List<ShipUnitController>();
		shipData.grid.TraversalGridContent((shipCell) =>
		{
			if (shipCell.shipUnitController != null)
			{
				if (shipCell.shipUnitController.coor.y == y)
				{
					shipUnits.Add(shipCell.shipUnitController);
				}
			}
		});
		EventCenter.Instance().EventTrigger(EventName.selectLineUnits, shipUnits, ShipUnitTag.Support, this, y);
		//判断条件
		UtilsClass.ListRemoveByAction
			(shipUnits, (result) =>
			{
				if (result.shipUnitTag != ShipUnitTag.Support)
				{
					return true;
				}
				return false;
			});
		return shipUnits;
	}

	/// <summary>
	/// Column helper for Support units, same order as GetShipSupportsByLine but raising
	/// selectColUnits.
	/// </summary>
	protected List<ShipUnitController> GetShipSupportsByCol(int x)
	{
		List<ShipUnitController> shipUnits = new List<ShipUnitController>();
		shipData.grid.TraversalGridContent((shipCell) =>
		{
			if (shipCell.shipUnitController != null)
			{
				if (shipCell.shipUnitController.coor.x == x)
				{
					shipUnits.Add(shipCell.shipUnitController);
				}
			}
		});
		EventCenter.Instance().EventTrigger(EventName.selectColUnits, shipUnits, ShipUnitTag.Support, this, x);
		//判断条件
		UtilsClass.ListRemoveByAction
			(shipUnits, (result) =>
			{
				if (result.shipUnitTag != ShipUnitTag.Support)
				{
					return true;
				}
				return false;
			});
		return shipUnits;
	}


	/// <summary>
	/// Fires the target unit's load-full effect once more if its skill's LoadFullCheck passes:
	/// calls OnLoadFull directly, then raises loadFull with this skill as sender so
	/// ILoadFullListener handlers see who caused it. The target's skill must implement ILoadFull,
	/// otherwise the as-cast gives null and the call throws. Returns whether it fired.
	/// </summary>
	protected bool TriggerLoadFullTwice(ShipUnitController shipUnitController)
	{
		if (shipUnitController.skill.LoadFullCheck())
		{
			((shipUnitController.skill as ILoadFull)).OnLoadFull();
			EventCenter.Instance().EventTrigger<ShipUnitController, object>(EventName.loadFull, shipUnitController, this);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Preview twin: tests LoadFullCheckPreview, calls OnLoadFullPreview and raises loadFullPreview
	/// with this skill as sender.
	/// </summary>
	protected bool TriggerLoadFullTwicePreview(ShipUnitController shipUnitController)
	{
		if (shipUnitController.skill.LoadFullCheckPreview())
		{
			((shipUnitController.skill as ILoadFull)).OnLoadFullPreview();
			EventCenter.Instance().EventTrigger<ShipUnitController, object>(EventName.loadFullPreview, shipUnitController, this);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Skips LoadFullCheck, so OnLoadFull and the loadFull event fire whatever the target's current
	/// state; the target's skill must still implement ILoadFull.
	/// </summary>
	protected void TriggerLoadFullTwiceWithOutCheck(ShipUnitController shipUnitController)
	{
		((shipUnitController.skill as ILoadFull)).OnLoadFull();
		EventCenter.Instance().EventTrigger<ShipUnitController, object>(EventName.loadFull, shipUnitController, this);
	}

	/// <summary>
	/// Preview version without the check: OnLoadFullPreview and loadFullPreview run
	/// unconditionally.
	/// </summary>
	protected void TriggerLoadFullTwiceWithOutCheckPreview(ShipUnitController shipUnitController)
	{
		((shipUnitController.skill as ILoadFull)).OnLoadFullPreview();
		EventCenter.Instance().EventTrigger<ShipUnitController, object>(EventName.loadFullPreview, shipUnitController, this);
	}


	/// <summary>
	/// Tests whether target2 is one of target1's four orthogonal neighbours, using the same lookup
	/// and selectDirUnits event as GetAroundUnitsAction, so listeners that extend neighbours count.
	/// If not found that way and target2 is destroying or in shipController's removal list, it
	/// compares target2's cell with target1's neighbouring cells instead.
	/// </summary>
	protected bool IsAround(ShipUnitController target1, ShipUnitController target2)
	{
		bool check = false;
		// NoLimit as the tag; the lambda only records a match and does not stop the iteration.
		GetAroundUnitsAction
			(target1, (unit) =>
			{
				if (unit == target2)
				{
					check = true;
				}
			}, ShipUnitTag.NoLimit);
		if (!check)
		{
			if (target2.destroying || shipController.shipUnitControllersRemove.Contains(target2))
			{
				check = IsAroundCell(target1, target2.shipCell);
			}
		}
		return check;
	}

	/// <summary>
	/// A null cell gives false. Otherwise the cell is compared with the four neighbour cells from
	/// GetCellsByDirTarget, which raises selectDirCells, so listeners can widen the set.
	/// </summary>
	protected bool IsAroundCell(ShipUnitController target, ShipCell cell)
	{
		if (cell == null)
		{
			return false;
		}
		foreach (ShipCell ce in (GetCellsByDirTarget(target, Vector2Int.down, Vector2Int.left, Vector2Int.right, Vector2Int.up)))
		{
			if (ce == cell)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Registers a real and preview pair. The first pair added to an empty map also subscribes
	/// PreviewStart and PreviewEnd, so those listeners exist only while pairs do. A key already
	/// present is ignored and keeps its first preview partner, so calling InitBattleSkill again
	/// does not add second entries for once and num.
	/// </summary>
	protected void SignInDynamicValuePair(IDynamicValue dynamicValue, IDynamicValue preview)
	{
		if (dynamicValuePairs.Count == 0)
		{
			EventCenter.Instance().AddEventListener<ShipUnitController>(EventName.previewStart, PreviewStart);
			EventCenter.Instance().AddEventListener(EventName.previewEnd, PreviewEnd);
		}

		if (!dynamicValuePairs.ContainsKey(dynamicValue))
		{
			dynamicValuePairs.Add(dynamicValue, preview);
			// Seeds the preview with the current real value so the pair starts equal before any
			// previewStart arrives.
			preview.SetValue(dynamicValue.GetValue());
		}
	}

	/// <summary>
	/// On previewStart, resets each preview copy to its real value, so each preview run begins from
	/// the live values whatever an earlier preview wrote. Example: if num is 3 and a previous
	/// preview left numPreview at 5, numPreview becomes 3 again.
	/// </summary>
	private void PreviewStart(ShipUnitController target)
	{
		foreach (var item in dynamicValuePairs)
		{
			item.Value.SetValue(item.Key.GetValue());
		}
	}

	/// <summary>
	/// On previewEnd, performs the same copy, so values written into the preview copies during the
	/// preview do not outlast it.
	/// </summary>
	private void PreviewEnd()
	{
		foreach (var item in dynamicValuePairs)
		{
			item.Value.SetValue(item.Key.GetValue());
		}
	}

	/// <summary>
	/// Removes one pair; when that leaves the map empty, unsubscribes the preview sync listeners. A
	/// key that was never added still leads to the unsubscribe whenever the map ends up empty.
	/// </summary>
	protected void SignOutDynamicValuePair(IDynamicValue dynamicValue)
	{
		dynamicValuePairs.Remove(dynamicValue);
		if (dynamicValuePairs.Count == 0)
		{
			EventCenter.Instance().RemoveEventListener<ShipUnitController>(EventName.previewStart, PreviewStart);
			EventCenter.Instance().RemoveEventListener(EventName.previewEnd, PreviewEnd);
		}
	}

	#endregion
	#endregion






	#region Action

	/// <summary>
	/// 增加元能
	/// </summary>
	/// <param name="target"></param>
	/// <param name="energyData"></param>
	protected bool LoadEnery(ShipUnitController target, EnergyData energyData)
	{
		// The LoadEnery overloads forward to target.LoadEnergy with null as the second argument
		// and true as the third, returning its bool; the Preview variants call LoadEnergyPreview
		// with null instead.
		return target.LoadEnergy(energyData, null, true);
	}

	protected bool LoadEneryPreview(ShipUnitController target, EnergyData energyData)
	{
		return target.LoadEnergyPreview(energyData, null);
	}

	/// <summary>
	/// 增加元能
	/// </summary>
	/// <param name="target"></param>
	/// <param name="power"></param>
	/// <param name="powerColor"></param>
	protected bool LoadEnery(ShipUnitController target, int power, PowerColor powerColor)
	{
		// Wraps a point count and one colour into a new EnergyData before loading, so each call
		// loads a freshly built energy.
		return target.LoadEnergy(new EnergyData(power, powerColor), null, true);
	}

	protected bool LoadEneryPreview(ShipUnitController target, int power, PowerColor powerColor)
	{
		return target.LoadEnergyPreview(new EnergyData(power, powerColor), null);
	}

	protected bool LoadEnery(ShipUnitController target, int power, PowerColors powerColors)
	{
		// Same as above with a PowerColors set instead of a single colour.
		return target.LoadEnergy(new EnergyData(power, powerColors), null, true);
	}

	protected bool LoadEneryPreview(ShipUnitController target, int power, PowerColors powerColors)
	{
		return target.LoadEnergyPreview(new EnergyData(power, powerColors), null);
	}

	#region CreatePower

	/// <summary>
	/// Virtual so a subclass can change how a batch is made; the base asks PowerManager for count
	/// energies and, unlike CreatePower, raises no creation events.
	/// </summary>
	protected virtual List<EnergyData> CreatePowers(int count)
	{
		return PowerManager.Instance().CreatePowers(count);
	}

	protected virtual List<EnergyDataPreview> CreatePowersPreview(int count)
	{
		// Preview batch from PowerManager, likewise without creation events.
		return PowerManager.Instance().CreatePowersPreview(count);
	}



	/// <summary>
	/// 创建一个元能
	/// </summary>
	/// <param name="power"></param>
	/// <param name="powerColors"></param>
	/// <returns></returns>
	protected EnergyData CreatePower(int power, PowerColors powerColors)
	{
		// Passes refresh true and leaves fromCore at its default false, since both points and
		// colours come from the caller.
		return CreatePower(power, powerColors, true);
	}

	protected EnergyDataPreview CreatePowerPreview(int power, int powerColor)
	{
		// Casts the int straight to PowerColor and forwards it; no range check is made on the
		// value.
		return CreatePowerPreview(power, (PowerColor)powerColor);
	}

	protected EnergyDataPreview CreatePowerPreview(int power, PowerColors powerColors)
	{
		// Both points and colours are given, so both show flags are true.
		return CreatePowerPreview(true, true, power, powerColors);
	}




	/// <summary>
	/// 创建给定点数的能量，颜色由能量核心决定
	/// </summary>
	/// <returns></returns>
	protected EnergyData CreatePower(int power)
	{
		// The colour comes from the power core but fromCore stays at its default false; only the
		// overloads that take the point count from the core pass fromCore true.
		return CreatePower(power, PowerManager.Instance().GetPowerColorByPowerCore());
	}

	protected EnergyDataPreview CreatePowerPreview(int power)
	{
		// Preview shows the point count and hides the colour, passing None, because in the real
		// call the colour is drawn from the core.
		return CreatePowerPreview(true, false, power, PowerColor.None);
	}

	/// <summary>
	/// 创建能量球，给定颜色，点数由能量核心决定
	/// </summary>
	/// <param name="powerColor"></param>
	/// <returns></returns>
	protected EnergyData CreatePower(PowerColor powerColor)
	{
		// Point count from the core, colour from the caller, with fromCore true.
		return CreatePower(PowerManager.Instance().GetPowerNumByPowerCore(), powerColor, true, true);
	}

	protected EnergyData CreatePower(PowerColors powerColors)
	{
		return CreatePower(PowerManager.Instance().GetPowerNumByPowerCore(), powerColors, true, true);
	}

	protected EnergyDataPreview CreatePowerPreview(PowerColor powerColor)
	{
		// showPower is false, so the point value passed, 1, is flagged as not to be shown; the
		// colour is shown.
		return CreatePowerPreview(false, true, 1, powerColor);
	}

	protected EnergyDataPreview CreatePowerPreview(PowerColors powerColors)
	{
		return CreatePowerPreview(false, true, 1, powerColors);
	}

	/// <summary>
	/// 创建能量球，点数和颜色由能量核心决定
	/// </summary>
	/// <returns></returns>
	protected virtual EnergyData CreatePower()
	{
		// Both point count and colour from the core, with fromCore true. Virtual, so a subclass
		// can replace the default draw.
		return CreatePower(PowerManager.Instance().GetPowerNumByPowerCore(), PowerManager.Instance().GetPowerColorByPowerCore(), true, true);
	}

	protected virtual EnergyDataPreview CreatePowerPreview()
	{
		// Preview for the core-drawn energy hides both values.
		return CreatePowerPreview(false, false, 1, PowerColor.None);
	}


	/// <summary>
	/// Creates one energy through PowerManager and, if one was made, announces it in three stages,
	/// pre, create and created, with the per-unit event first at each stage when this skill is a
	/// ShipUnitSkill. The same energyData is passed to every trigger and then returned. A null from
	/// PowerManager skips every event and is returned as is, so callers must handle null.
	/// </summary>
	protected EnergyData CreatePower(int power, PowerColor powerColor, bool refresh = true, bool fromCore = false)
	{
		EnergyData energyData = PowerManager.Instance().Create(power, new PowerColors(powerColor), refresh, fromCore);
		if (energyData != null)
		{

			// Only unit skills have a shipUnitController to report; other skills raise just the
			// global event of each stage.
			if (this is ShipUnitSkill)
			{
				EventCenter.Instance().EventTrigger(EventName.createPowerPreByUnit, energyData, ((ShipUnitSkill)this).shipUnitController);
			}
			EventCenter.Instance().EventTrigger(EventName.createPowerPre, energyData);
			if (this is ShipUnitSkill)
			{
				EventCenter.Instance().EventTrigger(EventName.createPowerByUnit, energyData, ((ShipUnitSkill)this).shipUnitController);
			}
			EventCenter.Instance().EventTrigger(EventName.createPower, energyData);
			if (this is ShipUnitSkill)
			{
				EventCenter.Instance().EventTrigger(EventName.createdPowerByUnit, energyData, ((ShipUnitSkill)this).shipUnitController);
			}
			EventCenter.Instance().EventTrigger(EventName.createdPower, energyData);
		}
		return energyData;
	}

	/// <summary>
	/// Same staged sequence as the PowerColor overload, taking a full PowerColors set instead of
	/// wrapping one colour.
	/// </summary>
	protected EnergyData CreatePower(int power, PowerColors powerColors, bool refresh = true, bool fromCore = false)
	{
		EnergyData energyData = PowerManager.Instance().Create(power, powerColors, refresh, fromCore);
		if (energyData != null)
		{

			if (this is ShipUnitSkill)
			{
				EventCenter.Instance().EventTrigger(EventName.createPowerPreByUnit, energyData, ((ShipUnitSkill)this).shipUnitController);
			}
			EventCenter.Instance().EventTrigger(EventName.createPowerPre, energyData);
			if (this is ShipUnitSkill)
			{
				EventCenter.Instance().EventTrigger(EventName.createPowerByUnit, energyData, ((ShipUnitSkill)this).shipUnitController);
			}
			EventCenter.Instance().EventTrigger(EventName.createPower, energyData);
			if (this is ShipUnitSkill)
			{
				EventCenter.Instance().EventTrigger(EventName.createdPowerByUnit, energyData, ((ShipUnitSkill)this).shipUnitController);
			}
			EventCenter.Instance().EventTrigger(EventName.createdPower, energyData);
		}
		return energyData;
	}


	/// <summary>
	/// Preview twin of CreatePower: PowerManager.CreatePreview receives the show flags, then the
	/// Preview events follow the same pre, create, created order, per-unit before global.
	/// </summary>
	protected virtual EnergyDataPreview CreatePowerPreview(bool showPower,bool showPowerColor, int power, PowerColor powerColor)
	{
		EnergyDataPreview energyData = PowerManager.Instance().CreatePreview(showPower,showPowerColor, power, new PowerColors(powerColor));
		if (energyData != null)
		{
			if (this is ShipUnitSkill)
			{
				EventCenter.Instance().EventTrigger(EventName.createPowerPreByUnitPreview, energyData, ((ShipUnitSkill)this).shipUnitController);
			}
			EventCenter.Instance().EventTrigger(EventName.createPowerPrePreview, energyData);
			if (this is ShipUnitSkill)
			{
				EventCenter.Instance().EventTrigger(EventName.createPowerByUnitPreview, energyData, ((ShipUnitSkill)this).shipUnitController);
			}
			EventCenter.Instance().EventTrigger(EventName.createPowerPreview, energyData);
			if (this is ShipUnitSkill)
			{
				EventCenter.Instance().EventTrigger(EventName.createdPowerByUnitPreview, energyData, ((ShipUnitSkill)this).shipUnitController);
			}
			EventCenter.Instance().EventTrigger(EventName.createdPowerPreview, energyData);
		}
		return energyData;
	}

	protected virtual EnergyDataPreview CreatePowerPreview(bool showPower,bool showPowerColor, int power, PowerColors powerColors)
	{
		// Multi-colour version of the preview sequence above; null from PowerManager skips every
		// event.
		EnergyDataPreview energyData = PowerManager.Instance().CreatePreview(showPower,showPowerColor, power, powerColors);
		if (energyData != null)
		{
			if (this is ShipUnitSkill)
			{
				EventCenter.Instance().EventTrigger(EventName.createPowerPreByUnitPreview, energyData, ((ShipUnitSkill)this).shipUnitController);
			}
			EventCenter.Instance().EventTrigger(EventName.createPowerPrePreview, energyData);
			if (this is ShipUnitSkill)
			{
				EventCenter.Instance().EventTrigger(EventName.createPowerByUnitPreview, energyData, ((ShipUnitSkill)this).shipUnitController);
			}
			EventCenter.Instance().EventTrigger(EventName.createPowerPreview, energyData);
			if (this is ShipUnitSkill)
			{
				EventCenter.Instance().EventTrigger(EventName.createdPowerByUnitPreview, energyData, ((ShipUnitSkill)this).shipUnitController);
			}
			EventCenter.Instance().EventTrigger(EventName.createdPowerPreview, energyData);
		}
		return energyData;
	}

	/// <summary>
	/// Virtual single-colour preview with both values shown; CreatePowerPreview(int, int) reaches
	/// here after its cast.
	/// </summary>
	protected virtual EnergyDataPreview CreatePowerPreview(int power, PowerColor powerColor)
	{
		return CreatePowerPreview(true,true, power, powerColor);
	}

	#endregion
	/// <summary>
	/// 以自身为中心，对周围单位执行操作
	/// </summary>
	/// <param name="target"></param>
	/// <param name="action"></param>
	protected void GetAroundUnitsAction(ShipUnitController target, Action<ShipUnitController> action, ShipUnitTag shipUnitTag)
	{
		// Fixed direction order down, left, right, up; the action runs once for each unit left
		// after the selectDirUnits listeners and the tag filter.
		ShipUnitControllersAction(GetDirUnitsByTag(target, shipUnitTag, Vector2Int.down, Vector2Int.left, Vector2Int.right, Vector2Int.up), action);
	}

	/// <summary>
	/// Looks up a unit in each direction, skipping empty spots, then raises selectDirUnits with the
	/// list, tag, target and directions so listeners can add or remove units. Only after that are
	/// units whose tag is not contained in shipUnitTag dropped.
	/// </summary>
	protected List<ShipUnitController> GetDirUnitsByTag(ShipUnitController target, ShipUnitTag shipUnitTag, params Vector2Int[] dirs)
	{
		List<ShipUnitController> shipUnits = new List<ShipUnitController>();
		for (int i = 0; i < dirs.Length; i++)
		{
			ShipUnitController shipUnitController = GetUnitByDir(target, dirs[i]);
			if (shipUnitController != null)
			{
				shipUnits.Add(shipUnitController);
			}
		}
		//以卡片为目标，获取此方向的卡片
		EventCenter.Instance().EventTrigger(EventName.selectDirUnits, shipUnits, shipUnitTag, target, dirs);
		//判断条件
		UtilsClass.ListRemoveByAction(shipUnits, (result) =>
				  {
					  // HasFlag is true when every bit of the unit's tag is set in the requested
					  // tag. Example: requested Cannon with a unit tagged Support gives false, so
					  // that unit is removed.
					  if (!shipUnitTag.HasFlag(result.shipUnitTag))
					  {
						  return true;
					  }
					  return false;
				  });
		return shipUnits;
	}

	/// <summary>
	/// Left and right are mirrored for units on the enemy ship (playerflag false); up and down are
	/// not. Example: an enemy unit at (3, 2) with dir right (1, 0) uses (-1, 0) and looks at (2,
	/// 2). The lookup uses the target's own shipData, so it works for units on either ship.
	/// </summary>
	private ShipUnitController GetUnitByDir(ShipUnitController target, Vector2Int dir)
	{
		if (target.shipController.playerflag == false)
		{
			if (dir == Vector2Int.left || dir == Vector2Int.right)
			{
				dir *= -1;
			}
		}
		Vector2Int result = dir + target.coor;
		return target.shipData.FindShipUnitByCoor(result.x, result.y);
	}
	/// <summary>
	/// Runs the action on each unit in list order; because the list is a foreach source, the action
	/// must not add to or remove from it.
	/// </summary>
	private void ShipUnitControllersAction(List<ShipUnitController> targets, Action<ShipUnitController> action)
	{
		foreach (ShipUnitController target in targets)
		{
			action(target);
		}
	}

	/// <summary>
	/// Returns null both for coordinates with no cell and for cells whose status is None, so
	/// callers get only cells that belong to the ship layout.
	/// </summary>
	protected ShipCell GetShipCell(int x, int y)
	{
		ShipCell shipCell = shipData.grid.GetContent(x, y);
		if (shipCell != null && shipCell.shipCellStatus != ShipCellStatus.None)
		{
			return shipCell;
		}
		return null;
	}

	/// <summary>
	/// Counts the four neighbour cells, after selectDirCells listeners, that are part of the layout
	/// and hold no unit. Example: a unit in a grid corner has two neighbour cells; if one of them
	/// holds a unit, the result is 1.
	/// </summary>
	protected int GetAroundEmptyCellsByTarget(ShipUnitController target)
	{
		List<ShipCell> shipCells = GetCellsByDirTarget(target, Vector2Int.down, Vector2Int.left, Vector2Int.right, Vector2Int.up);
		int count = 0;
		foreach (ShipCell item in shipCells)
		{
			if (item.shipUnitController == null && item.shipCellStatus != ShipCellStatus.None)
			{
				count++;
			}
		}
		return count;
	}
	/// <summary>
	/// Gets the cell in each direction, drops missing ones, then raises selectDirCells with the
	/// list, target and directions. No status or tag filter follows, so cells with status None can
	/// be in the result.
	/// </summary>
	protected List<ShipCell> GetCellsByDirTarget(ShipUnitController target, params Vector2Int[] dirs)
	{
		List<ShipCell> shipCells = new List<ShipCell>();
		for (int i = 0; i < dirs.Length; i++)
		{
			ShipCell shipCell = GetCellByDirTarget(target, dirs[i]);
			if (shipCell != null)
			{
				shipCells.Add(shipCell);
			}
		}
		//以卡片为目标，获取此方向的卡片
		EventCenter.Instance().EventTrigger(EventName.selectDirCells, shipCells, target, dirs);
		return shipCells;
	}

	/// <summary>
	/// Same left and right mirroring as GetUnitByDir, but the cell is read from this skill's
	/// shipData grid rather than from the target's ship.
	/// </summary>
	private ShipCell GetCellByDirTarget(ShipUnitController target, Vector2Int dir)
	{
		if (target.shipController.playerflag == false)
		{
			if (dir == Vector2Int.left || dir == Vector2Int.right)
			{
				dir *= -1;
			}
		}
		Vector2Int result = dir + target.coor;
		return shipData.grid.GetContent(result.x, result.y);
	}

	/// <summary>
	/// Raw grid lookup: unlike GetShipCell it returns cells of any status, and unlike the direction
	/// helpers it does no mirroring.
	/// </summary>
	protected ShipCell GetCellByCoor(Vector2Int coor)
	{
		return shipData.grid.GetContent(coor.x, coor.y);
	}

	/// <summary>
	/// 获取中央单位
	/// </summary>
	/// <returns></returns>
	protected List<ShipUnitController> GetShipCenterUnit()
	{
		// Without shipCenterAsLine the centre is one cell; with it the centre spans that cell and
		// the next one toward the front, x + 1 for the player side and x - 1 for the enemy side.
		// Example: centre (4, 2) on the player side reads (4, 2) and (5, 2). Cells with no unit
		// add nothing.
		List<ShipUnitController> shipUnitControllers = new List<ShipUnitController>();
		if (!Define.defineValue.shipCenterAsLine)
		{
			// The grid result is dereferenced without a null check, so the centre coordinates, and
			// the neighbour used in line mode, must map to grid cells.
			ShipUnitController shipUnitController = shipData.grid.GetContent(shipData.shipCenter.x, shipData.shipCenter.y).shipUnitController;
			if (shipUnitController != null)
			{
				shipUnitControllers.Add(shipUnitController);
			}
		}
		else
		{
			ShipUnitController shipUnitController1 = shipData.grid.GetContent(shipData.shipCenter.x, shipData.shipCenter.y).shipUnitController;
			if (shipUnitController1 != null)
			{
				shipUnitControllers.Add(shipUnitController1);
			}

			ShipUnitController shipUnitController2 = shipData.grid.GetContent(shipData.shipCenter.x + (isPlayer ? 1 : -1), shipData.shipCenter.y).shipUnitController;
			if (shipUnitController2 != null)
			{
				shipUnitControllers.Add(shipUnitController2);
			}
		}
		return shipUnitControllers;
	}

	/// <summary>
	/// 获取中央格子
	/// </summary>
	/// <returns></returns>
	protected List<ShipCell> GetShipCenterCell()
	{
		// Same centre rule as GetShipCenterUnit but returns the cells, skipping only coordinates
		// with no cell; cell status and occupancy are not checked.
		List<ShipCell> shipUnitControllers = new List<ShipCell>();
		if (!Define.defineValue.shipCenterAsLine)
		{
			ShipCell shipUnitController = shipData.grid.GetContent(shipData.shipCenter.x, shipData.shipCenter.y);
			if (shipUnitController != null)
			{
				shipUnitControllers.Add(shipUnitController);
			}
		}
		else
		{
			ShipCell shipUnitController1 = shipData.grid.GetContent(shipData.shipCenter.x, shipData.shipCenter.y);
			if (shipUnitController1 != null)
			{
				shipUnitControllers.Add(shipUnitController1);
			}

			ShipCell shipUnitController2 = shipData.grid.GetContent(shipData.shipCenter.x + (isPlayer ? 1 : -1), shipData.shipCenter.y);
			if (shipUnitController2 != null)
			{
				shipUnitControllers.Add(shipUnitController2);
			}
		}
		return shipUnitControllers;
	}

	/// <summary>
	/// Builds the centre unit list and tests membership, so it follows the shipCenterAsLine
	/// setting.
	/// </summary>
	protected bool IsCenter(ShipUnitController target)
	{
		return GetShipCenterUnit().Contains(target);
	}

	protected PowerDataLineContainer GetPowerDataLineContainer(int y)
	{
		// Indexes the ship controller's row containers by y; y must be a valid index into that
		// collection.
		return shipController.powerDataLineContainers[y];
	}

	/// <summary>
	/// 检查胜负
	/// </summary>
	/// <param name="battleResultInfo"></param>
	/// <param name="shipUnitController"></param>
	/// <param name="resultCheck"></param>
	/// <param name="resultActionDic"></param>
	protected void CheckBattleResult(BattleResultInfo battleResultInfo, ShipUnitController shipUnitController, DynamicValue<ResultStatus> resultCheck, Dictionary<ResultStatus, List<Action<DamageMaker>>> resultActionDic)
	{
		// The result info's y is a battle-grid row; it is converted to this side's ship row and
		// compared with the unit's row, so only the result for the unit's own row runs its
		// actions. Example: if the mapping for this side turns battle row 3 into ship row 1, a
		// unit at y 1 is handled and units on other rows are skipped.
		if ((isPlayer ? BattleManager.Instance().GetPlayerShipYByBattleGridY(battleResultInfo.y) : BattleManager.Instance().GetEnemyShipYByBattleGridY(battleResultInfo.y)) == shipUnitController.coor.y)
		{
			CheckBattleResultHandle(battleResultInfo, shipUnitController, resultCheck, resultActionDic);
		}
	}

	private void CheckBattleResultHandle(BattleResultInfo battleResultInfo, ShipUnitController shipUnitController, DynamicValue<ResultStatus> resultCheck, Dictionary<ResultStatus, List<Action<DamageMaker>>> dic)
	{
		// Maps each collected action to the status key it came from, so the run loop can tell
		// which actions were collected under lose.
		Dictionary<Action<DamageMaker>, ResultStatus> resultStatus_Action_Dic = new Dictionary<Action<DamageMaker>, ResultStatus>();
		//遍历胜负交战检定
		foreach (var item in dic)
		{
			// Each status key is tried in turn: the key is written into resultCheck,
			// battleResultCheck lets listeners change it, and the key's actions are collected only
			// if the value then equals the actual result. Example: with keys win and lose and an
			// actual lose, lose is collected unless a listener changes it, and win only if a
			// listener rewrites it to lose.
			resultCheck.Value = item.Key;//交战检定修改值传出
										 //判断能不能修改
			EventCenter.Instance().EventTrigger(EventName.battleResultCheck, resultCheck, shipUnitController, battleResultInfo.resultStatus);

			if (resultCheck.Value == battleResultInfo.resultStatus)//如果满足修改值等于实际值
			{
				//遍历默认的Actions
				foreach (var item1 in item.Value)
				{
					// Add throws ArgumentException if the same action is collected under two keys
					// that both match.
					resultStatus_Action_Dic.Add(item1, item.Key);
				}
			}
		}
		// Each collected action runs once with the result's damage maker. Actions from the lose
		// key run a second time when loseTwice is on for the player side.
		foreach (var item in resultStatus_Action_Dic)
		{
			item.Key(battleResultInfo.damageMaker);
			// Doubling looks at the key the action was collected under, not at the actual result,
			// so an action collected from win through a rewrite runs once even when the result is
			// lose.
			if (item.Value == ResultStatus.lose)
			{
				if (Define.defineValue.loseTwice)
				{
					if (isPlayer)
					{
						//两次触发
						item.Key(battleResultInfo.damageMaker);
					}
				}
			}
		}
	}

	/// <summary>
	/// Mirrors CheckBattleResultHandle without running anything. It counts how many times the
	/// action would fire, including the extra run for lose under loseTwice on the player side. A
	/// part with no result info for its row makes battleResultInfo null, which throws when it is
	/// read.
	/// </summary>
	protected int CheckResultPreview(ShipUnitController shipUnitController, Action<DamageMaker> action)
	{
		int count = 0;
		BattleResultInfo battleResultInfo = null;
		// The row's result info is chosen by the unit's own ship flag, while the lose-twice test
		// below uses this skill's isPlayer.
		if (shipUnitController.shipController.playerflag == true)
		{
			battleResultInfo = BattleManager.Instance().GetBattleResultInfosByPlayerShipY(shipUnitController.coor.y);
		}
		else
		{
			battleResultInfo = BattleManager.Instance().GetBattleResultInfosByEnemyShipY(shipUnitController.coor.y);
		}
		//遍历胜负交战检定
		foreach (KeyValuePair<ResultStatus, List<Action<DamageMaker>>> item in shipUnitController.resultActionDic)
		{
			// Writes into the unit's own resultCheck, so after the loop it holds the value left by
			// the last key's battleResultCheck listeners.
			shipUnitController.resultCheck.Value = item.Key;//交战检定修改值传出
			//判断能不能修改
			EventCenter.Instance().EventTrigger(EventName.battleResultCheck, shipUnitController.resultCheck, shipUnitController, battleResultInfo.resultStatus);

			if (shipUnitController.resultCheck.Value == battleResultInfo.resultStatus)//如果满足修改值等于实际值
			{
				//遍历默认的Actions
				if (item.Value.Contains(action))
				{
					count++;
				}
				if (item.Key == ResultStatus.lose && Define.defineValue.loseTwice && isPlayer)
				{
					count++;
				}
			}
		}
		return count;
	}

	/// <summary>
	/// Int ids share the talentGlobal map with the string overloads through ToString, so id 5 and
	/// the string "5" address the same entry. A missing key is added, an existing one overwritten.
	/// </summary>
	protected void SetTalentGlobalValue(int id, int value)
	{
		if (!Define.defineValue.talentGlobal.ContainsKey(id.ToString()))
		{
			Define.defineValue.talentGlobal.Add(id.ToString(), value);
		}
		else
		{
			Define.defineValue.talentGlobal[id.ToString()] = value;
		}
	}

	protected void ClearTalentGlobalValue(int id)
	{

		// Removes the entry stored under the id's string form.
		Define.defineValue.talentGlobal.Remove(id.ToString());

	}

	protected int GetTalentGlobalValue(int id)
	{
		// Returns 0 for a missing key, so callers cannot tell a stored 0 from an absent entry.
		if (!Define.defineValue.talentGlobal.ContainsKey(id.ToString()))
		{
			return 0;
		}
		else
		{
			return Define.defineValue.talentGlobal[id.ToString()];
		}
	}

	protected void SetTalentGlobalValue(string str, int value)
	{
		// String-keyed set on the same map as the id overloads: adds when missing, otherwise
		// overwrites.
		if (!Define.defineValue.talentGlobal.ContainsKey(str))
		{
			Define.defineValue.talentGlobal.Add(str, value);
		}
		else
		{
			Define.defineValue.talentGlobal[str] = value;
		}
	}

	protected void ClearTalentGlobalValue(string str)
	{
		// String-keyed removal on the shared map.
		Define.defineValue.talentGlobal.Remove(str);
	}

	protected int GetTalentGlobalValue(string str)
	{
		// Same default as the id overload: 0 when the key is missing.
		if (!Define.defineValue.talentGlobal.ContainsKey(str))
		{
			return 0;
		}
		else
		{
			return Define.defineValue.talentGlobal[str];
		}
	}

	protected void SetTalentGlobalListValue(int key, List<int> values)
	{
		// Stores the given list under the id's string form; an existing entry is replaced by the
		// assignment that follows.
		if (!Define.defineValue.talentGlobalList.ContainsKey(key.ToString()))
		{
			Define.defineValue.talentGlobalList.Add(key.ToString(), values);
		}
		Define.defineValue.talentGlobalList[key.ToString()] = values;
	}

	protected void AddTalentGlobalListValue(int id, int value)
	{
		// Creates an empty list on first use, then appends. Example: two calls with id 7 and value
		// 3 leave [3, 3] under "7".
		if (!Define.defineValue.talentGlobalList.ContainsKey(id.ToString()))
		{
			Define.defineValue.talentGlobalList.Add(id.ToString(), new List<int>());
		}
		Define.defineValue.talentGlobalList[id.ToString()].Add(value);
	}

	protected void AddTalentGlobalListValue(string str, int value)
	{
		// String-keyed append; shares entries with the id overload when the string equals the id's
		// digits.
		if (!Define.defineValue.talentGlobalList.ContainsKey(str))
		{
			Define.defineValue.talentGlobalList.Add(str, new List<int>());
		}
		Define.defineValue.talentGlobalList[str].Add(value);
	}

	protected List<int> GetTalentGlobalListValue(int id)
	{
		// Returns null when nothing is stored, so callers must check before iterating.
		if (!Define.defineValue.talentGlobalList.ContainsKey(id.ToString()))
		{
			return null;
		}
		else
		{
			return Define.defineValue.talentGlobalList[id.ToString()];
		}
	}

	protected List<int> GetTalentGlobalListValue(string str)
	{
		// String-keyed read with the same null result for a missing key.
		if (!Define.defineValue.talentGlobalList.ContainsKey(str))
		{
			return null;
		}
		else
		{
			return Define.defineValue.talentGlobalList[str];
		}
	}




	/// <summary>
	/// 对战斗到第回合，第几回合，真实战斗轮次，从0开始到到，回合乘2
	/// </summary>
	/// <param name="equalTo"></param>
	/// <returns></returns>
	protected bool IsBattleRoundEqualTo(int equalTo)
	{
		// With battleToFirstRoundTrigger on, equalTo is ignored and the test becomes round == 1.
		// Example: equalTo 4 and round 1 gives true with the flag on and false with it off.
		if (Define.defineValue.battleToFirstRoundTrigger)
		{
			if (BattleManager.Instance().round == 1)
			{
				return true;
			}
			return false;
		}

		if (BattleManager.Instance().round == equalTo)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// 对战斗到第回合，第几回合，真实战斗轮次，从0开始到到，回合乘2
	/// </summary>
	/// <param name="equalTo"></param>
	/// <returns></returns>
	protected bool IsBattleRoundGreaterEqualTo(int equalTo)
	{
		// Same override as IsBattleRoundEqualTo: with battleToFirstRoundTrigger on, the test is
		// round >= 1 whatever equalTo is.
		if (Define.defineValue.battleToFirstRoundTrigger)
		{
			if (BattleManager.Instance().round >= 1)
			{
				return true;
			}
			return false;
		}

		if (BattleManager.Instance().round >= equalTo)
		{
			return true;
		}
		return false;
	}

	protected bool IsInitCannon(int id)
	{
		// Membership test against a fixed list of seven ids; any other id gives false.
		if (id == 11001 ||
			id == 11002 ||
			id == 21001 ||
			id == 21002 ||
			id == 21003 ||
			id == 31001 ||
			id == 31002)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// 干扰目标的第一个可干扰槽位
	/// </summary>
	/// <param name="target"></param>
	protected ShipUnitSlot SetDisturb(ShipUnitController target)
	{
		// Raises disturbUnit whenever the unit has slots, before any slot is tried and even if
		// none of them accepts the disturb. Slots are tried in order and the first non-null result
		// of SetDisturb(true) is returned; null if there is none.
		ShipUnitSlot shipUnitSlot = null;
		if (target.unitSlots.Count > 0)
		{
			//通知发生了干扰
			EventCenter.Instance().EventTrigger(EventName.disturbUnit, target);
		}

		foreach (var item in target.unitSlots)
		{
			shipUnitSlot = item.SetDisturb(true);
			if (shipUnitSlot != null)
			{
				return shipUnitSlot;
			}
		}
		return shipUnitSlot;
	}

	protected ShipUnitSlot SetDisturbPreview(ShipUnitController target)
	{
		// Preview twin: raises disturbUnitPreview under the same rule, then returns the first slot
		// whose SetDisturbPreview(true) is non-null.
		ShipUnitSlot shipUnitSlot = null;
		if (target.unitSlots.Count > 0)
		{
			//通知发生了干扰
			EventCenter.Instance().EventTrigger(EventName.disturbUnitPreview, target);
		}
		foreach (var item in target.unitSlots)
		{
			shipUnitSlot = item.SetDisturbPreview(true);
			if (shipUnitSlot != null)
			{
				return shipUnitSlot;
			}
		}
		return shipUnitSlot;
	}

	protected ShipUnitSlot RecoverDisturb(ShipUnitController target)
	{
		// Reverse of SetDisturb with no event: returns the first slot whose SetDisturb(false) is
		// non-null, or null.
		ShipUnitSlot shipUnitSlot = null;
		foreach (var item in target.unitSlots)
		{
			shipUnitSlot = item.SetDisturb(false);
			if (shipUnitSlot != null)
			{
				return shipUnitSlot;
			}
		}
		return shipUnitSlot;
	}

	protected ShipUnitSlot RecoverDisturbPreview(ShipUnitController target)
	{
		// Preview reverse: first slot whose SetDisturbPreview(false) is non-null, or null, with no
		// event.
		ShipUnitSlot shipUnitSlot = null;
		foreach (var item in target.unitSlots)
		{
			shipUnitSlot = item.SetDisturbPreview(false);
			if (shipUnitSlot != null)
			{
				return shipUnitSlot;
			}
		}
		return shipUnitSlot;
	}

	#endregion

	#region Copy
	/// <summary>
	/// once and num, with their preview twins, are paired in InitBattleSkill, so while paired each
	/// preview is reset to its real value at preview start and end. once starts true and num starts
	/// at 0.
	/// </summary>
	[CopyThis]
	public DynamicValue<bool> once = new DynamicValue<bool>(true);
	[CopyThis]
	public DynamicValue<bool> oncePreview = new DynamicValue<bool>(true);

	[CopyThis]
	public DynamicValue<int> num = new DynamicValue<int>(0);
	[CopyThis]
	public DynamicValue<int> numPreview = new DynamicValue<int>(0);

	#endregion
}
