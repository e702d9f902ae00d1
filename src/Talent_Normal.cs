/*
 * Talent skills with lasting effects. TA_KingBack gives a once-per-battle revival that restores
 * full HP a frame or more after death is cancelled. TA_KingCopy is a switch that either clones
 * newly gained units and treasures for a max HP cost, or vetoes them in exchange for a max HP
 * change. TA_LegendGetCoin pays coins for rarity-2 gains, and TA_Liar adds an extra event item
 * after elite battles. The skills hook in through EventCenter listeners, added in Init*Skill and
 * removed in the matching Remove*Skill, and through callbacks such as IAdd, IAddAUnit, IUpdater
 * and IBattleEnd. TA_KingBack and TA_KingCopy keep static fields that every instance shares.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Tool.Database;
using TMPro;
using Lean.Localization;

public class TA_KingBack : TalentSkill, IProcessInited, IUpdater
{
    int blockDamageFrame;
    /// <summary>
    /// Every instance shares this flag. It is set when a revival starts and cleared in OnUpdater
    /// once HP is restored; while it is set, DeadCheck keeps clearing isDead for a dying ship that
    /// belongs to any instance.
    /// </summary>
    static bool trigger;
    /// <summary>
    /// This holds the frame of the revival, so OnUpdater waits at least until the next frame before
    /// restoring HP.
    /// </summary>
    int triggerFrame;
    /// <summary>
    /// This is set when the revival happened during TurnCaculatePre, TurnCaculate or
    /// TurnCaculateEnd, and it makes OnUpdater wait until the turn status leaves those phases.
    /// </summary>
    bool turnCaculateTrigger;

    public void OnProcessInited()
    {
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxHP_Normal(-args[0]);
    }
    public override void InitBattleSkill()
    {
        base.InitBattleSkill();
        // num tracks the revival for each battle: 0 means unused, 1 means revived and waiting for
        // the HP restore, and 2 means spent. Both num and the static trigger are reset at each
        // battle start.
        num.Value = 0;
        trigger = false;
        Singleton<EventCenter>.Instance().AddEventListener<ShipController, ShipData>(EventName.deadCheck, DeadCheck);
        Singleton<EventCenter>.Instance().AddEventListener<DynamicValue<bool>>(EventName.shipDeadEndCheck, Click);
    }

    protected override void RemoveBattleSkill()
    {
        base.RemoveBattleSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipController, ShipData>(EventName.deadCheck, DeadCheck);
        Singleton<EventCenter>.Instance().RemoveEventListener<DynamicValue<bool>>(EventName.shipDeadEndCheck, Click);
    }
    /// <summary>
    /// The guard order matters. A pending revival (trigger set) keeps the ship alive before HP is
    /// even checked, while a new revival needs HP at or below 0 and num not yet 2.
    /// </summary>
    void DeadCheck(ShipController shipController, ShipData shipData)
    {
        if (!shipController.isDead)
        {
            return;
        }
        if (shipData != this.shipData)
        {
            return;
        }
        if (trigger)
        {
            shipController.isDead = false;
            return;
        }
        if (shipData.currentHP > 0)
        {
            return;
        }
        if (this.num.Value == 2)
        {
            return;
        }
        // Clearing isDead cancels this death, but HP is restored only later in OnUpdater.
        num.Value = 1;
        trigger = true;
        this.triggerFrame = Time.frameCount;
        shipController.isDead = false;
        if (Singleton<BattleManager>.Instance().turnStatus == TurnStatus.TurnCaculatePre || Singleton<BattleManager>.Instance().turnStatus == TurnStatus.TurnCaculate || Singleton<BattleManager>.Instance().turnStatus == TurnStatus.TurnCaculateEnd)
        {
            turnCaculateTrigger = true;
        }
        Blink();
        // The rebirth effect is spawned under the ship and offset to Define.halfCell.
        Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.effectTalent + "TA_Effect_Rebirth", shipController.transform).transform.localPosition = Define.halfCell;
    }
    /// <summary>
    /// While num is still 0, a shipDeadEndCheck that arrives true is forced to false; once the
    /// revival has started, the check passes through unchanged.
    /// </summary>
    void Click(DynamicValue<bool> check)
    {
        if (check.Value && this.num.Value == 0)
        {
            check.Value = false;
        }
    }
    public void OnUpdater()
    {
        if (this.num.Value != 1)
        {
            return;
        }
        if (trigger)
        {
            // The restore is skipped on the frame of the revival itself.
            if (triggerFrame == Time.frameCount)
            {
                return;
            }
            if (turnCaculateTrigger)
            {
                if (Singleton<BattleManager>.Instance().turnStatus == TurnStatus.TurnCaculatePre || Singleton<BattleManager>.Instance().turnStatus == TurnStatus.TurnCaculate || Singleton<BattleManager>.Instance().turnStatus == TurnStatus.TurnCaculateEnd)
                {
                    return;
                }
            }
            trigger = false;
            this.turnCaculateTrigger = false;
            this.num.Value = 2;
            // HP goes back to the full maxHP, and then the talentTrigger event fires with 50054
            // appended.
            this.shipData.SetHP_Battle(this.shipData.maxHP);
            Singleton<EventCenter>.Instance().EventTrigger(EventName.talentTrigger + 50054.ToString());
        }
    }
}

public class TA_KingCopy : TalentSkill, IAdd, IAddAUnit
{
    /// <summary>
    /// These are the clones this talent made, shared by all instances. The add and check handlers
    /// skip anything in these lists, so a clone is never copied again or vetoed.
    /// </summary>
    static List<UnitData> copys = new List<UnitData>();
    static List<ItemTreasure> copyTreasures = new List<ItemTreasure>();
    /// <summary>
    /// A single switch UI is shared by all registered instances; the first SignIn creates it and
    /// the last SignOut destroys it.
    /// </summary>
    static EffectSwitch effectSwitch;
    /// <summary>
    /// This lists the registered instances. Its Count multiplies the HP threshold and the ×N label,
    /// and element 0 receives the switch's click and display callbacks.
    /// </summary>
    static List<TA_KingCopy> sign_effectSwitch = new List<TA_KingCopy>();
    Sprite spriteCopy;
    Sprite spriteDelete;
    SpriteState spriteStateCopy;
    SpriteState spriteStateDelete;

    /// <summary>
    /// OnMaxHPLose sets this when it forces the switch to 1, and Updater acts on it at the next
    /// update and clears it.
    /// </summary>
    bool hurtSwitch;
    public override void InitNormalSkill()
    {
        base.InitNormalSkill();
        Singleton<EventCenter>.Instance().AddEventListener<UnitData, DynamicValue<bool>>(EventName.addItemCheck, ItemCheck);
        Singleton<EventCenter>.Instance().AddEventListener<ItemTreasure, DynamicValue<bool>>(EventName.addTreasureCheck, TreasureCheck);
        Singleton<EventCenter>.Instance().AddEventListener(EventName.bannerShow, SetParent);
        Singleton<EventCenter>.Instance().AddEventListener<ShipData, int>(EventName.maxHPLose, OnMaxHPLose);

        Singleton<MonoManager>.Instance().AddUpdateListener(Updater);
        // The static clone lists are emptied whenever any instance initializes.
        copys.Clear();
        copyTreasures.Clear();
        InitSprite();
        SignIn();
        Singleton<WantedManager>.Instance().wantedProcess.eventPool.Remove(1720);
    }
    public override void RemoveNormalSkill()
    {
        base.RemoveNormalSkill();
        Singleton<EventCenter>.Instance().RemoveEventListener<UnitData, DynamicValue<bool>>(EventName.addItemCheck, ItemCheck);
        Singleton<EventCenter>.Instance().RemoveEventListener<ItemTreasure, DynamicValue<bool>>(EventName.addTreasureCheck, TreasureCheck);
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.bannerShow, SetParent);
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipData, int>(EventName.maxHPLose, OnMaxHPLose);
        Singleton<MonoManager>.Instance().RemoveUpdateListener(Updater);
        SignOut();
    }
    void Updater()
    {
        // The threshold is args[0] times the instance count. For example, with args[0] of 5 and
        // two instances it is 10: max HP 12 returns every instance to 0, while max HP 10 leaves
        // the switch at 1 and shows the switch tip.
        if (hurtSwitch && Singleton<ShipDatasManager>.Instance().currentPlayerShipData.maxHP > args[0] * sign_effectSwitch.Count && count.Value == 1)
        {
            //已在开启并且血量足够,关闭开关
            foreach (var item in sign_effectSwitch)
            {
                item.count.Value = 0;
            }
            Set(effectSwitch);
        }
        else if (hurtSwitch)
        {
            Singleton<EventCenter>.Instance().EventTrigger(EventName.talentTrigger + 50053.ToString() + "|Switch");
            Singleton<UIManager>.Instance().ShowTips(true, string.Format(LeanLocalization.GetTranslationText("Talent/CopyKingSwitch"), string.Format(LeanLocalization.GetTranslationText("Talent/CopyKingDes_2"), args[1])));
        }
        hurtSwitch = false;
    }
    void SignIn()
    {
        // This guard stops one instance from counting twice toward the threshold.
        if (sign_effectSwitch.Contains(this))
        {
            return;
        }
        sign_effectSwitch.Add(this);
        if (effectSwitch == null)
        {
            effectSwitch = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.uiEffect + "ES_KingCopy").GetComponent<EffectSwitch>();
            // Both callbacks always go to the first registered instance, so its args drive the
            // shared switch.
            effectSwitch.Init(() => sign_effectSwitch[0].Click(), es => sign_effectSwitch[0].Set(es));
        }
        SetParent();
        // When max HP already can't cover the cost, every instance's stored talent.count is set to
        // 1; count.Value is then loaded from this instance's own talent.count.
        if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData.maxHP <= args[0] * sign_effectSwitch.Count)
        {
            foreach (var item in sign_effectSwitch)
            {
                item.talent.count = 1;
            }
        }
        count.Value = talent.count;
        Set(effectSwitch);
    }
    void SetParent()
    {
        var bannerPanel = Singleton<UIManager>.Instance().GetPanel<BannerPanel>(FilePath.bannerPanel);
        if (bannerPanel == null)
        {
            return;
        }
        bannerPanel.SetParentEffectSwitchContent(effectSwitch);
    }
    /// <summary>
    /// The toggle changes every instance at once so they stay in step. Going from 0 to 1 always
    /// works, but going from 1 to 0 is refused with a tip while max HP is at or below the
    /// threshold.
    /// </summary>
    void Click()
    {
        if (count.Value == 0)
        {
            foreach (var item in sign_effectSwitch)
            {
                item.count.Value = 1;
            }
        }
        else
        {
            if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData.maxHP <= args[0] * sign_effectSwitch.Count)
            {
                Singleton<UIManager>.Instance().ShowTips("Talent/CopyKing");
            }
            else
            {
                foreach (var item in sign_effectSwitch)
                {
                    item.count.Value = 0;
                }
            }
        }
    }
    /// <summary>
    /// The sprites are per-instance fields, so each instance loads its own set once.
    /// </summary>
    void InitSprite()
    {
        if (spriteCopy != null)//已初始化
        {
            return;
        }
        spriteCopy = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUI + "UI_button_Y_copy");
        spriteStateCopy = new SpriteState();
        spriteStateCopy.highlightedSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUI + "UI_button_Y_copy_hover");
        spriteStateCopy.pressedSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUI + "UI_button_Y_copy_click");
        spriteStateCopy.selectedSprite = spriteStateCopy.highlightedSprite;
        spriteStateCopy.disabledSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUI + "UI_button_Y_copy_disable");
        spriteDelete = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUI + "UI_button_Y_delete");
        spriteStateDelete = new SpriteState();
        spriteStateDelete.highlightedSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUI + "UI_button_Y_delete_hover");
        spriteStateDelete.pressedSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUI + "UI_button_Y_delete_click");
        spriteStateDelete.selectedSprite = spriteStateDelete.highlightedSprite;
        spriteStateDelete.disabledSprite = Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteUI + "UI_button_Y_delete_disable");
    }
    /// <summary>
    /// Mode 0 shows the first description (args[0]) in bold importentKey colour, and mode 1 bolds
    /// the second (args[1]). The sprite changes and its ImageEffect plays only when the mode
    /// actually flips.
    /// </summary>
    void Set(EffectSwitch effectSwitch)
    {
        if (count.Value == 0)
        {
            string multipleString = string.Empty;
            // For example, with three instances ×3 is appended to both descriptions.
            if (sign_effectSwitch.Count > 1)
            {
                multipleString = "×" + sign_effectSwitch.Count;
            }
            if (effectSwitch.buttonExtension.image.sprite != spriteCopy)
            {
                effectSwitch.buttonExtension.image.sprite = spriteCopy;
                effectSwitch.buttonExtension.spriteState = spriteStateCopy;
                Singleton<UIManager>.Instance().ImageEffect(effectSwitch.buttonExtension, 2, 0.5f);
            }
            effectSwitch.hoverTipsProperty.SetDes("<b>" + RareColor.GetColorForm(RareColor.importentKey, string.Format(LeanLocalization.GetTranslationText("Talent/CopyKingDes_1"), args[0]) + multipleString) + "</b>\n" + string.Format(LeanLocalization.GetTranslationText("Talent/CopyKingDes_2"), args[1]) + multipleString + LeanLocalization.GetTranslationText(LeanGamepad.GetText("Talent/CopyKingClickSwitch")));
        }
        else
        {
            string multipleString = string.Empty;
            if (sign_effectSwitch.Count > 1)
            {
                multipleString = "×" + sign_effectSwitch.Count;
            }
            if (effectSwitch.buttonExtension.image.sprite != spriteDelete)
            {
                effectSwitch.buttonExtension.image.sprite = spriteDelete;
                effectSwitch.buttonExtension.spriteState = spriteStateDelete;
                Singleton<UIManager>.Instance().ImageEffect(effectSwitch.buttonExtension, 2, 0.5f);
            }
            effectSwitch.hoverTipsProperty.SetDes(string.Format(LeanLocalization.GetTranslationText("Talent/CopyKingDes_1"), args[0]) + multipleString + "\n<b>" + RareColor.GetColorForm(RareColor.importentKey, string.Format(LeanLocalization.GetTranslationText("Talent/CopyKingDes_2"), args[1]) + multipleString) + "</b>" + LeanLocalization.GetTranslationText(LeanGamepad.GetText("Talent/CopyKingClickSwitch")));
        }
        // The tooltip is hovered again so an open one shows the new text.
        if (effectSwitch.hoverTipsProperty.hovering)
        {
            effectSwitch.hoverTipsProperty.Hover();
        }
    }
    void SignOut()
    {
        sign_effectSwitch.Remove(this);
        // The shared UI is destroyed at once when the last instance leaves, and resetting it to
        // null lets the next SignIn build a new one.
        if (sign_effectSwitch.Count == 0 && effectSwitch != null)
        {
            MonoBehaviour.DestroyImmediate(effectSwitch.gameObject);
            effectSwitch = null;
        }
    }

    void Check(DynamicValue<bool> check)
    {
        // In mode 1 the addition is vetoed and args[1] goes to SetMaxHP_Normal instead; in mode 0
        // the check is left unchanged.
        if (count.Value == 1)
        {
            check.Value = false;
            Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxHP_Normal(args[1]);
            Blink();
        }
    }
    void ItemCheck(UnitData unitData, DynamicValue<bool> check)
    {
        if (copys.Contains(unitData))
        {
            return;
        }
        Check(check);
    }
    void TreasureCheck(ItemTreasure itemTreasure, DynamicValue<bool> check)
    {
        if (copyTreasures.Contains(itemTreasure))
        {
            return;
        }
        Check(check);
    }

    public void OnAddAUnit(UnitData unitData)
    {
        if (copys.Contains(unitData))
        {
            return;
        }
        // This handler does not test count.Value itself; it copies whenever it receives a unit
        // that is not already a clone.
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxHP_Normal(-args[0]);
        UnitData copy = Utils.UtilsClass.Clone(unitData);
        // The clone is put into copys before AddItem, so if adding it raises these handlers again,
        // they return early for it.
        copys.Add(copy);
        Singleton<ItemManager>.Instance().AddItem(copy);
        Singleton<EventCenter>.Instance().EventTrigger(EventName.talentTrigger + 50053.ToString() + "|Add", copy.GetData().Rare);
        Blink();
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        if (copyTreasures.Contains(itemTreasure))
        {
            return;
        }
        Singleton<ShipDatasManager>.Instance().currentPlayerShipData.SetMaxHP_Normal(-args[0]);
        // The treasure copy is a new ItemTreasure built from the same dataTreasure, and that new
        // object is what copyTreasures records.
        var copy = new ItemTreasure(itemTreasure.dataTreasure, ItemType.Treasure);
        copyTreasures.Add(copy);
        Singleton<ItemManager>.Instance().AddTreasure(copy);
        Singleton<EventCenter>.Instance().EventTrigger(EventName.talentTrigger + 50053.ToString() + "|Add", copy.dataTreasure.Rare);
        Blink();
    }
    void OnMaxHPLose(ShipData shipData, int val)
    {
        if (!IsSameFlag(shipData)) return;
        //经常因为HP变成最大值而无法生效从而导致血量降低,特意加一个最大值的判定条件。
        if (count.Value == 0 && Singleton<ShipDatasManager>.Instance().currentPlayerShipData.maxHP <= args[0] * sign_effectSwitch.Count)
        {
            // All instances move to 1, and hurtSwitch defers the choice between reverting and
            // showing the tip to Updater.
            foreach (var item in sign_effectSwitch)
            {
                item.count.Value = 1;
            }
            hurtSwitch = true;
            Set(effectSwitch);
        }
    }
}

public class TA_LegendGetCoin : TalentSkill, IAddAUnit, IAdd
{
    public override void Init(ShipData shipData, Talent talent, DataTalent dataTalent)
    {
        base.Init(shipData, talent, dataTalent);
        // This registers ProcessText, so the slot shows count.Value, the running total of coins
        // granted.
        SignProcessText();
    }

    protected override void ProcessText()
    {
        if (slotResult != null)
        {
            slotResult.processText.text = count.Value.ToString();
        }
    }

    public void OnAdd(ItemTreasure itemTreasure)
    {
        // Only rarity 2 treasures pay. Each pays args[0] coins and adds the same amount to the
        // displayed total.
        if (itemTreasure.dataTreasure.Rare != 2)
        {
            return;
        }
        Singleton<WantedManager>.Instance().wantedProcess.AddCoin(args[0]);
        this.count.Value += args[0];
        Blink();
    }

    public void OnAddAUnit(UnitData unitData)
    {
        // Units follow the same rule, with rarity read from the unit's data.
        if (unitData.GetData().Rare != 2)
        {
            return;
        }
        Singleton<WantedManager>.Instance().wantedProcess.AddCoin(args[0]);
        this.count.Value += args[0];
        Blink();
    }
}

public class TA_Liar : TalentSkill, IBattleEnd
{
    public void OnBattleEnd()
    {
        // Only elite battles qualify.
        if (Singleton<BattleManager>.Instance().enemyType != EnemyType.Elite)
        {
            return;
        }
        // The extra event item 530 is added only when both a wanted process and a current wanted
        // exist; otherwise nothing happens.
        if (Singleton<WantedManager>.Instance().wantedProcess != null && Singleton<WantedManager>.Instance().wantedProcess.currentWanted != null)
        {
            Singleton<WantedManager>.Instance().wantedProcess.currentWanted.AddExtraEventItem(530);
        }
    }
}
