/*
 * Declares the hook contracts that game objects implement to take part in battle, turn, shop,
 * event and power-loading steps. Each interface holds one step, so a type opts into only the steps
 * it implements and can be found by a type check for that interface. Many battle hooks come in
 * pairs, OnX for the real step and OnXPreview for a preview, and an implementer must supply both,
 * sometimes with different argument types. Hooks taking a DynamicValue hand handlers a shared
 * value object instead of a copied number. Hooks taking an Action or Action<T> hand the handler a
 * callback to invoke.
 */
using System.Collections.Generic;
using UnityEngine;

public interface IAdd
{
    public void OnAdd(ItemTreasure itemTreasure);
}

public interface IAddAUnit
{
    public void OnAddAUnit(UnitData unitData);
}

public interface IAddCancel
{
    public void OnAddCancel(ItemTreasure itemTreasure);
}

public interface IAddCoin
{
    public void OnAddCoin(int addNum);
}

public interface IAddMove_Normal
{
    public void OnAddMove_Normal(ShipData shipData, int heal);
}

/// <summary>
/// Both removal calls take no target, so an implementer has to keep track of which objects it gave
/// buffs to, for the live and the preview case alike.
/// </summary>
public interface IAuraBuffSource
{
    public void RemoveAllBuffs();
    public void RemoveAllBuffsPreview();
}

public interface IBattleClear
{
    public void OnBattleClear();
}

public interface IBattleClearPre
{
    public void OnBattleClearPre();
}

public interface IBattleEnd
{
    public void OnBattleEnd();
}

public interface IBattleEndAfter
{
    public void OnBattleEndAfter();
}

/// <summary>
/// Handlers receive the result twice: as a DynamicValue they can set, and as the plain oriStatus
/// enum, which is passed by value and so cannot be changed for the caller through this call.
/// </summary>
public interface IBattleResultCheck
{
    public void OnBattleResultCheck(DynamicValue<ResultStatus> dynamicValue, ShipUnitController target, ResultStatus oriStatus);
}

public interface IBattleStart
{
    public void OnBattleStart();
}

public interface IBattleStartEnd
{
    public void OnBattleStartEnd();
}

public interface IBattleStartEndAfter
{
    public void OnBattleStartEndAfter();
}

public interface IBattleStartEndAfterOver
{
    public void OnBattleStartEndAfterOver();
}

public interface IBattleStartPre
{
    public void OnBattleStartPre();
}

public interface IBattleStartPreBefore
{
    public void OnBattleStartPreBefore();
}

public interface IBattleStartPreBeforeBefore
{
    public void OnBattleStartPreBeforeBefore();
}

public interface IBountyEventFinished
{
    public void OnBountyEventFinished();
}

public interface IBreak
{
    public void OnBreak();
    public void OnBreakPreview();
}

public interface IBreaked
{
    public void OnBreaked();
    public void OnBreakedPreview();
}

public interface IBuy
{
    public void OnBuy(Item item, ShopPrice shopPrice, int cost);
}

public interface ICharge
{
    public void OnCharge();
    public void OnChargePreview();
}

/// <summary>
/// chargeNum is a DynamicValue&lt;int&gt;, so a listener reads and may set the charge amount
/// through one shared object instead of a copied int; the unit and powerData come along as context.
/// </summary>
public interface IChargeListener
{
    public void OnChargeListener(ShipUnitController shipUnitController, PowerData powerData, DynamicValue<int> chargeNum);
    public void OnChargeListenerPreview(ShipUnitController shipUnitController, PowerData powerData, DynamicValue<int> chargeNum);
}

public interface IChargeTriggerListener
{
    public void OnChargeTriggerListener(ShipUnitController shipUnitController);
    public void OnChargeTriggerListenerPreview(ShipUnitController shipUnitController);
}

public interface IChooseCoin
{
    public void OnChooseCoin(int addNum);
}

public interface IClearLoadEnd
{
    public void OnClearLoadEnd();
}

public interface IClearPower
{
    public void OnClearPower();
}

public interface IClick
{
    public void OnClick();
    public void OnClickPreview();
}

public interface IColorSlotAdd
{
    public void OnColorSlotAdd(int slotRare);
    public void OnColorSlotAddPreview(int slotRare);
}

public interface IColorSlotSub
{
    public void OnColorSlotSub(int slotRare);
    public void OnColorSlotSubPreview(int slotRare);
}

/// <summary>
/// The live call gets EnergyData and the preview gets EnergyDataPreview, so live and preview
/// handlers work on different data types and cannot share one body directly.
/// </summary>
public interface IColorSlotUse
{
    public void OnColorSlotUse(int slotRare, EnergyData energyData);
    public void OnColorSlotUsePreview(int slotRare, EnergyDataPreview energyDataPreview);
}

public interface ICostCoin
{
    public void OnCostCoin(int costNum);
}

public interface ICountDown
{
    public void OnCountDown();
}

/// <summary>
/// The trigger arrives as an Action; whether it is invoked, and how many times, is up to the
/// implementation.
/// </summary>
public interface ICountDownTriggerListener
{
    public void OnCountDownTriggerListener(ShipUnitController shipUnitController, System.Action countDownTriggerAction);
}

/// <summary>
/// Six creation hooks cover the Pre, plain and Created stages, each with a ByUnit variant that also
/// names the ShipUnitController involved; in all six, the preview side takes EnergyDataPreview.
/// </summary>
public interface ICreatePower
{
    public void OnCreatePower(EnergyData energyData);
    public void OnCreatePowerPreview(EnergyDataPreview energyDataPreview);
}

public interface ICreatePowerByUnit
{
    public void OnCreatePowerByUnit(EnergyData energyData, ShipUnitController shipUnitControlle);
    public void OnCreatePowerByUnitPreview(EnergyDataPreview energyDataPreview, ShipUnitController shipUnitControlle);
}

public interface ICreatePowerPre
{
    public void OnCreatePowerPre(EnergyData energyData);
    public void OnCreatePowerPrePreview(EnergyDataPreview energyDataPreview);
}

public interface ICreatePowerPreByUnit
{
    public void OnCreatePowerPreByUnit(EnergyData energyData, ShipUnitController shipUnitController);
    public void OnCreatePowerPreByUnitPreview(EnergyDataPreview energyDataPreview, ShipUnitController shipUnitController);
}

public interface ICreatedPower
{
    public void OnCreatedPower(EnergyData energyData);
    public void OnCreatedPowerPreview(EnergyDataPreview energyDataPreview);
}

public interface ICreatedPowerByUnit
{
    public void OnCreatedPowerByUnit(EnergyData energyData, ShipUnitController shipUnitController);
    public void OnCreatedPowerByUnitPreview(EnergyDataPreview energyDataPreview, ShipUnitController shipUnitController);
}

/// <summary>
/// ReadFromCSV takes no path or text, so each implementer has to know where its own CSV data comes
/// from.
/// </summary>
public interface IData
{
    public void ReadFromCSV();
}

public interface IDestroyPowerCore
{
    public void OnDestroyPowerCore(EnergyData energyData);
    public void OnDestroyPowerCorePreview(EnergyDataPreview energyData);
}

public interface IDestroyUnit
{
    public void OnDestroyUnit(ShipUnitController target);
    public void OnDestroyUnitPreview(ShipUnitController target);
}

public interface IDestroyUnitAfter
{
    public void OnDestroyUnitAfter(ShipUnitController target);
    public void OnDestroyUnitAfterPreview(ShipUnitController target);
}

public interface IDisturb
{
    public void OnDisturb(ShipUnitSlot target);
    public void OnDisturbPreview(ShipUnitSlot target);
}

public interface IDisturbUnit
{
    public void OnDisturbUnit(ShipUnitController target);
    public void OnDisturbUnitPreview(ShipUnitController target);
}

/// <summary>
/// Untyped access to a value: GetValue returns it as object, and both setters take object, so a
/// value of the wrong runtime type can only be caught, if at all, inside the implementation.
/// </summary>
public interface IDynamicValue
{
    public object GetValue();
    public void SetValue(object val);
    public void SetValueNoCallBack(object val);
}

public interface IEnemyTurn
{
    public void OnEnemyTurn();
}

public interface IEnemyTurnAfter
{
    public void OnEnemyTurnAfter();
}

public interface IEnemyTurnAfterOver
{
    public void OnEnemyTurnAfterOver();
}

public interface IEnemyTurnEnd
{
    public void OnEnemyTurnEnd();
}

public interface IEnemyTurnEndAfter
{
    public void OnEnemyTurnEndAfter();
}

public interface IEnemyTurnEndBefore
{
    public void OnEnemyTurnEndBefore();
}

public interface IEnemyTurnPre
{
    public void OnEnemyTurnPre();
}

public interface IEnemyTurnPreAfter
{
    public void OnEnemyTurnPreAfter();
}

public interface IEnemyTurnStart
{
    public void OnEnemyTurnStart();
}

public interface IEnterShop
{
    public void OnEnterShop();
}

public interface IEnteredShop
{
    public void OnEnteredShop();
}

/// <summary>
/// IEqual, IWin and ILose hand the party the DamageMaker, while IEqualListener, IWinListener and
/// ILoseListener observers receive a BattleResultInfo instead.
/// </summary>
public interface IEqual
{
    public void OnEqual(DamageMaker damageMaker);
}

public interface IEqualListener
{
    public void OnEqualListener(BattleResultInfo battleResultInfo);
}

public interface IEventBountyStart
{
    public void OnEventBountyStart(int id);
}

public interface IEventOver
{
    public void OnEventOver();
}

public interface IEventStart
{
    public void OnEventStart(EventGroupItem eventGroupItem);
}

public interface IExchange
{
    public void OnExchange(ShipCell shipCell_1, ShipCell shipCell_2);
    public void OnExchangePreview(ShipCell shipCell_1, ShipCell shipCell_2);
}

public interface IExchangePre
{
    public void OnExchangePre(ShipCell shipCell_1, ShipCell shipCell_2);
    public void OnExchangePrePreview(ShipCell shipCell_1, ShipCell shipCell_2);
}

/// <summary>
/// Damage comes as DynamicValue&lt;int&gt;, so a handler can read or set the amount; IHPDamaged
/// takes the same type, whereas IShieldDamaged and IShieldHealed get a plain int that a handler
/// cannot change for the caller.
/// </summary>
public interface IHPDamagePre
{
    public void OnHPDamagePre(ShipData shipData, DynamicValue<int> value);
    public void OnHPDamagePrePreview(ShipData shipData, DynamicValue<int> value);
}

public interface IHPDamaged
{
    public void OnHPDamaged(ShipData shipData, DynamicValue<int> value);
    public void OnHPDamagedPreview(ShipData shipData, DynamicValue<int> value);
}

public interface IHealDamage_Normal
{
    public void OnHealDamage_Normal(ShipData shipData, int heal);
}

public interface ILateUpdater
{
    public void OnLateUpdater();
}

public interface ILeaveShop
{
    public void OnLeaveShop();
}

public interface ILeavedShop
{
    public void OnLeavedShop();
}

public interface ILoadFull
{
    public void OnLoadFull();
    public void OnLoadFullPreview();
}

/// <summary>
/// source is typed object, so a listener must test its runtime type before using it;
/// ISumTriggerListener has the same shape.
/// </summary>
public interface ILoadFullListener
{
    public void OnLoadFullListener(ShipUnitController shipUnitController, object source);
    public void OnLoadFullListenerPreview(ShipUnitController shipUnitController, object source);
}

public interface ILoadPower
{
    public void OnLoadPower(PowerData powerData);
    public void OnLoadPowerPreview(PowerData powerData);
}

public interface ILoadPowerPre
{
    public void OnLoadPowerPre(PowerData powerData);
    public void OnLoadPowerPrePreview(PowerData powerData);
}

public interface ILose
{
    public void OnLose(DamageMaker damageMaker);
}

public interface ILoseListener
{
    public void OnLoseListener(BattleResultInfo battleResultInfo);
}

public interface IMark
{
    public void OnMark(bool val);
}

public interface IMove
{
    public void OnMove(ShipController shipController, int y);
    public void OnMovePreview(ShipController shipController, int y);
}

public interface IMoveAfter
{
    public void OnMoveAfter(ShipController shipController, int y);
    public void OnMoveAfterPreview(ShipController shipController, int y);
}

public interface IMoveCheck
{
    public void OnMoveCheck(ShipController shipController);
    public void OnMoveCheckPreview(ShipController shipController);
}

public interface IMoveNumChange
{
    public void OnMoveNumChange(ShipData shipData, int offset);
    public void OnMoveNumChangePreview(ShipData shipData, int offset);
}

public interface IOverclock
{
    public void OnOverclock(PowerData powerData);
    public void OnOverclockPreview(PowerData powerData);
}

public interface IOverclockListener
{
    public void OnOverclockListner(ShipUnitController shipUnitController);
    public void OnOverclockListnerPreview(ShipUnitController shipUnitController);
}

/// <summary>
/// Extends IOverclock, so an implementer must also provide OnOverclock and OnOverclockPreview
/// besides the Two variants, and any check for IOverclock also matches it.
/// </summary>
public interface IOverclockTwo : IOverclock
{
    public void OnOverclockTwo(PowerData powerData);
    public void OnOverclockTwoPreview(PowerData powerData);
}

/// <summary>
/// The player turn is split into ten single-method interfaces: Init, Pre, PreAfter, Start, plain,
/// After, AfterOver, EndBefore, End and EndAfter; the enemy side has the same set except Init.
/// </summary>
public interface IPlayerTurn
{
    public void OnPlayerTurn();
}

public interface IPlayerTurnAfter
{
    public void OnPlayerTurnAfter();
}

public interface IPlayerTurnAfterOver
{
    public void OnPlayerTurnAfterOver();
}

public interface IPlayerTurnEnd
{
    public void OnPlayerTurnEnd();
}

public interface IPlayerTurnEndAfter
{
    public void OnPlayerTurnEndAfter();
}

public interface IPlayerTurnEndBefore
{
    public void OnPlayerTurnEndBefore();
}

public interface IPlayerTurnInit
{
    public void OnPlayerTurnInit();
}

public interface IPlayerTurnPre
{
    public void OnPlayerTurnPre();
}

public interface IPlayerTurnPreAfter
{
    public void OnPlayerTurnPreAfter();
}

public interface IPlayerTurnStart
{
    public void OnPlayerTurnStart();
}

/// <summary>
/// IPowerAddedAdd and IPowerAddedRemove pass the amount as an int and have previews, while
/// IPowerAddedChange carries neither an amount nor a preview form.
/// </summary>
public interface IPowerAddedAdd
{
    public void OnPowerAddedAdd(PowerData powerData, int add);
    public void OnPowerAddedAddPreview(PowerData powerData, int add);
}

public interface IPowerAddedChange
{
    public void OnPowerAddedChange(PowerData powerData);
}

public interface IPowerAddedRemove
{
    public void OnPowerAddedRemove(PowerData powerData, int remove);
    public void OnPowerAddedRemovePreview(PowerData powerData, int remove);
}

public interface IPowerChange
{
    public void OnPowerChange();
}

public interface IPowerColorAdd
{
    public void OnPowerColorAdd(EnergyData energyData, List<PowerColor> powerColorList);
    public void OnPowerColorAddPreview(EnergyDataPreview energyDataPreview, List<PowerColor> powerColorList);
}

/// <summary>
/// The live call gets a PowerController but the preview gets EnergyDataPreview, as in IPowerColorUp
/// and IPowerPointUp.
/// </summary>
public interface IPowerColorDown
{
    public void OnPowerColorDown(PowerController powerController);
    public void OnPowerColorDownPreview(EnergyDataPreview energyDataPreview);
}

public interface IPowerColorUp
{
    public void OnPowerColorUp(PowerController powerController);
    public void OnPowerColorUpPreview(EnergyDataPreview energyDataPreview);
}

public interface IPowerLoaded
{
    public void OnPowerLoaded(PowerData powerData);
    public void OnPowerLoadedPreview(PowerData powerData);
}

public interface IPowerLoadedAfter
{
    public void OnPowerLoadedAfter(PowerData powerData);
    public void OnPowerLoadedAfterPreview(PowerData powerData);
}

public interface IPowerLoadedAfterOver
{
    public void OnPowerLoadedAfterOver(PowerData powerData);
    public void OnPowerLoadedAfterOverPreview(PowerData powerData);
}

public interface IPowerLoading
{
    public void OnPowerLoading(PowerData powerData);
    public void OnPowerLoadingPreview(PowerData powerData);
}

public interface IPowerPointUp
{
    public void OnPowerPointUp(PowerController powerController);
    public void OnPowerPointUpPreview(EnergyDataPreview energyDataPreview);
}

public interface IPowerToContainer
{
    public void OnPowerToContainer(PowerData powerData);
    public void OnPowerToContainerPreview(PowerData powerData);
}

public interface IPreviewEnd
{
    public void OnPreviewEnd();
}

public interface IPreviewEndOver
{
    public void OnPreviewEndOver();
}

/// <summary>
/// IPreviewStart receives the unit being previewed, while IPreviewEnd and IPreviewEndOver take no
/// arguments.
/// </summary>
public interface IPreviewStart
{
    public void OnPreviewStart(ShipUnitController shipUnitController);
}

public interface IProcessInited
{
    public void OnProcessInited();
}

public interface IProcessInitedAfter
{
    public void OnProcessInitedAfter();
}

public interface IProcessInitedPre
{
    public void OnProcessInitedPre();
}

public interface IProcessNewArea
{
    public void OnProcessNewArea();
}

/// <summary>
/// The six range hooks split cells from units and plain, self and error ranges; each hands the
/// implementer an Action to apply to the cells or units in its range.
/// </summary>
public interface IRangeEffectCell
{
    public void OnRangeEffectCell(System.Action<ShipCell> action);
}

public interface IRangeEffectErrorCell
{
    public void OnRangeEffectErrorCell(System.Action<ShipCell> action);
}

public interface IRangeEffectErrorUnit
{
    public void OnRangeEffectErrorUnit(System.Action<ShipUnitController> action);
}

public interface IRangeEffectSelfCell
{
    public void OnRangeEffectSelfCell(System.Action<ShipCell> action);
}

public interface IRangeEffectSelfUnit
{
    public void OnRangeEffectSelfUnit(System.Action<ShipUnitController> action);
}

public interface IRangeEffectUnit
{
    public void OnRangeEffectUnit(System.Action<ShipUnitController> action);
}

public interface IRefreshShop
{
    public void OnRefreshShop();
}

public interface IRemoveAUnit
{
    public void OnRemoveAUnit(UnitData unitData);
}

/// <summary>
/// cells is a List, a reference type, so items an implementation adds are seen by the caller;
/// params lets callers list directions inline, and passing none gives an empty dirs array.
/// </summary>
public interface ISelectDirCells
{
    public void OnSelectDirCells(List<ShipCell> cells, ShipUnitController target, params Vector2Int[] dirs);
}

/// <summary>
/// Same shape as ISelectDirCells with an added ShipUnitTag argument, whose NoLimit value is -1.
/// </summary>
public interface ISelectDirUnits
{
    public void OnSelectDirUnits(List<ShipUnitController> units, ShipUnitTag tag, ShipUnitController target, params Vector2Int[] dirs);
}

/// <summary>
/// One interface holds both the row (Y) and column (X) selections, so an implementer must supply
/// both; as with ISelectDirCells, the passed list can be filled in place.
/// </summary>
public interface ISelectLineColCells
{
    public void OnSelectLineCells(List<ShipCell> cells, BattleSkill skill, int Y);
    public void OnSelectColCells(List<ShipCell> cells, BattleSkill skill, int X);
}

public interface ISelectLineColUnits
{
    public void OnSelectLineUnits(List<ShipUnitController> units, ShipUnitTag tag, BattleSkill skill, int Y);
    public void OnSelectColUnits(List<ShipUnitController> units, ShipUnitTag tag, BattleSkill skill, int X);
}

public interface ISetCoin
{
    public void OnSetCoin();
}

public interface IShieldBreak
{
    public void OnShieldBreak(ShipData shipData);
    public void OnShieldBreakPreview(ShipData shipData);
}

public interface IShieldDamaged
{
    public void OnShieldDamaged(ShipData shipData, int value);
    public void OnShieldDamagedPreview(ShipData shipData, int value);
}

public interface IShieldHealed
{
    public void OnShieldHealed(ShipData shipData, int value);
    public void OnShieldHealedPreview(ShipData shipData, int value);
}

public interface ISleep
{
    public void OnSleep(ShipUnitController shipUnitController);
    public void OnSleepPreview(ShipUnitController shipUnitController);
}

public interface ISubMove_Normal
{
    public void OnSubMove_Normal(ShipData shipData, int damage);
}

public interface ISum
{
    public void OnSum();
    public void OnSumPreview();
}

public interface ISumListener
{
    public void OnSumListener(ShipUnitController shipUnitController, PowerData powerData);
    public void OnSumListenerPreview(ShipUnitController shipUnitController, PowerData powerData);
}

/// <summary>
/// Extends ISum, so implementers provide OnSum and OnSumPreview as well as the three numbered steps
/// and their previews, eight methods in total.
/// </summary>
public interface ISumTri : ISum
{
    public void OnSum1();
    public void OnSum1Preview();
    public void OnSum2();
    public void OnSum2Preview();
    public void OnSum3();
    public void OnSum3Preview();
}

public interface ISumTriggerListener
{
    public void OnSumTriggerListener(ShipUnitController shipUnitController, object source);
    public void OnSumTriggerListenerPreview(ShipUnitController shipUnitController, object source);
}

public interface ITakeDamage_Normal
{
    public void OnTakeDamage_Normal(ShipData shipData, int damage);
}

/// <summary>
/// As in ICountDownTriggerListener, the listener gets an Action to run; the preview form gets one
/// too, so whether to run it during a preview is the implementer's choice.
/// </summary>
public interface ITimesListener
{
    public void OnTimesListener(ShipUnitController shipUnitController, System.Action action);
    public void OnTimesListenerPreview(ShipUnitController shipUnitController, System.Action action);
}

public interface ITriColor
{
    public void OnTriColor();
    public void OnTriColorPreview();
}

public interface ITriColorListener
{
    public void OnTriColorListener(ShipUnitController shipUnitController, PowerData powerData);
    public void OnTriColorListenerPreview(ShipUnitController shipUnitController, PowerData powerData);
}

public interface ITriColorTriggerListener
{
    public void OnTriColorTriggerListener(ShipUnitController shipUnitController);
    public void OnTriColorTriggerListenerPreview(ShipUnitController shipUnitController);
}

public interface ITriangle
{
    public void OnTriangle();
    public void OnTrianglePreview();
}

public interface ITriangleListener
{
    public void OnTriangleListener(ShipUnitController shipUnitController, PowerData powerData);
    public void OnTriangleListenerPreview(ShipUnitController shipUnitController, PowerData powerData);
}

public interface ITriangleTriggerListener
{
    public void OnTriangleTriggerListener(ShipUnitController shipUnitController);
    public void OnTriangleTriggerListenerPreview(ShipUnitController shipUnitController);
}

/// <summary>
/// Unlike the power-creation hooks, both the live and preview calls here take EnergyData rather
/// than EnergyDataPreview, as does ITryLoadPowerAfter.
/// </summary>
public interface ITryLoadPower
{
    public void OnTryLoadPower(EnergyData energyData, ShipUnitController shipUnitController);
    public void OnTryLoadPowerPreview(EnergyData energyData, ShipUnitController shipUnitController);
}

public interface ITryLoadPowerAfter
{
    public void OnTryLoadPowerAfter(EnergyData energyData, ShipUnitController shipUnitController);
    public void OnTryLoadPowerAfterPreview(EnergyData energyData, ShipUnitController shipUnitController);
}

public interface ITurnCaculate
{
    public void OnTurnCaculate();
}

public interface ITurnCaculateEnd
{
    public void OnTurnCaculateEnd();
}

public interface ITurnCaculatePre
{
    public void OnTurnCaculatePre();
}

/// <summary>
/// The Pre hook gets only the DamageMaker, while ITurnCaculate_Damaged adds the dealt damage as a
/// plain int.
/// </summary>
public interface ITurnCaculate_DamagePre
{
    public void OnTurnCaculate_DamagePre(DamageMaker damageMaker);
}

public interface ITurnCaculate_Damaged
{
    public void OnTurnCaculate_Damaged(DamageMaker damageMaker, int damage);
}

public interface ITurnCount
{
    public void OnTurnCount();
}

/// <summary>
/// Extends IClick and adds an OnClickPreview overload taking a target, so implementers supply both
/// overloads plus OnTwoStepClick, the only click hook that returns a bool.
/// </summary>
public interface ITwoStepClick:IClick
{
    public bool OnTwoStepClick();
    public void OnClickPreview(ShipUnitController target);
}

public interface IUpdater
{
    public void OnUpdater();
}

public interface IUseListener
{
    public void OnUseListener(ShipUnitController shipUnitController, System.Action action);
    public void OnUseListenerPreview(ShipUnitController shipUnitController, System.Action action);
}

public interface IVacationEnd
{
    public void OnVacationEnd();
}

public interface IVacationStart
{
    public void OnVacationStart();
}

public interface IWake
{
    public void OnWake(ShipUnitController shipUnitController);
    public void OnWakePreview(ShipUnitController shipUnitController);
}

public interface IWin
{
    public void OnWin(DamageMaker damageMaker);
}

public interface IWinListener
{
    public void OnWinListener(BattleResultInfo battleResultInfo);
}
