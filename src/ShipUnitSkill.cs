/*
 * Binds one battle skill to a ship unit and its ship data, and reads which marker interfaces the
 * concrete skill implements (IWin, IUse, ISum, ILoadFull and others). From those it registers
 * result checks, event listeners and buffs on the unit's controller, and RemoveListener later
 * tears them down in mirror order. The expected sequence is Init, then OnInitController, which
 * runs InitBattleSkill, then InitBuffs, then SignDynamicDesValues, because the description values
 * are read from the buffs just added. The rest is grid queries relative to this unit on its own
 * ship or the opposite one, with left and right mirrored for enemy units, plus floating text,
 * sprite helpers and reflection-based Clone and CopyValue. A finalizer posts RemoveListener back
 * to the thread that created the skill.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using Tool.Database;
using UnityEngine;
using Utils;

/// <summary>
/// State is split between this skill and its ShipUnitController: buffs, the result-check fields and
/// the active handler all live on the controller, and this class only adds, reads or removes them
/// there.
/// </summary>
[Serializable]
public class ShipUnitSkill : BattleSkill, ICloneable
{
    // 此技能的列表。
    public List<int> args = new List<int>();
    /// <summary>
    /// The data row whose Args seed args and whose Propertys dictionary, keyed by short codes such
    /// as "PA" or "DY", feeds GetProperty and SignDynamicDesValues.
    /// </summary>
    public Tool.Database.DataShipUnit dataShipUnit;
    /// <summary>
    /// Rebuilt by SignDynamicDesValues and emptied by RemoveDynamicDesValues; most entries are the
    /// count or countLimit values taken from this unit's buffs, and only "PA" and "DY" are built
    /// from the raw property numbers.
    /// </summary>
    public Dictionary<string, DynamicValue<int>> dynamicValues = new Dictionary<string, DynamicValue<int>>();
    /// <summary>
    /// Emptied at the start of RemoveListener.
    /// </summary>
    public List<IDynamicValue> extraArgs = new List<IDynamicValue>();

    /// <summary>
    /// Set once by RemoveListener, so an explicit removal followed by the finalizer's posted call
    /// runs the teardown only once.
    /// </summary>
    private bool removed;
    // The main thread's context, where the finalizer hands its cleanup.
    [NonSerialized] private readonly System.Threading.SynchronizationContext mainThread = System.Threading.SynchronizationContext.Current;
    /// <summary>
    /// Computed in OnInitController as true only when the unit's simulatorLv is 0; every
    /// ChangeSprite overload and ChangeShipSprite does nothing while it is false.
    /// </summary>
    public bool spriteChangeable = true;
    public ShipUnitController shipUnitController;

    /// <summary>
    /// 技能是否在战斗清理之前自行删除侦听器。
    /// </summary>
    protected bool battleClearSelfRemoveListener;
    /// <summary>
    /// Shared by all four SkillTextFlow and SkillTextFlowSpecial overloads, so this skill shows at
    /// most one floating text and sound per frame, whichever variant is called first.
    /// </summary>
    private int lastFrameExecuted = -1;

    public Func<bool> upgradeAction;

    // 初始化。
    public void Init(ShipUnitController shipUnitController, DataShipUnit data, ShipData shipData)
    {
        // The side is taken from the runtime type of shipData; isPlayer later flips result
        // statuses, turn checks and battle-line lookups.
        isPlayer = shipData is PlayerShipData;
        this.shipUnitController = shipUnitController;
        this.shipData = shipData;
        dataShipUnit = data;
        // Entries are appended to whatever args already holds, in the data's order.
        for (var i = 0; i < dataShipUnit.Args.Length; i++) args.Add(dataShipUnit.Args[i]);

        // This overload also runs the base InitNormalSkill; the overload below takes its
        // parameters in a different order and does not.
        InitNormalSkill();
    }

    /// <summary>
    /// Same binding as the first Init, but it stops after copying Args and leaves InitNormalSkill
    /// uncalled.
    /// </summary>
    public void Init(ShipUnitController shipUnitController, ShipData shipData, DataShipUnit data)
    {
        isPlayer = shipData is PlayerShipData;
        this.shipUnitController = shipUnitController;
        this.shipData = shipData;
        dataShipUnit = data;

        for (var i = 0; i < dataShipUnit.Args.Length; i++) args.Add(dataShipUnit.Args[i]);
    }


    // 初始化财产。
    public virtual void OnInitProperty(bool upgrade = false)
    {
        // GetProperty returns 0 when "PA" is missing, so a missing key and an explicit 0 both load
        // no power.
        var porpertyAddValue = GetProperty("PA");

        // With upgrade set to true the refit count is skipped and only the "PA" power is loaded
        // below.
        if (!upgrade)
        {
            var countRefitAddPowerAdded = 0;
            // Each slot refit of type AddPowerAdded adds one; for example, two such slots give a
            // single PowerData of type PowerAdded with amount 2.
            foreach (var type in shipUnitController.unitData.slotRefitTypes)
                if (type == SlotRefitType.AddPowerAdded)
                    countRefitAddPowerAdded++;

            if (countRefitAddPowerAdded != 0)
            {
                // During a preview the power goes through LoadPowerPreview instead of LoadPower.
                if (!Singleton<PreviewManager>.Instance().isPreviewing)
                    shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, countRefitAddPowerAdded), false);

                else
                    shipUnitController.LoadPowerPreview(
                        new PowerData(PowerDataType.PowerAdded, countRefitAddPowerAdded));
            }
        }

        if (porpertyAddValue != 0)
        {
            if (!Singleton<PreviewManager>.Instance().isPreviewing)
                shipUnitController.LoadPower(new PowerData(PowerDataType.PowerAdded, porpertyAddValue), false);

            else
                shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerAdded, porpertyAddValue));
        }
    }

    public override void InitBattleSkill()
    {
        base.InitBattleSkill();

        // The battleResult listener is added only while the controller's resultCheck is still
        // null; RemoveBattleSkill clears that field again.
        if (this is IWin || this is ILose || this is IEqual)
            if (shipUnitController.resultCheck == null)
                Singleton<EventCenter>.Instance()
                    .AddEventListener<BattleResultInfo, ResultStatus>(EventName.battleResult, CheckBattleResult);

        // Handlers are registered by outcome from the player's side: an enemy skill's OnWin is
        // filed under ResultStatus.lose and its OnLose under win, while IEqual stays equal for
        // both sides.
        if (this is IWin)
            shipUnitController.InitResultCheck(isPlayer ? ResultStatus.win : ResultStatus.lose,
                (this as IWin).OnWin);

        if (this is ILose)
            shipUnitController.InitResultCheck(isPlayer ? ResultStatus.lose : ResultStatus.win,
                (this as ILose).OnLose);

        if (this is IEqual)
            shipUnitController.InitResultCheck(ResultStatus.equal, (this as IEqual).OnEqual);

        // Both the real and the preview power events are followed; TriggerLoadFull and
        // TriggerLoadFullPreview then filter for this unit's own power.
        if (this is ILoadFull)
        {
            Singleton<EventCenter>.Instance().AddEventListener<PowerData>(EventName.powerLoadedAfterOver, TriggerLoadFull);
            Singleton<EventCenter>.Instance().AddEventListener<PowerData>(EventName.powerLoadedAfterOverPreview, TriggerLoadFullPreview);
        }
    }

    public virtual void OnInitController(ShipUnitController shipUnitController)
    {
        this.shipUnitController = shipUnitController;
        // The controller's shipController is cast with as, so shipController is null when it is
        // not a ShipController.
        shipController = shipUnitController.shipController as ShipController;
        spriteChangeable = shipUnitController.unitData.simulatorLv == 0;

        // The order matters: SignDynamicDesValues reads buffs through GetBuff, so it has to run
        // after InitBuffs has added them.
        InitBattleSkill();

        InitBuffs();

        // 描述值。
        SignDynamicDesValues();
    }
    
    public virtual void InitControllerAfter()
    {
        
    }

    // 初始化BUFER。
    public void InitBuffs()
    {
        // IOverclockTwo wins over IOverclock: a skill implementing both gets only
        // Buff_OverclockTwo, and ISum versus ISumTri below follows the same rule.
        if (this is IOverclock && !(this is IOverclockTwo))
            AddBuff<Buff_Overclock>();

        else if (this is IOverclockTwo) AddBuff<Buff_OverclockTwo>();

        if (this is IUse)
        {
            AddBuff<Buff_Use>();

            // IUse and ITimes both need the click handler; InitActiveHandle creates it only once
            // per controller, so a skill with both gets one handler.
            InitActiveHandle();
        }
        

        if (this is ITimes)
        {
            AddBuff<Buff_Times>();

            InitActiveHandle();
        }

        if (this is ICharge) AddBuff<Buff_Charge>();

        if (this is ISum && !(this is ISumTri))
            AddBuff<Buff_Sum>();

        else if (this is ISumTri) AddBuff<Buff_SumTri>();

        if (this is ITriangle) AddBuff<Buff_Triangle>();

        if (this is ITriColor) AddBuff<Buff_TriColor>();

        if (this is ICountDown) AddBuff<Buff_CountDown>();
    }

    
    /// <summary>
    /// Adds a ShipUnitSkillActiveHandler component to the unit's button object the first time it is
    /// needed and binds it to this skill and the ship's side; RemoveBuffs destroys it and sets the
    /// field back to null so it can be made again.
    /// </summary>
    private void InitActiveHandle()
    {
        if (shipUnitController.shipUnitSkillActiveHandler == null)
        {
            shipUnitController.shipUnitSkillActiveHandler = 
                shipUnitController.shipUnitVisual.buttonExtension.gameObject.AddComponent<ShipUnitSkillActiveHandler>();
            
            shipUnitController.shipUnitSkillActiveHandler.Add(shipUnitController.shipUnitVisual);

            shipUnitController.shipUnitSkillActiveHandler.Init(this, shipController.playerflag);
        }
    }
    
    // 描述值
    // 签名描述值。
    // 添加引用到Dictionary。
    private void SignDynamicDesValues()
    {
        // Clearing first lets the method run again without Add throwing on keys already present;
        // keys come from a dictionary, so each key appears once.
        dynamicValues.Clear();
        // Each known code maps to one buff value, for example "OC1" and "OC2" to the first and
        // second Buff_Overclock inside Buff_OverclockTwo, and "SU1" to "SU3" to the three Buff_Sum
        // entries of Buff_SumTri; codes not listed are skipped.
        var keys = dataShipUnit.Propertys.Keys.ToList();
        for (var i = 0; i < dataShipUnit.Propertys.Count; i++)
            if (keys[i] == "PA")
                dynamicValues.Add(keys[i], new DynamicValue<int>(dataShipUnit.Propertys["PA"]));

            else if (keys[i] == "CH")
                dynamicValues.Add(keys[i], shipUnitController.GetBuff<Buff_Charge>().countLimit);

            else if (keys[i] == "US")
                dynamicValues.Add(keys[i], shipUnitController.GetBuff<Buff_Use>().countLimit);

            else if (keys[i] == "CD")
                dynamicValues.Add(keys[i], shipUnitController.GetBuff<Buff_CountDown>().countLimit);

            else if (keys[i] == "OC")
                dynamicValues.Add(keys[i], shipUnitController.GetBuff<Buff_Overclock>().count);

            else if (keys[i] == "OC1")
                dynamicValues.Add(keys[i], shipUnitController.GetBuff<Buff_OverclockTwo>().buff_Overclocks[0].count);

            else if (keys[i] == "OC2")
                dynamicValues.Add(keys[i], shipUnitController.GetBuff<Buff_OverclockTwo>().buff_Overclocks[1].count);

            else if (keys[i] == "DY")
                dynamicValues.Add(keys[i], new DynamicValue<int>(dataShipUnit.Propertys["DY"]));

            else if (keys[i] == "TI")
                dynamicValues.Add(keys[i], shipUnitController.GetBuff<Buff_Times>().count);

            else if (keys[i] == "SU")
                dynamicValues.Add(keys[i], shipUnitController.GetBuff<Buff_Sum>().countLimit);

            else if (keys[i] == "SU1")
                dynamicValues.Add(keys[i], shipUnitController.GetBuff<Buff_SumTri>().buff_Sums[0].countLimit);

            else if (keys[i] == "SU2")
                dynamicValues.Add(keys[i], shipUnitController.GetBuff<Buff_SumTri>().buff_Sums[1].countLimit);

            else if (keys[i] == "SU3")
                dynamicValues.Add(keys[i], shipUnitController.GetBuff<Buff_SumTri>().buff_Sums[2].countLimit);
    }

    private void RemoveDynamicDesValues()
    {
        dynamicValues.Clear();
    }

    // 删除监听器。
    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();

        // Mirrors InitBattleSkill; the battleResult listener is removed for any result-interface
        // skill, whether or not this skill was the one that added it.
        if (this is IWin || this is ILose || this is IEqual)
            Singleton<EventCenter>.Instance()
                .RemoveEventListener<BattleResultInfo, ResultStatus>(EventName.battleResult, CheckBattleResult);

        // The same side flip as in InitBattleSkill has to be used here, so the handler is removed
        // from the status it was filed under.
        if (this is IWin)
            shipUnitController.RemoveResultCheck(isPlayer ? ResultStatus.win : ResultStatus.lose,
                (this as IWin).OnWin);

        if (this is ILose)
            shipUnitController.RemoveResultCheck(isPlayer ? ResultStatus.lose : ResultStatus.win,
                (this as ILose).OnLose);

        if (this is IEqual) shipUnitController.RemoveResultCheck(ResultStatus.equal, (this as IEqual).OnEqual);

        if (this is IAuraBuffSource) (this as IAuraBuffSource).RemoveAllBuffs();

        // These two fields are cleared for every skill whatever interfaces it has, which also
        // makes InitBattleSkill's null test pass again for the next registration.
        shipUnitController.resultCheck = null;
        shipUnitController.resultActionDic = null;

        if (this is ILoadFull)
        {
            Singleton<EventCenter>.Instance()
                .RemoveEventListener<PowerData>(EventName.powerLoadedAfterOver, TriggerLoadFull);
            
            Singleton<EventCenter>.Instance()
                .RemoveEventListener<PowerData>(EventName.powerLoadedAfterOverPreview, TriggerLoadFullPreview);
        }
    }

    public virtual void RemoveListener()
    {
        // Guards against a second run from the finalizer or a repeated call.
        if (removed) return;

        removed = true;

        extraArgs.Clear();
        // The "PA" power is found by amount, not by identity: with "PA" equal to 3, the first
        // PowerData whose powerAdded is 3 is removed, and only that one.
        var portertyAddValue = GetProperty("PA");

        if (portertyAddValue != 0)
        {
            PowerData powerData = null;
            foreach (var power in shipUnitController.powerDataContainer.GetPowerDatas())
                if (power.powerAdded == portertyAddValue)
                {
                    powerData = power;
                    break;
                }

            if (powerData != null) shipUnitController.powerDataContainer.RemovePowerData(powerData);
        }

        // A subclass that sets battleClearSelfRemoveListener takes over its own removals in
        // SelfRemoveListenerBeforeBattleClear; otherwise the normal skill, the battle skill and
        // the description values are removed here.
        if (!battleClearSelfRemoveListener)
            NormalBattleDynamicRemoves();

        else
            SelfRemoveListenerBeforeBattleClear();

        // Buffs are removed on both paths.
        RemoveBuffs();
    }

    public void NormalBattleDynamicRemoves()
    {
        // Undoes InitNormalSkill, InitBattleSkill and SignDynamicDesValues, in that order.
        RemoveNormalSkill();
        RemoveBattleSkill();
        RemoveDynamicDesValues();
    }

    /// <summary>
    /// 对战战斗结束前自行消除监听器。此操作必须实现，确保无任何残余的监听器或残余对象在战斗结束前刷新功能而残留。
    /// </summary>
    protected virtual void SelfRemoveListenerBeforeBattleClear()
    {
    }
    
    // 删除Buffers。
    public void RemoveBuffs()
    {
        // Buff_OverclockTwo is a Buff_Overclock, so this removes it too.
        if (this is IOverclock)
            RemoveBuff<Buff_Overclock>();

        // IUse and ITimes share one handler; whichever block runs first calls Remove, destroys the
        // component and nulls the field, so the other block's null check makes it skip.
        if (this is IUse)
        {
            RemoveBuff<Buff_Use>();
            
            if (shipUnitController.shipUnitSkillActiveHandler != null)
            {
                shipUnitController.shipUnitSkillActiveHandler.Remove();

                UnityEngine.Object.Destroy(shipUnitController.shipUnitSkillActiveHandler);

                shipUnitController.shipUnitSkillActiveHandler = null;
            }
        }
            

        if (this is ITimes)
        {
            RemoveBuff<Buff_Times>();
            
            if (shipUnitController.shipUnitSkillActiveHandler != null)
            {
                shipUnitController.shipUnitSkillActiveHandler.Remove();

                UnityEngine.Object.Destroy(shipUnitController.shipUnitSkillActiveHandler);

                shipUnitController.shipUnitSkillActiveHandler = null;
            }
        }
            

        // The ISum and ISumTri removals keep the same precedence as InitBuffs, so the buff that
        // was added is the one removed.
        if (this is ICharge) RemoveBuff<Buff_Charge>();

        if (this is ISum && !(this is ISumTri))
            RemoveBuff<Buff_Sum>();

        else if (this is ISumTri) RemoveBuff<Buff_SumTri>();

        if (this is ITriangle)
            RemoveBuff<Buff_Triangle>();

        if (this is ITriColor) RemoveBuff<Buff_TriColor>();

        if (this is ICountDown) RemoveBuff<Buff_CountDown>();
    }

    /// <summary>
    /// The finalizer runs on the garbage collector thread at an unpredictable time, and the cleanup
    /// touches Unity objects and event listeners, so it is handed to the main thread.
    /// </summary>
    ~ShipUnitSkill()
    {
        // A skill never given a unit (the serializer's default for a unit's skill field, replaced
        // by AddSkill) added no listeners, and its cleanup would throw.
        if (shipUnitController != null)
        {
            // mainThread was captured when the object was built; if that thread had no
            // SynchronizationContext, it is null and nothing is posted.
            mainThread?.Post(_ => RemoveListener(), null);
        }
    }

    // 白色飘动/文本飘动。
    public void SkillTextFlow()
    {
        // Uses the skill's data SkillName as the text.
        SkillTextFlow(dataShipUnit.SkillName);
    }

    public void SkillTextFlow(string text)
    {
        // A second call in the same frame returns early, with no sound and no text.
        if (lastFrameExecuted == Time.frameCount) return;

        lastFrameExecuted = Time.frameCount;

        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "SkillTextFlow");
        // The text is placed at the unit's position and given its transform; the normal variants
        // pass 1f where the special ones pass 1.5f.
        Singleton<UIManager>.Instance().CreateTextFlow(text, shipUnitController.transform.position, 1f,
            shipUnitController.transform);
    }

    public void SkillTextFlow(string text, bool translated)
    {
        if (lastFrameExecuted == Time.frameCount) return;

        lastFrameExecuted = Time.frameCount;

        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "SkillTextFlow");
        // The translated flag is passed to CreateTextFlow as it is.
        Singleton<UIManager>.Instance().CreateTextFlow(translated, text, shipUnitController.transform.position, 1f,
            shipUnitController.transform);
    }

    // 白色飘动/文本飘动。
    public void SkillTextFlowSpecial()
    {
        // Same frame guard and sound as SkillTextFlow, but it goes through CreateTextFlowSpecial.
        SkillTextFlowSpecial(dataShipUnit.SkillName);
    }

    public void SkillTextFlowSpecial(string text)
    {
        if (lastFrameExecuted == Time.frameCount) return;

        lastFrameExecuted = Time.frameCount;

        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "SkillTextFlow");
        Singleton<UIManager>.Instance().CreateTextFlowSpecial(text, shipUnitController.transform.position, 1.5f,
            shipUnitController.transform);
    }

    public void SkillTextFlowSpecial(string text, bool translated)
    {
        if (lastFrameExecuted == Time.frameCount) return;

        lastFrameExecuted = Time.frameCount;

        Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "SkillTextFlow");
        Singleton<UIManager>.Instance().CreateTextFlowSpecial(translated, text, shipUnitController.transform.position,
            1.5f, shipUnitController.transform);
    }

    /// <summary>
    /// Buffs are stored on the controller, so a buff added here is what GetBuff and RemoveBuff on
    /// the same controller find.
    /// </summary>
    protected T AddBuff<T>() where T : Buff, new()
    {
        return shipUnitController.AddBuff<T>();
    }

    /// <summary>
    /// Preview counterpart, forwarded to the controller's AddBuffPreview.
    /// </summary>
    protected T AddBuffPreview<T>() where T : Buff, new()
    {
        return shipUnitController.AddBuffPreview<T>();
    }

    protected T GetBuff<T>() where T : Buff

    {
        return shipUnitController.GetBuff<T>();
    }

    protected bool RemoveBuff<T>() where T : Buff

    {
        return shipUnitController.RemoveBuff<T>();
    }

    // 技能的可点击测试
    public bool Clickable()
    {
        // Returns false without a Buff_Click, so a skill with no click buff is never clickable.
        var buffClick = GetBuff<Buff_Click>();
        if (buffClick == null) return false;

        // Only player skills are limited to the player's turn; enemy skills skip this check.
        if (isPlayer && Singleton<BattleManager>.Instance().turnStatus != TurnStatus.PlayerTurn) return false;

        // The buff must be useable and the unit active before the buff's own CheckClickable is
        // asked.
        if (!buffClick.useable || !shipUnitController.shipUnitActive) return false;

        if (!buffClick.CheckClickable()) return false;

        return true;
    }

    public bool Clicked()
    {
        // Same gates as Clickable, except that the buff is used without checking it for null.
        var buffClick = GetBuff<Buff_Click>();
        if (isPlayer && Singleton<BattleManager>.Instance().turnStatus != TurnStatus.PlayerTurn) return false;

        if (!buffClick.useable || !shipUnitController.shipUnitActive) return false;

        if (buffClick.CheckClickable())
        {
            // A two-step skill only starts its first step and plays the select sound; Buff_Click's
            // OnTrigger is not called on this path.
            if (this is ITwoStepClick)
            {
                (this as ITwoStepClick).OnTwoStepClick();
                Singleton<AudioManager>.Instance().PlaySound(FilePath.sound + "Button/Button_Select_3", false, null, true);
                return true;
            }

            OnClickTrigger();
            return true;
        }

        return false;
    }

    public bool ClickedPreview()
    {
        var buffClick = GetBuff<Buff_Click>();
        if (isPlayer && Singleton<BattleManager>.Instance().turnStatus != TurnStatus.PlayerTurn) return false;

        if (!buffClick.useable || !shipUnitController.shipUnitActive) return false;

        if (buffClick.CheckClickablePreview())
        {
            // In preview, a two-step skill reports success without previewing anything.
            if (this is ITwoStepClick) return true;
            OnClickTriggerPreview();
            return true;
        }

        return false;
    }

    public void TriggerLoadFull(PowerData powerData)
    {
        // Every unit's load event reaches this handler; it acts only for power on this controller,
        // once all slots are loaded after over and the overridable LoadFullCheck agrees.
        if (powerData.shipUnitController == shipUnitController && powerData != null &&
            shipUnitController.IsLoadedAfterOverAllSlot() && LoadFullCheck())
        {
            (this as ILoadFull).OnLoadFull();
            // The controller is passed twice, once as the event's typed argument and once as
            // object.
            Singleton<EventCenter>.Instance()
                .EventTrigger(EventName.loadFull, shipUnitController, shipUnitController as object);
        }
    }

    public void TriggerLoadFullPreview(PowerData powerData)
    {
        // Preview version: it uses the preview slot test, the preview check hook and raises
        // loadFullPreview.
        if (powerData.shipUnitController == shipUnitController && powerData != null &&
            shipUnitController.IsLoadedAfterOverAllSlotPreview() && LoadFullCheckPreview())
        {
            (this as ILoadFull).OnLoadFullPreview();
            Singleton<EventCenter>.Instance()
                .EventTrigger(EventName.loadFullPreview, shipUnitController, shipUnitController as object);
        }
    }

    protected void OnClickTrigger()
    {
        var buffClick = GetBuff<Buff_Click>();
        // Quietly does nothing when the unit has no Buff_Click.
        if (buffClick != null) buffClick.OnTrigger();
    }

    protected void OnClickTriggerPreview()
    {
        var buffClick = GetBuff<Buff_Click>();
        if (buffClick != null) buffClick.OnTriggerPreview();
    }

    /// <summary>
    /// Override hook for TriggerLoadFull; by default no extra condition applies.
    /// </summary>
    public virtual bool LoadFullCheck()
    {
        return true;
    }

    public virtual bool LoadFullCheckPreview()
    {
        return true;
    }

    /// <summary>
    /// Override hook returning true unless a subclass says otherwise.
    /// </summary>
    public virtual bool ResonateCheck()
    {
        return true;
    }

    public void CDReady()
    {
        // Sets the Buff_Use count to 0.
        GetBuff<Buff_Use>().count.Value = 0;
    }

    public void CDReadyPreview()
    {
        // Preview counterpart: only countPreview is reset.
        GetBuff<Buff_Use>().countPreview.Value = 0;
    }

    protected BattleResultInfo GetBattleResultInfo()
    {
        // The result info is looked up by this unit's row y, in the enemy or player table
        // depending on the skill's side.
        if (!isPlayer)
            return Singleton<BattleManager>.Instance()
                .GetBattleResultInfosByEnemyShipY(shipUnitController.coor.y);

        return Singleton<BattleManager>.Instance().GetBattleResultInfosByPlayerShipY(shipUnitController.coor.y);
    }

    protected BattleResultInfo GetBattleResultInfo(ShipUnitController target)
    {
        // The side is taken from the target's own ship, not from this skill.
        if (!target.shipController.playerflag)
            return Singleton<BattleManager>.Instance().GetBattleResultInfosByEnemyShipY(target.coor.y);

        return Singleton<BattleManager>.Instance().GetBattleResultInfosByPlayerShipY(target.coor.y);
    }

    protected bool IsBattleInfoLine(BattleResultInfo battleResultInfo)
    {
        // True when the given info is the one for this unit's row on its own side.
        if (!isPlayer)
            return Singleton<BattleManager>.Instance()
                       .GetBattleResultInfosByEnemyShipY(shipUnitController.coor.y) == battleResultInfo;

        return Singleton<BattleManager>.Instance()
                   .GetBattleResultInfosByPlayerShipY(shipUnitController.coor.y) == battleResultInfo;
    }

    protected ShipController OppositeShip()
    {
        // Returns null when the ship controller is neither a player nor an enemy controller.
        if (shipController is PlayerShipController)
            return Singleton<BattleManager>.Instance().enemyShip;

        if (shipController is EnemyShipController)
            return Singleton<BattleManager>.Instance().playerShip;

        return null;
    }

    protected int OppositeGridOffset()
    {
        // The other side's grid offset, or 0 when the side is unknown.
        if (shipController is PlayerShipController)
            return Singleton<BattleManager>.Instance().battleEnemyGridOffest;

        if (shipController is EnemyShipController)
            return Singleton<BattleManager>.Instance().battlePlayerGridOffest;

        return 0;
    }

    protected int GridOffset()
    {
        // This side's grid offset, or 0 when the side is unknown.
        if (shipController is PlayerShipController)
            return Singleton<BattleManager>.Instance().battlePlayerGridOffest;

        if (shipController is EnemyShipController)
            return Singleton<BattleManager>.Instance().battleEnemyGridOffest;

        return 0;
    }

    public int OppositeShipY()
    {
        // Maps this unit's row onto the opposite ship by lining up the two ship centres and grid
        // offsets. For example, row 3, own centre y 2, own offset 1, opposite centre y 4 and
        // opposite offset 0 give 3 - 2 + 1 + 4 - 0 = 6.
        return shipUnitController.coor.y - shipData.GetShipCenter().y + GridOffset() +
               OppositeShip().shipData.GetShipCenter().y - OppositeGridOffset();
    }

    protected int GetCoorYByOppositeController(ShipUnitController target)
    {
        // Inverse of OppositeShipY for a unit on the opposite ship; with the numbers above, target
        // row 6 gives 6 - 4 + 0 + 2 - 1 = 3.
        return target.coor.y - target.shipData.GetShipCenter().y + OppositeGridOffset() +
               shipData.GetShipCenter().y - GridOffset();
    }

    protected bool IsDir(ShipUnitController shipUnitController, params Vector2Int[] dirs)
    {
        // Uses the NoLimit tag with the same direction lookup, so the selectDirUnits event fires
        // here as well.
        if (GetDirUnitsByTag(ShipUnitTag.NoLimit, dirs).Contains(shipUnitController))
            return true;

        return false;
    }

    protected bool IsAound(ShipUnitController shipUnitController)
    {
        // Passes this skill's own controller as the first argument.
        return IsAround(this.shipUnitController, shipUnitController);
    }

    protected bool IsDistance(ShipUnitController shipUnitController, int distance)
    {
        // Manhattan distance must equal distance exactly; units at (1,2) and (3,3) are 2 + 1 = 3
        // apart.
        if (Mathf.Abs(shipUnitController.coor.x - this.shipUnitController.coor.x) +
            Mathf.Abs(shipUnitController.coor.y - this.shipUnitController.coor.y) == distance)
            return true;

        return false;
    }

    protected int GetTargetDistance(ShipUnitController target)
    {
        return Mathf.Abs(target.coor.x - shipUnitController.coor.x) +
               Mathf.Abs(target.coor.y - shipUnitController.coor.y);
    }

    protected bool IsFrontest()
    {
        List<ShipUnitController> shipUnitControllers;

        var coor = shipUnitController.coor;
        // The row list includes this unit too, and ties in x do not disqualify it.
        shipUnitControllers = GetShipUnitsByLine(coor.y);

        // For player ships the front is the largest x and for enemy ships the smallest, so any
        // unit further toward that side makes this one not frontmost.
        if (shipController.playerflag)
        {
            foreach (var unitController in shipUnitControllers)
                if (unitController.coor.x > shipUnitController.coor.x)
                    return false;
        }
        else
        {
            foreach (var unitController in shipUnitControllers)
                if (unitController.coor.x < shipUnitController.coor.x)
                    return false;
        }

        return true;
    }

    private ShipCell GetCellByDir(Vector2Int dir)
    {
        // For enemy units left and right are mirrored while up and down are not; an enemy unit at
        // (4,2) looking right reads (3,2).
        if (!shipUnitController.shipController.playerflag)
            if (dir == Vector2Int.left || dir == Vector2Int.right)
                dir *= -1;

        var pos = dir + shipUnitController.coor;
        var shipCell = shipData.grid.GetContent(pos.x, pos.y);
        // Missing cells and cells with Empty status both give null.
        if (shipCell != null && shipCell.shipCellStatus != ShipCellStatus.Empty) return shipCell;

        return null;
    }

    protected List<ShipCell> GetCellsByDir(params Vector2Int[] dirs)
    {
        var shipCells = new List<ShipCell>();
        for (var i = 0; i < dirs.Length; i++)
        {
            var shipCell = GetCellByDir(dirs[i]);

            if (shipCell != null && shipCell.shipCellStatus != ShipCellStatus.Empty)
                shipCells.Add(shipCell);
        }

        // The selectDirCells event receives the collected list and the directions before the list
        // is returned.
        Singleton<EventCenter>.Instance()
            .EventTrigger(EventName.selectDirCells, shipCells, shipUnitController, dirs);
        return shipCells;
    }

    private ShipUnitController GetUnitByDir(Vector2Int dir)
    {
        if (!shipUnitController.shipController.playerflag)
            if (dir == Vector2Int.left || dir == Vector2Int.right)
                dir *= -1;

        var pos = dir + shipUnitController.coor;
        // Returns whatever unit the ship data finds at that coordinate, including null.
        return shipData.FindShipUnitByCoor(pos.x, pos.y);
    }

    /// <summary>
    /// 获取目标的相邻单元格
    /// </summary>
    private ShipUnitController GetTargetUnitByDir(ShipUnitController target, Vector2Int dir)
    {
        // The mirroring follows the target's side, and the lookup uses the target's ship data.
        if (!target.shipController.playerflag)
            if (dir == Vector2Int.left || dir == Vector2Int.right)
                dir *= -1;

        var pos = dir + target.coor;
        return target.shipData.FindShipUnitByCoor(pos.x, pos.y);
    }

    protected List<ShipUnitController> GetDirUnitsByTag(ShipUnitTag shipUnitTag, params Vector2Int[] dirs)
    {
        var results = new List<ShipUnitController>();
        for (var i = 0; i < dirs.Length; i++)
        {
            var shipUnit = GetUnitByDir(dirs[i]);
            if (shipUnit != null) results.Add(shipUnit);
        }

        // The event fires before tag filtering, so listeners see every neighbouring unit found.
        Singleton<EventCenter>.Instance()
            .EventTrigger(EventName.selectDirUnits, results, shipUnitTag, shipUnitController, dirs);
        // HasFlag keeps a unit only when all bits of its tag are set in shipUnitTag.
        results.ListRemoveByAction(result => !shipUnitTag.HasFlag(result.shipUnitTag));
        
        return results;
    }

    private List<ShipUnitController> GetUnitsByDistance(int distance)
    {
        var results = new List<ShipUnitController>();


        shipData.grid.TraversalGridContent(shipCell =>
        {
            if (shipCell != null && shipCell.shipUnitController != null &&
                IsDistance(shipCell.shipUnitController, distance))
                results.Add(shipCell.shipUnitController);
        });

        return results;
    }

    protected List<ShipUnitController> GetDistanceUnitsByTag(ShipUnitTag shipUnitTag, int distance)
    {
        // Scans the whole own grid; unlike the direction queries it fires no event, and this unit
        // itself is included only when distance is 0.
        var results = new List<ShipUnitController>();

        shipData.grid.TraversalGridContent(shipCell =>
        {
            if (shipCell != null && shipCell.shipUnitController != null &&
                IsDistance(shipCell.shipUnitController, distance))
                results.Add(shipCell.shipUnitController);
        });

        results.ListRemoveByAction(result => !shipUnitTag.HasFlag(result.shipUnitTag));

        return results;
    }

    // 获取相邻设备数量。
    protected int GetAroundUnitCount()
    {
        return GetAroundUnitsByTag(ShipUnitTag.NoLimit).Count;
    }

    // 取出相邻空单元格数量。
    protected int GetAroundEmptyCellCount()
    {
        var result = 0;
        // Counts neighbouring cells that exist and are not of Empty status but hold no unit.
        GetAroundCellsAction(shipCell =>
        {
            if (shipCell.shipUnitController == null) result++;
        });
        return result;
    }
    

    protected List<ShipUnitController> GetTargetAroundUnits(ShipUnitController target, ShipUnitTag shipUnitTag)
    {
        // Same four-way search as GetAroundUnitsByTag, but centred on the target, in the target's
        // ship and orientation, and the event reports the target.
        var results = new List<ShipUnitController>();
        Vector2Int[] dirs = {Vector2Int.up, Vector2Int.down, Vector2Int.left, Vector2Int.right};
        for (var i = 0; i < dirs.Length; i++)
        {
            var shipUnit = GetTargetUnitByDir(target, dirs[i]);
            if (shipUnit != null) results.Add(shipUnit);
        }

        Singleton<EventCenter>.Instance()
            .EventTrigger(EventName.selectDirUnits, results, shipUnitTag, target, dirs);
        results.ListRemoveByAction(result => !shipUnitTag.HasFlag(result.shipUnitTag));
        return results;
    }

    // 获取周围的设备标签
    protected List<ShipUnitController> GetAroundUnitsByTag(ShipUnitTag shipUnitTag)
    {
        // Directions are searched in the order down, left, right, up, which is the order of the
        // returned list.
        return GetDirUnitsByTag(shipUnitTag, Vector2Int.down, Vector2Int.left, Vector2Int.right,
            Vector2Int.up);
    }
    
    protected void GetDirUnitsAction(Action<ShipUnitController> action, ShipUnitTag shipUnitTag
        , params Vector2Int[] dirs)
    {
        // The action runs once for each matching unit, after tag filtering.
        ShipUnitControllersAction(GetDirUnitsByTag(shipUnitTag, dirs), action);
    }

    protected void GetAroundUnitsAction(Action<ShipUnitController> action, ShipUnitTag shipUnitTag = ShipUnitTag.NoLimit)
    {
        ShipUnitControllersAction(GetDirUnitsByTag(shipUnitTag, Vector2Int.down
                                      , Vector2Int.left, Vector2Int.right, Vector2Int.up), action);
    }

    /// <summary>
    /// Same pattern over GetDistanceUnitsByTag.
    /// </summary>
    protected void GetDistanceUnitsAction(Action<ShipUnitController> action, ShipUnitTag shipUnitTag, int distance)
    {
        ShipUnitControllersAction(GetDistanceUnitsByTag(shipUnitTag, distance), action);
    }

    protected void GetAroundCellsAction(Action<ShipCell> action)
    {
        ShipCellsAction(GetCellsByDir(Vector2Int.down, Vector2Int.left, Vector2Int.right, Vector2Int.up), action);
    }

    /// <summary>
    /// Null entries are skipped, not passed to the action.
    /// </summary>
    private void ShipUnitControllersAction(List<ShipUnitController> targets, Action<ShipUnitController> action)
    {
        foreach (var target in targets)
            if (target != null)
                action.Invoke(target);
    }

    private void ShipCellsAction(List<ShipCell> targets, Action<ShipCell> action)
    {
        foreach (var target in targets)
            if (target != null)
                action.Invoke(target);
    }

    // 获取相邻的空单元格。
    protected List<ShipCell> GetAroundEmptyCells()
    {
        var result = new List<ShipCell>();
        ShipCellsAction(GetCellsByDir(Vector2Int.down, Vector2Int.left, Vector2Int.right, Vector2Int.up),
            cell =>
            {
                if (cell.shipCellStatus == ShipCellStatus.Empty) result.Add(cell);
            });
        return result;
    }

    protected List<ShipCell> GetEmptyCells()
    {
        var result = new List<ShipCell>();

        shipData.grid.TraversalGridContent(cell =>
        {
            // Collects every cell of this ship's grid whose status is Empty.
            if (cell.shipCellStatus == ShipCellStatus.Empty) result.Add(cell);
        });

        return result;
    }

    protected List<ShipCell> GetEmptyCellsByY(params int[] ys)
    {
        var result = new List<ShipCell>();

        shipData.grid.TraversalGridContent(cell =>
        {
            // Only rows listed in ys count; for example, ys 1 and 3 keep Empty cells in rows 1 and
            // 3.
            if (cell.shipCellStatus == ShipCellStatus.Empty && ys.Contains(cell.coor.y)) result.Add(cell);
        });

        return result;
    }

    /// <summary>
    /// 获取敌方战舰的所有空单元格
    /// </summary>
    protected List<ShipCell> GetOppositeEmptyCells()
    {
        var result = new List<ShipCell>();

        // Same scan over the opposite ship's data.
        OppositeData().grid.TraversalGridContent(cell =>
        {
            if (cell.shipCellStatus == ShipCellStatus.Empty) result.Add(cell);
        });

        return result;
    }

    /// <summary>
    /// 获得相反战列线上的设备
    /// </summary>
    protected List<ShipUnitController> GetOppositeShipUnitsByLine(int y)
    {
        var shipUnits = new List<ShipUnitController>();

        OppositeData().grid.TraversalGridContent(cell =>
        {
            // The row y is given in the opposite ship's coordinates; OppositeShipY converts this
            // unit's row.
            if (cell.shipUnitController != null && cell.coor.y == y) shipUnits.Add(cell.shipUnitController);
        });

        Singleton<EventCenter>.Instance()
            .EventTrigger(EventName.selectLineUnits, shipUnits, ShipUnitTag.NoLimit, (BattleSkill) this, y);
        return shipUnits;
    }

    protected List<ShipUnitController> GetOppositeCannonsByLine(int y)
    {
        var shipUnits = new List<ShipUnitController>();

        OppositeData().grid.TraversalGridContent(cell =>
        {
            if (cell.shipUnitController != null && cell.coor.y == y) shipUnits.Add(cell.shipUnitController);
        });

        Singleton<EventCenter>.Instance()
            .EventTrigger(EventName.selectLineUnits, shipUnits, ShipUnitTag.NoLimit, (BattleSkill) this, y);
        // Filtering follows the event and keeps only units whose tag is exactly Cannon.
        shipUnits.ListRemoveByAction(result => result.shipUnitTag != ShipUnitTag.Cannon);
        return shipUnits;
    }

    protected bool IsTargetSameLine(ShipUnitController target)
    {
        if (IsSameFlag(target))
        {
            // For a target on this unit's side, the test uses this unit's own row.
            if (GetShipUnitsByLine(shipUnitController.coor.y).Contains(target)) return true;

            return false;
        }

        // For a target on the other side, this unit's row is first mapped onto the opposite ship.
        if (GetOppositeShipUnitsByLine(OppositeShipY()).Contains(target)) return true;

        return false;
    }

    protected bool IsTargetSameCol(ShipUnitController target)
    {
        if (IsSameFlag(target))
        {
            if (GetShipUnitsByCol(shipUnitController.coor.x).Contains(target)) return true;

            return false;
        }

        // A target on the other side is never in the same column.
        return false;
    }

    /// <summary>
    /// 获取敌方战舰上最前头的设备
    /// </summary>
    protected List<ShipUnitController> GetOppositeShipUnitsFrontest()
    {
        var shipUnits = new List<ShipUnitController>();

        var opppositeShipData = OppositeData();

        // When the opposite ship is the player's, its front is the largest x holding a unit;
        // otherwise it is the smallest. A first pass finds that column and a second collects every
        // unit in it.
        if (OppositeController().playerflag)
        {
            var hasUnitCol = -1;
            opppositeShipData.grid.TraversalGridContent(shipCell =>
            {
                if (shipCell.shipUnitController != null && shipCell.coor.x > hasUnitCol)
                    hasUnitCol = shipCell.coor.x;
            });

            // -1 means no unit was found, and the list comes back empty.
            if (hasUnitCol == -1) return shipUnits;

            opppositeShipData.grid.TraversalGridContent(shipCell =>
            {
                if (shipCell.shipUnitController != null && shipCell.coor.x == hasUnitCol)
                    shipUnits.Add(shipCell.shipUnitController);
            });

            return shipUnits;
        }

        // Starts at 10 and returns empty if no unit has an x below 10; for example, units at x 6,
        // 4 and 4 return the two units in column 4.
        var hasUnitCol2 = 10;
        opppositeShipData.grid.TraversalGridContent(shipCell =>
        {
            if (shipCell.shipUnitController != null && shipCell.coor.x < hasUnitCol2)
                hasUnitCol2 = shipCell.coor.x;
        });

        if (hasUnitCol2 == 10) return shipUnits;

        opppositeShipData.grid.TraversalGridContent(shipCell =>
        {
            if (shipCell.shipUnitController != null && shipCell.coor.x == hasUnitCol2)
                shipUnits.Add(shipCell.shipUnitController);
        });

        return shipUnits;
    }

    /// <summary>
    /// 获得敌方舰船最前方的细胞
    /// </summary>
    protected List<ShipCell> GetOppositeShipCellsFrontest()
    {
        var shipCells = new List<ShipCell>();

        var opppositeShipData = OppositeData();

        // Same two-pass search as GetOppositeShipUnitsFrontest, but over cells whose status is not
        // Empty, whether or not they hold a unit.
        if (OppositeController().playerflag)
        {
            var hasUnitCol = -1;
            opppositeShipData.grid.TraversalGridContent(shipCell =>
            {
                if (shipCell != null && shipCell.shipCellStatus != ShipCellStatus.Empty &&
                    shipCell.coor.x > hasUnitCol)
                    hasUnitCol = shipCell.coor.x;
            });

            if (hasUnitCol == -1) return shipCells;

            opppositeShipData.grid.TraversalGridContent(shipCell =>
            {
                if (shipCell != null && shipCell.shipCellStatus != ShipCellStatus.Empty &&
                    shipCell.coor.x == hasUnitCol)
                    shipCells.Add(shipCell);
            });

            return shipCells;
        }

        var hasUnitCol2 = 10;
        opppositeShipData.grid.TraversalGridContent(shipCell =>
        {
            if (shipCell != null && shipCell.shipCellStatus != ShipCellStatus.Empty &&
                shipCell.coor.x < hasUnitCol2)
                hasUnitCol2 = shipCell.coor.x;
        });

        if (hasUnitCol2 == 10) return shipCells;

        opppositeShipData.grid.TraversalGridContent(shipCell =>
        {
            if (shipCell != null && shipCell.shipCellStatus != ShipCellStatus.Empty && shipCell.coor.x == hasUnitCol2)
                shipCells.Add(shipCell);
        });

        return shipCells;
    }

    protected List<ShipCell> GetShipCellsEquiptable()
    {
        var result = new List<ShipCell>();

        shipData.grid.TraversalGridContent(cell =>
        {
            // Every own cell whose status is not Empty, occupied or not.
            if (cell.shipCellStatus != ShipCellStatus.Empty) result.Add(cell);
        });

        return result;
    }

    protected List<ShipCell> GetOppositeShipCellsEquiptable()
    {
        var result = new List<ShipCell>();

        OppositeData().grid.TraversalGridContent(cell =>
        {
            // Same test on the opposite ship.
            if (cell.shipCellStatus != ShipCellStatus.Empty) result.Add(cell);
        });

        return result;
    }

    protected ShipCell GetLeftestShipCell(int y)
    {
        ShipCell result = null;
        // Looks through shipController.shipData's equipped cells and keeps the smallest x in row
        // y; returns null when the row has none.
        foreach (var shipCellEquip in shipController.shipData.GetEquipedShipCells())
        {
            if (shipCellEquip.coor.y == y && shipCellEquip.shipCellStatus != ShipCellStatus.Empty)
            {
                if (result == null)
                    result = shipCellEquip;
                else
                    // 比较是否比result x轴更小
                if (result.coor.x > shipCellEquip.coor.x)
                    result = shipCellEquip;
            }
        }

        return result;
    }
    
    // 外观:附加外观、更改外观等
    public void ChangeSprite(string spritePath, int index = default)
    {
        // Each missing link in the chain controller, visual, mod ends the call quietly.
        if (shipUnitController == null) return;

        if (shipUnitController.shipUnitVisual == null) return;

        if (shipUnitController.shipUnitVisual.shipUnitMod == null) return;

        // The sprite is loaded only when the change is allowed, and it always goes to slot 0 of
        // the mod.
        if (spriteChangeable)
            shipUnitController.shipUnitVisual.shipUnitMod.SetSprite(0,
                Singleton<ResourcesManager>.Instance().Load<Sprite>(spritePath));
    }

    public void ChangeSprite(Sprite sprite, int index = default)
    {
        // A null sprite is ignored before anything else is checked.
        if (sprite == null) return;
        if (shipUnitController == null) return;

        if (shipUnitController.shipUnitVisual == null) return;

        if (shipUnitController.shipUnitVisual.shipUnitMod == null) return;

        if (spriteChangeable) shipUnitController.shipUnitVisual.shipUnitMod.SetSprite(0, sprite);
    }

    public void ChangeSprite(ShipUnitController target, Sprite sprite, int index = default)
    {
        if (target == null) return;

        if (target.shipUnitVisual == null) return;

        if (target.shipUnitVisual.shipUnitMod == null) return;

        // The target's sprite is gated by this skill's spriteChangeable, not the target's.
        if (spriteChangeable) target.shipUnitVisual.shipUnitMod.SetSprite(0, sprite);
    }

    public void ChangeShipSprite(string spritePath)
    {
        // Replaces the sprite on the ship mod's child named "ShipSprite"; this path has no null
        // guards.
        if (spriteChangeable)
            shipController.shipVisual.shipMod.transform.Find("ShipSprite").GetComponent<SpriteRenderer>().sprite =
                Singleton<ResourcesManager>.Instance().Load<Sprite>(spritePath);
    }

    protected bool CheckExchangeHasUnit(ShipCell shipCell_1, ShipCell shipCell_2)
    {
        // True when either cell is this unit's current cell.
        if (shipCell_1 == shipUnitController.shipCell) return true;

        if (shipCell_2 == shipUnitController.shipCell) return true;

        return false;
    }

    protected ShipUnitController GetTargetUnit(ShipCell shipCell_1, ShipCell shipCell_2)
    {
        ShipUnitController shipUnitController1 = null;

        var shipUnitController2 = shipCell_1.shipUnitController;

        var shipUnitController3 = shipCell_2.shipUnitController;

        // Returns the unit in the other cell when one of the two cells holds this unit, otherwise
        // null.
        if (shipUnitController2 != null && shipUnitController2 == shipUnitController)
            shipUnitController1 = shipUnitController3;

        if (shipUnitController3 != null && shipUnitController3 == shipUnitController)
            shipUnitController1 = shipUnitController2;

        return shipUnitController1;
    }

    protected ShipCell GetTargetCell(ShipCell shipCell_1, ShipCell shipCell_2)
    {
        ShipCell shipCell = null;

        // Returns the other cell when one of them is this unit's cell, otherwise null.
        if (shipCell_1 == shipUnitController.shipCell) return shipCell_2;

        if (shipCell_2 == shipUnitController.shipCell) return shipCell_1;

        return shipCell;
    }

    // 检查装填相同。
    public bool CheckLoadedSame(PowerData powerData)
    {
        // Searches the loaded power of every unit on this ship; the given PowerData itself is
        // skipped by reference, so only another entry with the same power counts.
        foreach (var shipUnit in GetShipUnits())
        foreach (var other in shipUnit.GetLoadedPowerData())
            if (powerData != other && other.power == powerData.power)
                return true;

        return false;
    }

    // 获得真实设备的财产值（无附加功率）。
    protected int GetProperty(string key)
    {
        // Missing keys read as 0.
        if (dataShipUnit.Propertys.ContainsKey(key)) return dataShipUnit.Propertys[key];

        return 0;
    }

    protected List<ShipUnitController> OppositeShipCannons()
    {
        var result = new List<ShipUnitController>();
        // Exact tag match on the opposite ship's controllers.
        foreach (var shipUnit in OppositeShip().shipUnitControllers)
            if (shipUnit.shipUnitTag == ShipUnitTag.Cannon)
                result.Add(shipUnit);
        return result;
    }

    protected List<ShipUnitController> OppositeShipDevices()
    {
        var result = new List<ShipUnitController>();
        // Keeps only units tagged exactly Support.
        foreach (var shipUnit in OppositeShip().shipUnitControllers)
            if (shipUnit.shipUnitTag == ShipUnitTag.Support)
                result.Add(shipUnit);
        return result;
    }


    protected T FindShipControllerMod<T>()

    {
        // Reads the component from the ship mod's root transform.
        return shipController.shipVisual.shipMod.transform.GetComponent<T>();
    }

    protected T FindShipControllerModPartByName<T>(string partName)

    {
        if (shipUnitController == null) return default;

        // Searches only the ship mod's direct transform by name and returns default when it is not
        // found.
        var part = shipController.shipVisual.shipMod.transform.Find(partName);
        if (part != null) return part.GetComponent<T>();

        return default;
    }

    protected T FindShipControllerModParticlePartByName<T>(string partName)

    {
        if (shipUnitController == null) return default;

        // Same lookup under the ship mod's particle transform.
        var part = shipController.shipVisual.shipMod.particle.transform.Find(partName);
        if (part != null) return part.GetComponent<T>();

        return default;
    }

    protected GameObject FindModPartByName(string partName)
    {
        if (shipUnitController == null) return default;

        // Searches the unit mod's transform and returns null when the part is missing.
        var part = shipUnitController.shipUnitVisual.shipUnitMod.transform.Find(partName);
        if (part != null) return part.gameObject;

        return null;
    }

    protected GameObject FindModPartByNames(params string[] partNames)
    {
        if (shipUnitController == null) return default;

        var trans = shipUnitController.shipUnitVisual.shipUnitMod.transform;
        // Each name is searched under the previous result, so ("A", "B") finds child B of child A.
        for (var i = 0; i < partNames.Length; i++) trans = trans.Find(partNames[i]);

        if (trans != null) return trans.gameObject;

        return null;
    }

    protected T FindModPartComponentByName<T>()

    {
        if (shipUnitController == null) return default;

        // Takes the component from the unit mod's root and returns default when it is absent.
        var obj = shipUnitController.shipUnitVisual.shipUnitMod.GetComponent<T>();
        if (obj == null) return default;

        return obj;
    }

    protected T FindModPartComponentByName<T>(string partName)

    {
        if (shipUnitController == null) return default;

        // Goes through FindModPartByName, so the part is looked up on the unit mod first.
        var tr = FindModPartByName(partName);
        if (tr == null) return default;

        return tr.GetComponent<T>();
    }

    // 克隆。
    public object Clone()
    {
        // MemberwiseClone is shallow: args, dynamicValues, extraArgs, the controller and the data
        // row are shared with the source.
        var clone = (ShipUnitSkill) MemberwiseClone();
        // The clone shares the source's unit, buffs and listeners: its collection removes none.
        GC.SuppressFinalize(clone);

        // Only public fields whose declared type implements IDynamicValue get their own copy; if
        // the value is not ICloneable or its clone is not, the shared reference stays.
        var fieldInfos = clone.GetType().GetFields();
        foreach (var fieldInfo in fieldInfos)
            if (typeof(IDynamicValue).IsAssignableFrom(fieldInfo.FieldType))
            {
                var value = (fieldInfo.GetValue(this) as ICloneable)?.Clone() as ICloneable;
                if (value != null) fieldInfo.SetValue(clone, value);
            }

        return clone;
    }

    public void CopyValue(ShipUnitSkill src)
    {
        // A type mismatch only logs a warning and the copy still goes ahead.
        if (src.GetType() != GetType())
            Debug.LogWarning("Source skill and dest skill are different.");

        var fieldInfos = src.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance |
                                                 BindingFlags.Public);

        foreach (var fieldInfo in fieldInfos)
        {
            var attribute = fieldInfo.GetCustomAttribute<CopyThisAttribute>();

            // Only fields marked with CopyThisAttribute are copied.
            if (attribute == null) continue;

            // An IDynamicValue field is updated in place on this object's existing instance with
            // the source's value, so the object itself is not replaced.
            if (fieldInfo.GetValue(this) is IDynamicValue)
            {
                (fieldInfo.GetValue(this) as IDynamicValue).SetValueNoCallBack((fieldInfo.GetValue(src) as IDynamicValue)
                    .GetValue());
                continue;
            }

            // A non-null overrideValue on the attribute is used instead of the source value.
            var value = attribute.overrideValue == null ? fieldInfo.GetValue(src) : attribute.overrideValue;

            // Lists are rebuilt as a new List of the same element type, so the two skills share
            // elements but not the list.
            if (fieldInfo.FieldType.IsGenericType &&
                fieldInfo.FieldType.GetGenericTypeDefinition() == typeof(List<>) &&
                value != null)
            {
                var type = fieldInfo.FieldType.GetGenericArguments()[0];

                var dstList =
                    (IList) Activator.CreateInstance(typeof(List<>).MakeGenericType(type));

                foreach (var v in (IEnumerable) value)
                    dstList.Add(v);

                value = dstList;
            }

            else if (fieldInfo.FieldType.IsGenericType &&
                     fieldInfo.FieldType.GetGenericTypeDefinition() == typeof(Dictionary<,>) &&
                     value != null)
            {
                // Dictionaries are rebuilt the same way, one entry at a time.
                var types = fieldInfo.FieldType.GetGenericArguments();

                var dstDictionary =
                    (IDictionary) Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(types));

                foreach (DictionaryEntry pair in (IDictionary) value)
                    dstDictionary.Add(pair.Key, pair.Value);

                value = dstDictionary;
            }

            fieldInfo.SetValue(this, value);
        }

        // "DY" is copied whether or not it is marked: it is added when this skill lacks it and
        // otherwise overwritten through Value.
        if (src.dynamicValues.ContainsKey("DY"))
        {
            if (!dynamicValues.ContainsKey("DY"))
                dynamicValues.Add("DY", new DynamicValue<int>(src.dynamicValues["DY"].Value));

            else
                dynamicValues["DY"].Value = src.dynamicValues["DY"].Value;
        }
    }

    protected void CheckBattleResult(BattleResultInfo battleResultInfo, ResultStatus resultStatus)
    {
        // Fits the battleResult event signature and forwards the controller's resultCheck and
        // resultActionDic to the four-argument overload; the event's ResultStatus is not passed
        // on.
        CheckBattleResult(battleResultInfo, shipUnitController, shipUnitController.resultCheck,
            shipUnitController.resultActionDic);
    }

    // 创建材料。
    protected void CreateMaterial()
    {
        if (shipUnitController.shipUnitVisual.shipUnitMod == null) return;

        // Input on the unit is switched off while the build material runs.
        shipUnitController.shipUnitVisual.raycastImage.raycastTarget = false;

        var mat = Materials.CreateMaterial(FilePath.createUnit_Builder);
        shipUnitController.shipUnitVisual.shipUnitMod.SetSpritesAndShadowsMaterial(mat);

        float process;

        process = 0;

        // "_Process" is animated from a start of 0 with the values 1f and 2f and Ease.Linear; on
        // completion the default material is restored and raycasting is turned back on if the
        // image still exists.
        Materials.SetFloat(mat, "_Process", process, 1f, 2f, Ease.Linear, () =>
        {
            shipUnitController.shipUnitVisual.shipUnitMod.SetSpritesAndShadowsMaterial(shipUnitController
                .shipUnitVisual.shipUnitMod.defaultMaterial);

            if (shipUnitController.shipUnitVisual.raycastImage != null)
                shipUnitController.shipUnitVisual.raycastImage.raycastTarget = true;
        });
    }

    public void Yell(string text)
    {
        // Only enemy ships yell, through their AIController; on a player ship both overloads do
        // nothing.
        if (shipController is EnemyShipController) (shipController as EnemyShipController).AIController.Yell(text, 1f);
    }

    public void Yell(params string[] yellStrings)
    {
        if (shipController is EnemyShipController) (shipController as EnemyShipController).AIController.Yell(yellStrings);
    }

    // 立刻结束回合。
    protected void EndTurn()
    {
        // The turn ends on the next frame, so the rest of the current frame still runs.
        Singleton<BattleManager>.Instance().EndTurnNextFrame();
    }
    
    // 附加设备是否活跃。
    public bool IsAddedActive()
    {
        // Delegates to the controller's power container.
        return shipUnitController.powerDataContainer.IsAddedActive();
    }
}
