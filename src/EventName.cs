/*
 * Holds the fixed string keys that name the program's events, one public static readonly field per
 * key. Callers name a key through its field, so each key's text is written in one place. Many keys
 * come in pairs where the second value is the first with "Preview" appended. Others run in chains
 * whose names end in Pre, After, End or Over. This class fixes only the text of each key, not when
 * or in what order any of them is used; two keys match only as exact, case-sensitive text, and no
 * two fields here share a value.
 */
using UnityEngine;

/// <summary>
/// Static, so it can't be instantiated. The fields are readonly rather than const, so they can't
/// serve as switch case labels or attribute arguments, where C# requires constants; compare them
/// with == or string.Equals instead.
/// </summary>
public static class EventName
{
    /// <summary>
    /// Field names are lower camel case while the stored text is Pascal case: gameStart holds
    /// "GameStart". Code that builds or parses the text itself must use the Pascal form.
    /// </summary>
    public static readonly string gameStart = "GameStart";

    public static readonly string keyDown = "KeyDown";

    public static readonly string keyUp = "KeyUp";

    public static readonly string moveCheck = "MoveCheck";

    /// <summary>
    /// A Preview twin's text is its base key's text with "Preview" appended: "MoveCheck" +
    /// "Preview" = "MoveCheckPreview". The two never compare equal, so each must be named
    /// separately wherever both are meant.
    /// </summary>
    public static readonly string moveCheckPreview = "MoveCheckPreview";

    public static readonly string moved = "Moved";

    public static readonly string movedPreview = "MovedPreview";

    /// <summary>
    /// Same base-plus-Preview scheme as the pair above, applied to the After stage of the moved
    /// key.
    /// </summary>
    public static readonly string movedAfter = "MovedAfter";

    public static readonly string movedAfterPreview = "MovedAfterPreview";

    /// <summary>
    /// Drag, drop, button and pointer keys have no Preview twins.
    /// </summary>
    public static readonly string dragBegin = "DragBegin";

    public static readonly string dragEnd = "DragEnd";

    public static readonly string drop = "Drop";

    public static readonly string buttonClick = "ButtonClick";

    public static readonly string pointEnter = "PointEnter";

    public static readonly string pointExit = "PointExit";

    /// <summary>
    /// Here "After" is a prefix, giving "AfterUpdatePowerShow", whereas keys such as movedAfter put
    /// it at the end; match the text exactly as stored.
    /// </summary>
    public static readonly string updatePowerShow = "UpdatePowerShow";

    public static readonly string afterUpdatePowerShow = "AfterUpdatePowerShow";

    public static readonly string refreshText = "RefreshText";

    public static readonly string previewStart = "PreviewStart";

    /// <summary>
    /// The four preview-ending keys differ only by suffix (PrePre, Pre, none, Over); each text
    /// matches its field name apart from the first letter's case.
    /// </summary>
    public static readonly string previewEndPrePre = "PreviewEndPrePre";

    public static readonly string previewEndPre = "PreviewEndPre";

    public static readonly string previewEnd = "PreviewEnd";

    public static readonly string previewEndOver = "PreviewEndOver";

    public static readonly string shipUnitTotalPowerChange = "ShipUnitTotalPowerChange";

    /// <summary>
    /// The spelling "Equipt" appears in both the field names and the stored text, so the text must
    /// be matched as written.
    /// </summary>
    public static readonly string equiptUnit = "EquiptUnit";

    public static readonly string equiptUnitFail = "EquiptUnitFail";

    public static readonly string loadLimit = "LoadLimit";

    /// <summary>
    /// The only field in the class whose name begins with a capital letter, so it is referred to as
    /// EventName.AddTalent.
    /// </summary>
    public static readonly string AddTalent = "AddTalent";

    public static readonly string powerDragStart = "PowerDragStart";

    public static readonly string powerDragEnd = "PowerDragEnd";

    public static readonly string powerActionCheck = "PowerActionCheck";

    public static readonly string powerAction = "PowerAction";

    public static readonly string powerActionOver = "PowerActionOver";

    public static readonly string endTurnClick = "EndTurnClick";

    public static readonly string changedResolution = "ChangedResolution";

    public static readonly string battleInit = "BattleInit";

    public static readonly string battleInited = "BattleInited";

    /// <summary>
    /// Seven battle-start keys run from "BattleStartPreBeforeBefore" to "BattleStartEndAfterOver".
    /// They are listed in the order their names imply, but nothing in this class enforces any order
    /// of use.
    /// </summary>
    public static readonly string battleStartPreBeforeBefore = "BattleStartPreBeforeBefore";
    
    public static readonly string battleStartPreBefore = "BattleStartPreBefore";

    public static readonly string battleStartPre = "BattleStartPre";

    public static readonly string battleStart = "BattleStart";

    public static readonly string battleStartEnd = "BattleStartEnd";

    public static readonly string battleStartEndAfter = "BattleStartEndAfter";

    public static readonly string battleStartEndAfterOver = "BattleStartEndAfterOver";

    /// <summary>
    /// The enemy and player turns each have eleven keys with the same suffix sequence: Init, Pre,
    /// PreAfter, Count, Start, none, After, AfterOver, EndBefore, End, EndAfter. A stage added to
    /// one side gets no counterpart on the other unless it is added there too.
    /// </summary>
    public static readonly string enemyTurnInit = "EnemyTurnInit";


    public static readonly string enemyTurnPre = "EnemyTurnPre";

    public static readonly string enemyTurnPreAfter = "EnemyTurnPreAfter";

    public static readonly string enemyTurnCount = "EnemyTurnCount";

    public static readonly string enemyTurnStart = "EnemyTurnStart";

    public static readonly string enemyTurn = "EnemyTurn";

    public static readonly string enemyTurnAfter = "EnemyTurnAfter";

    public static readonly string enemyTurnAfterOver = "EnemyTurnAfterOver";

    public static readonly string enemyTurnEndBefore = "EnemyTurnEndBefore";

    public static readonly string enemyTurnEnd = "EnemyTurnEnd";

    public static readonly string enemyTurnEndAfter = "EnemyTurnEndAfter";

    /// <summary>
    /// Player turn keys, mirroring the enemy sequence above suffix for suffix.
    /// </summary>
    public static readonly string playerTurnInit = "PlayerTurnInit";

    public static readonly string playerTurnPre = "PlayerTurnPre";

    public static readonly string playerTurnPreAfter = "PlayerTurnPreAfter";

    public static readonly string playerTurnCount = "PlayerTurnCount";

    public static readonly string playerTurnStart = "PlayerTurnStart";

    public static readonly string playerTurn = "PlayerTurn";

    public static readonly string playerTurnAfter = "PlayerTurnAfter";

    public static readonly string playerTurnAfterOver = "PlayerTurnAfterOver";

    public static readonly string playerTurnEndBefore = "PlayerTurnEndBefore";

    public static readonly string playerTurnEnd = "PlayerTurnEnd";

    public static readonly string playerTurnEndAfter = "PlayerTurnEndAfter";

    /// <summary>
    /// The field names and stored text both use the spelling "Caculate"; a key spelled with
    /// "Calculate" would be a different string.
    /// </summary>
    public static readonly string turnCaculatePre = "TurnCaculatePre";

    public static readonly string turnCaculate = "TurnCaculate";

    public static readonly string turnCaculateEndPre = "TurnCaculateEndPre";

    public static readonly string turnCaculateEnd = "TurnCaculateEnd";

    public static readonly string turnCaculateEndAfter = "TurnCaculateEndAfter";

    public static readonly string turnCaculateEndAfterOver = "TurnCaculateEndAfterOver";

    /// <summary>
    /// The battle end and clear keys have no Preview twins.
    /// </summary>
    public static readonly string battleEnd = "BattleEnd";

    public static readonly string battleEndAfter = "BattleEndAfter";

    public static readonly string battleClearPre = "BattleClearPre";

    public static readonly string battleClear = "BattleClear";

    /// <summary>
    /// Only slotLoad has a Preview twin here; getLineTotalPower and slotChange stand alone.
    /// </summary>
    public static readonly string slotLoad = "SlotLoad";

    public static readonly string slotLoadPreview = "SlotLoadPreview";

    public static readonly string getLineTotalPower = "GetLineTotalPower";

    public static readonly string slotChange = "SlotChange";

    public static readonly string battleChoiceInited = "BattleChoiceInited";

    /// <summary>
    /// The text is stored as "BattleChoiceChoosen", so it must be matched with that spelling.
    /// </summary>
    public static readonly string battleChoiceChoosen = "BattleChoiceChoosen";

    /// <summary>
    /// breakRecover has no Preview twin, while breakHurt, breakTrigger and breakTriggered each have
    /// one.
    /// </summary>
    public static readonly string breakRecover = "BreakRecover";

    public static readonly string breakHurt = "BreakHurt";

    public static readonly string breakHurtPreview = "BreakHurtPreview";

    public static readonly string breakTrigger = "BreakTrigger";

    public static readonly string breakTriggerPreview = "BreakTriggerPreview";

    public static readonly string breakTriggered = "BreakTriggered";

    public static readonly string breakTriggeredPreview = "BreakTriggeredPreview";

    /// <summary>
    /// powerAddedChange stands alone, while the Add and Remove keys each have a Preview twin.
    /// </summary>
    public static readonly string powerAddedChange = "PowerAddedChange";

    public static readonly string powerAddedAdd = "PowerAddedAdd";

    public static readonly string powerAddedAddPreview = "PowerAddedAddPreview";

    public static readonly string powerAddedRemove = "PowerAddedRemove";

    public static readonly string powerAddedRemovePreview = "PowerAddedRemovePreview";

    

    public static readonly string battleVictory = "BattleVictory";

    public static readonly string battleFail = "BattleFail";

    /// <summary>
    /// The two turn-damage keys carry an underscore inside their text, which is part of the key.
    /// </summary>
    public static readonly string turnCaculate_DamagePre = "TurnCaculate_DamagePre";

    /// <summary>
    /// The field name ends in "Damaged" but its text ends in "Damage", so searching the source for
    /// the field name won't find uses of the raw text.
    /// </summary>
    public static readonly string turnCaculate_Damaged = "TurnCaculate_Damage";

    /// <summary>
    /// Healed, Damaged and Break each pair with a Preview key, while the two max keys have none.
    /// </summary>
    public static readonly string shieldHealed = "ShieldHealed";

    public static readonly string shieldHealedPreview = "ShieldHealedPreview";

    public static readonly string shieldDamaged = "ShieldDamaged";

    public static readonly string shieldDamagedPreview = "ShieldDamagedPreview";

    public static readonly string shieldMaxAdd = "ShieldMaxAdd";

    public static readonly string shieldMaxSub = "ShieldMaxSub";

    public static readonly string shieldBreak = "ShieldBreak";

    public static readonly string shieldBreakPreview = "ShieldBreakPreview";

    /// <summary>
    /// The hp keys use "Hp" in their text and "hp" in their field names, following the casing rule
    /// stated at the top.
    /// </summary>
    public static readonly string hpHealed = "HpHealed";

    public static readonly string hpDamagePre = "HpDamagePre";

    public static readonly string hpDamagePrePreview = "HpDamagePrePreview";

    public static readonly string hpDamaged = "HpDamaged";

    public static readonly string hpDamagedPreview = "HpDamagedPreview";

    /// <summary>
    /// The field name says DamagePreAfter, but its text is "HpDamagedAfter". The Preview key below
    /// still differs from it only by the appended "Preview".
    /// </summary>
    public static readonly string hpDamagePreAfter = "HpDamagedAfter";

    public static readonly string hpDamagedAfterPreview = "HpDamagedAfterPreview";

    public static readonly string maxHPAdd = "MaxHPAdd";

    public static readonly string maxHPLose = "MaxHPLose";

    /// <summary>
    /// The death-check keys have no Preview twins.
    /// </summary>
    public static readonly string deadCheck = "DeadCheck";

    public static readonly string shipDead = "ShipDead";

    public static readonly string shipDeadEndCheck = "ShipDeadEndCheck";

    public static readonly string directlyDamage = "DirectlyDamage";

    /// <summary>
    /// The in-battle move and exchange change keys each pair with a Preview key.
    /// </summary>
    public static readonly string moveChangeInBattle = "MoveChangeInBattle";

    public static readonly string moveChangeInBattlePreview = "MoveChangeInBattlePreview";

    public static readonly string exchangeChangeInBattle = "ExchangeChangeInBattle";

    public static readonly string exchangeChangeInBattlePreview = "ExchangeChangeInBattlePreview";

    /// <summary>
    /// These three keys have one-word text, so any new key whose text is "Win", "Lose" or "Equal"
    /// would compare equal to them.
    /// </summary>
    public static readonly string win = "Win";

    public static readonly string lose = "Lose";

    public static readonly string equal = "Equal";

    public static readonly string battleResult = "BattleResult";

    public static readonly string battleResultCheck = "BattleResultCheck";

    public static readonly string battleResultRefreshOver = "BattleResultRefreshOver";

    public static readonly string copyUnitInBattle = "CopyUnitInBattle";



    /// <summary>
    /// Each of the two load-check keys has both a Preview twin and a visual variant. The visual
    /// variants are spelled differently: "LoadColorCheckSlotVisual" but "LoadCheckEventVisual".
    /// </summary>
    public static readonly string loadFailNotice = "LoadFailNotice";

    public static readonly string loadColorCheck = "LoadColorCheck";

    public static readonly string loadColorCheckPreview = "LoadColorCheckPreview";

    public static readonly string loadColorCheckSlotVisual = "LoadColorCheckSlotVisual";

    public static readonly string loadCheckEvent = "LoadCheckEvent";

    public static readonly string loadCheckEventPreview = "LoadCheckEventPreview";

    public static readonly string loadCheckEventVisual = "LoadCheckEventVisual";

    /// <summary>
    /// Three try-load stages (base, After, AfterFalse) each have a Preview twin, giving six keys in
    /// all.
    /// </summary>
    public static readonly string tryLoadPower = "TryLoadPower";

    public static readonly string tryLoadPowerPreview = "TryLoadPowerPreview";

    public static readonly string tryLoadPowerAfter = "TryLoadPowerAfter";

    public static readonly string tryLoadPowerAfterPreview = "TryLoadPowerAfterPreview";

    public static readonly string tryLoadPowerAfterFalse = "TryLoadPowerAfterFalse";

    public static readonly string tryLoadPowerAfterFalsePreview = "TryLoadPowerAfterFalsePreview";

    /// <summary>
    /// The container key has a Preview twin; inactiveLoad below does not.
    /// </summary>
    public static readonly string powerToContainer = "PowerToContainer";

    public static readonly string powerToContainerPreview = "PowerToContainerPreview";

    public static readonly string inactiveLoad = "InactiveLoad";

    public static readonly string energyLoadSlotOver = "EnergyLoadSlotOver";

    public static readonly string energyLoadSlotOverPreview = "EnergyLoadSlotOverPreview";

    /// <summary>
    /// Six load stages follow: LoadPowerPre, LoadPower, PowerLoading, PowerLoaded, PowerLoadedAfter
    /// and PowerLoadedAfterOver, each with a Preview twin, for twelve keys.
    /// </summary>
    public static readonly string loadPowerPre = "LoadPowerPre";

    public static readonly string loadPowerPrePreview = "LoadPowerPrePreview";

    public static readonly string loadPower = "LoadPower";

    public static readonly string loadPowerPreview = "LoadPowerPreview";

    public static readonly string powerLoading = "PowerLoading";

    public static readonly string powerLoadingPreview = "PowerLoadingPreview";

    public static readonly string powerLoaded = "PowerLoaded";

    public static readonly string powerLoadedPreview = "PowerLoadedPreview";

    public static readonly string powerLoadedAfter = "PowerLoadedAfter";

    public static readonly string powerLoadedAfterPreview = "PowerLoadedAfterPreview";

    public static readonly string powerLoadedAfterOver = "PowerLoadedAfterOver";

    public static readonly string powerLoadedAfterOverPreview = "PowerLoadedAfterOverPreview";

    /// <summary>
    /// The clear-load keys and resetShipPos have no Preview twins.
    /// </summary>
    public static readonly string clearLoad = "ClearLoad";

    public static readonly string clearLoadEnd = "ClearLoadEnd";

    public static readonly string resetShipPos = "ResetShipPos";



    /// <summary>
    /// A single base and Preview pair.
    /// </summary>
    public static readonly string use = "Use";

    public static readonly string usePreview = "UsePreview";



    /// <summary>
    /// Likewise a single base and Preview pair.
    /// </summary>
    public static readonly string times = "Times";

    public static readonly string timesPreview = "TimesPreview";

    /// <summary>
    /// createPowerShowCase stands alone, while the create keys after it come in Preview pairs.
    /// </summary>
    public static readonly string createPowerShowCase = "CreatePowerShowCase";

    public static readonly string createPower = "CreatePower";

    public static readonly string createPowerPreview = "CreatePowerPreview";

    public static readonly string createPowerByUnit = "CreatePowerByUnit";

    public static readonly string createPowerByUnitPreview = "CreatePowerByUnitPreview";

    public static readonly string createdPower = "CreatedPower";

    public static readonly string createdPowerPreview = "CreatedPowerPreview";

    /// <summary>
    /// The field is named createPowerPre but holds "CreatedAfterPower", so the name and the text
    /// differ in both tense and the Pre/After word; the ByUnit field below follows the same
    /// mismatch.
    /// </summary>
    public static readonly string createPowerPre = "CreatedAfterPower";

    public static readonly string createPowerPrePreview = "CreatedAfterPowerPreview";

    public static readonly string createdPowerByUnit = "CreatedPowerByUnit";

    public static readonly string createdPowerByUnitPreview = "CreatedPowerByUnitPreview";

    public static readonly string createPowerPreByUnit = "CreatedAfterPowerByUnit";

    public static readonly string createPowerPreByUnitPreview = "CreatedAfterPowerByUnitPreview";









    /// <summary>
    /// Five power color and point keys (Add, PointUp, PointDown, ColorUp, ColorDown) each pair with
    /// a Preview key.
    /// </summary>
    public static readonly string powerColorAdd = "PowerColorAdd";

    public static readonly string powerColorAddPreview = "PowerColorAddPreview";

    public static readonly string powerPointUp = "PowerPointUp";

    public static readonly string powerPointUpPreview = "PowerPointUpPreview";

    public static readonly string powerPointDown = "PowerPointDown";

    public static readonly string powerPointDownPreview = "PowerPointDownPreview";

    public static readonly string powerColorUp = "PowerColorUp";

    public static readonly string powerColorUpPreview = "PowerColorUpPreview";

    public static readonly string powerColorDown = "PowerColorDown";

    public static readonly string powerColorDownPreview = "PowerColorDownPreview";

    /// <summary>
    /// loadFull and overclock each have a Preview twin.
    /// </summary>
    public static readonly string loadFull = "LoadFull";

    public static readonly string loadFullPreview = "LoadFullPreview";

    public static readonly string overclock = "Overclock";

    public static readonly string overclockPreview = "OverclockPreview";

    /// <summary>
    /// Charge, Sum, Triangle and TriColor each have a base key and a Trigger key, and each of those
    /// has a Preview twin, giving sixteen keys.
    /// </summary>
    public static readonly string charge = "Charge";

    public static readonly string chargePreview = "ChargePreview";

    public static readonly string chargeTrigger = "ChargeTrigger";

    public static readonly string chargeTriggerPreview = "ChargeTriggerPreview";

    public static readonly string sum = "Sum";

    public static readonly string sumPreview = "SumPreview";

    public static readonly string sumTrigger = "SumTrigger";

    public static readonly string sumTriggerPreview = "SumTriggerPreview";

    public static readonly string triangle = "Triangle";

    public static readonly string trianglePreview = "TrianglePreview";

    public static readonly string triangleTrigger = "TriangleTrigger";

    public static readonly string triangleTriggerPreview = "TriangleTriggerPreview";

    public static readonly string triColor = "TriColor";

    public static readonly string triColorPreview = "TriColorPreview";

    public static readonly string triColorTrigger = "TriColorTrigger";

    public static readonly string triColorTriggerPreview = "TriColorTriggerPreview";

    /// <summary>
    /// Unlike the four groups above, the count-down keys have no Preview twins.
    /// </summary>
    public static readonly string countDown = "CountDown";

    public static readonly string countDownTrigger = "CountDownTrigger";

    /// <summary>
    /// Destroy-core, sleep, wake, exchangePre and exchange each pair with a Preview key.
    /// </summary>
    public static readonly string destroyPowerCore = "DestroyPowerCore";

    public static readonly string destroyPowerCorePreview = "DestroyPowerCorePreview";

    public static readonly string sleep = "Sleep";

    public static readonly string sleepPreview = "SleepPreview";

    public static readonly string wake = "Wake";

    public static readonly string wakePreview = "WakePreview";

    public static readonly string exchangePre = "ExchangePre";

    public static readonly string exchangePrePreview = "ExchangePrePreview";

    public static readonly string exchange = "Exchange";

    public static readonly string exchangePreview = "ExchangePreview";



    /// <summary>
    /// The selection keys (one Pre, then Units and Cells for Dir, Line and Col) have no Preview
    /// twins.
    /// </summary>
    public static readonly string selectDirUnitsPre = "SelectDirUnitsPre";

    public static readonly string selectDirUnits = "SelectDirUnits";

    public static readonly string selectDirCells = "SelectDirCells";

    public static readonly string selectLineUnits = "SelectLineUnits";

    public static readonly string selectLineCells = "SelectLineCells";

    public static readonly string selectColUnits = "SelectColUnits";

    public static readonly string selectColCells = "SelectColCells";

    /// <summary>
    /// The destroy-unit base and After keys each have a Preview twin.
    /// </summary>
    public static readonly string destroyUnit = "DestroyUnit";

    public static readonly string destroyUnitPreview = "DestroyUnitPreview";

    public static readonly string destroyUnitAfter = "DestroyUnitAfter";

    public static readonly string destroyUnitAfterPreview = "DestroyUnitAfterPreview";

    /// <summary>
    /// The text starts with a lowercase letter, and string equality in C# is ordinal and
    /// case-sensitive, so "RefreshSlotVisual" would be a different key.
    /// </summary>
    public static readonly string refreshSlotVisual = "refreshSlotVisual";

    /// <summary>
    /// The disturb keys for slots and for units each pair with a Preview key.
    /// </summary>
    public static readonly string disturbSlot = "DisturbSlot";

    public static readonly string disturbSlotPreview = "DisturbSlotPreview";

    public static readonly string disturbUnit = "DisturbUnit";

    public static readonly string disturbUnitPreview = "DisturbUnitPreview";

    /// <summary>
    /// Two query-style keys with no Preview twins.
    /// </summary>
    public static readonly string getShipUnits = "GetShipUnits";

    public static readonly string getShipCannons = "GetShipCannons";







    /// <summary>
    /// The process keys are plain names with no Preview twins; the inited trio runs Pre, none,
    /// After.
    /// </summary>
    public static readonly string processOver = "ProcessOver";



    public static readonly string processInitedPre = "ProcessInitedPre";

    public static readonly string processInited = "ProcessInited";

    public static readonly string processInitedAfter = "ProcessInitedAfter";



    public static readonly string processNewArea = "ProcessNewArea";



    public static readonly string startInitProcess = "StartInitProcess";



    public static readonly string startProcess = "StartProcess";

    public static readonly string startProcessAfter = "StartProcessAfter";



    /// <summary>
    /// The wanted and bounty keys stand alone.
    /// </summary>
    public static readonly string wantedFirstInit = "WantedFirstInit";

    public static readonly string wantedRefresh = "WantedRefresh";

    public static readonly string wantedInit = "WantedInit";

    public static readonly string startBounty = "StartBounty";

    public static readonly string reOver = "ReOver";

    public static readonly string bannerShow = "BannerShow";



    /// <summary>
    /// Seven vacation keys, none with a Preview twin.
    /// </summary>
    public static readonly string startVacation = "StartVacation";

    public static readonly string vacationShow = "VacationShow";

    public static readonly string vacationHide = "VacationHide";

    public static readonly string endVacation = "EndVacation";

    public static readonly string endVacationCheck = "EndVacationCheck";

    public static readonly string vacationButtonEnter = "VacationButtonEnter";

    public static readonly string vacationButtonExit = "VacationButtonExit";



    /// <summary>
    /// The two enemy-notice and creation keys stand alone.
    /// </summary>
    public static readonly string enemyNotice = "EnemyNotice";







    public static readonly string enemyCreateUnit = "EnemyCreateUnit";



    /// <summary>
    /// Inventory and ship-tip keys.
    /// </summary>
    public static readonly string refreshInventory = "RefreshInventory";

    public static readonly string inventoryPage = "InventoryPage";

    /// <summary>
    /// Like refreshSlotVisual, its text begins with a lowercase letter, so only "itemRefresh" in
    /// exactly that case matches it.
    /// </summary>
    public static readonly string itemRefresh = "itemRefresh";

    public static readonly string shipTipsHover = "ShipTipsHover";



    public static readonly string refitChange = "RefitChange";



    /// <summary>
    /// Item keys run Check, Pre, Add, Added and Remove, and treasure keys run Check, Add, After,
    /// Show, Remove and Refresh.
    /// </summary>
    public static readonly string addItemCheck = "AddItemCheck";



    public static readonly string addItemPre = "AddItemPre";





    public static readonly string addItem = "AddItem";

    public static readonly string addedItem = "AddedItem";

    public static readonly string removeItem = "RemoveItem";

    public static readonly string addTreasureCheck = "AddTreasureCheck";



    public static readonly string addTreasure = "AddTreasure";

    public static readonly string addTreasureAfter = "AddTreasureAfter";

    public static readonly string showTreasure = "ShowTreasure";

    public static readonly string removeTreasure = "RemoveTreasure";



    public static readonly string refreshTreasure = "RefreshTreasure";




    /// <summary>
    /// The coin keys come in four forms: Cost, AddPre, Add and Set.
    /// </summary>
    public static readonly string costCoin = "CostCoin";

    public static readonly string addCoinPre = "AddCoinPre";

    public static readonly string addCoin = "AddCoin";



    public static readonly string setCoin = "SetCoin";



    /// <summary>
    /// The "_normal" suffix is part of each key's text, and these keys have no Preview twins.
    /// </summary>
    public static readonly string healDamage_normal = "HealDamage_normal";

    public static readonly string takeDamage_normal = "TakeDamage_normal";



    public static readonly string noDamage_normal = "NoDamage_normal";





    /// <summary>
    /// Move and exchange add/sub keys also carry the "_normal" suffix in their text.
    /// </summary>
    public static readonly string moveAdd_normal = "MoveAdd_normal";

    public static readonly string moveSub_normal = "MoveSub_normal";



    public static readonly string exchangeAdd_normal = "ExchangeAdd_normal";

    public static readonly string exchangeSub_normal = "ExchangeSub_normal";



    /// <summary>
    /// The color slot list add and sub keys come in a "_normal" form without Preview twins.
    /// </summary>
    public static readonly string colorSlotListAdd_normal = "ColorSlotListAdd_normal";

    public static readonly string colorSlotListSub_normal = "ColorSlotListSub_normal";



    /// <summary>
    /// In the "_battle" forms, "Preview" is appended after the suffix: "ColorSlotListAdd_battle" +
    /// "Preview".
    /// </summary>
    public static readonly string colorSlotListAdd_battle = "ColorSlotListAdd_battle";

    public static readonly string colorSlotListAdd_battlePreview = "ColorSlotListAdd_battlePreview";

    public static readonly string colorSlotListSub_battle = "ColorSlotListSub_battle";

    public static readonly string colorSlotListSub_battlePreview = "ColorSlotListSub_battlePreview";

    /// <summary>
    /// The color slot list use key has a Preview twin but no suffix.
    /// </summary>
    public static readonly string colorSlotListUse = "ColorSlotListUse";

    public static readonly string colorSlotListUsePreview = "ColorSlotListUsePreview";





    /// <summary>
    /// Enter and leave each pair a present-tense key with a past-tense one, in both the name and
    /// the text; "LeavedShop" is matched as spelled.
    /// </summary>
    public static readonly string enterShop = "EnterShop";

    public static readonly string enteredShop = "EnteredShop";





    /// <summary>
    /// The refresh and tag keys for shop and days stand alone.
    /// </summary>
    public static readonly string refreshedShop = "RefreshedShop";



    public static readonly string refreshDays = "RefreshDays";





    public static readonly string afterShowTag = "AfterShowTag";



    /// <summary>
    /// The buy keys run Pre, then base.
    /// </summary>
    public static readonly string buyPre = "BuyPre";



    public static readonly string buy = "Buy";



    public static readonly string leaveShop = "LeaveShop";

    public static readonly string leavedShop = "LeavedShop";





    /// <summary>
    /// The core add and remove change keys and daysSpend have no Preview twins.
    /// </summary>
    public static readonly string coreAddChange = "CoreAddChange";



    public static readonly string coreRemoveChange = "CoreRemoveChange";





    public static readonly string daysSpend = "DaysSpend";







    /// <summary>
    /// The field is named alleventStart but its text is "AllEventStart", with a capital E.
    /// </summary>
    public static readonly string alleventStart = "AllEventStart";



    /// <summary>
    /// The event and option keys have no Preview twins.
    /// </summary>
    public static readonly string eventStart = "EventStart";





    public static readonly string optionTrigger = "OptionTrigger";



    public static readonly string eventBountyStart = "EventBountyStart";



    public static readonly string eventOver = "EventOver";

    public static readonly string eventSaveOver = "EventSaveOver";

    public static readonly string eventOptionInited = "EventOptionInited";



    public static readonly string bountyEventFinished = "BountyEventFinished";



    /// <summary>
    /// The stored text is "UnitchoiceStart", with a lowercase c, unlike the field name; match the
    /// text as stored.
    /// </summary>
    public static readonly string unitChoiceStart = "UnitchoiceStart";



    /// <summary>
    /// The treasure choice start key stands alone.
    /// </summary>
    public static readonly string treasureChoiceStart = "TreasureChoiceStart";





    /// <summary>
    /// The field name is all lowercase but its text is "LvUp".
    /// </summary>
    public static readonly string lvup = "LvUp";





    /// <summary>
    /// The upgrade mark and power visual change keys stand alone.
    /// </summary>
    public static readonly string upgradeShowMarkChange = "UpgradeShowMarkChange";



    public static readonly string powerVisualChange = "PowerVisualChange";



    /// <summary>
    /// The keyboard, keyword and talent keys stand alone.
    /// </summary>
    public static readonly string keyboardShowOn = "KeyboardShowOn";

    public static readonly string keysignerRefresh = "KeysignerRefresh";

    public static readonly string keyWordInit = "KeyWordInit";

    public static readonly string talentTrigger = "TalentTrigger";




    public static readonly string clearAloseHistory = "ClearAloseHistory";





    /// <summary>
    /// A single key for random types and rares.
    /// </summary>
    public static readonly string randomTypesRares = "RandomTypesRares";







    /// <summary>
    /// The only value that ends in an underscore, and the text capitalizes Mono while the field
    /// name does not. Any string formed by appending to this value is a different key from it.
    /// </summary>
    public static readonly string pilotmono_ = "PilotMono_";



    /// <summary>
    /// A new key is added as another public static readonly string field, and its text must differ
    /// from every value above, since equal text would make two fields the same key.
    /// </summary>
    public static readonly string refreshFontScale = "RefreshFontScale";



}
