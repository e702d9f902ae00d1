/*
 * Binds one ship-grid cell to a live unit: it holds the unit's energy slots, its power container,
 * its reflected skill and its buffs, and answers load and slot queries. InitShipUnit must run
 * after Awake: it links cell and ship, builds the power container, slots and skill from the unit
 * data, then sets up the visual and the listeners. Dragged energy goes LoadEnergy → LoadSlot →
 * ShipUnitSlot.Load → LoadPower → powerDataContainer, with a fixed sequence of EventCenter events
 * around it. Each preview method mirrors a real one but writes to separate preview fields. A
 * previewStart event snapshots the slot list, and previewEndPre restores it and reverses preview
 * buffs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Utils;
using Tool;
using Tool.Database;
using UnityEngine.Events;
using DG.Tweening;
using HarmonyLib;

public class ShipUnitController : MonoBehaviour
{
    /// <summary>
    /// Taken from shipCell.unitData in InitRef. Its GetData() record supplies the name, the type
    /// tag, the slot rarities, the skill path and the PowerSlot array.
    /// </summary>
    public UnitData unitData;
    public ShipCell shipCell;
    /// <summary>
    /// Cast from the data's Type in InitShipUnitSlot. Cannon also makes the unit powerable and
    /// makes StartPreview recount power before a click preview.
    /// </summary>
    public ShipUnitTag shipUnitTag;
    /// <summary>
    /// Built by reflection in AddSkill. It stays null when the data has no SkillPath, so every use
    /// outside AddSkill checks it or type-tests it first.
    /// </summary>
    public ShipUnitSkill skill;
    public ShipUnitSkillActiveHandler shipUnitSkillActiveHandler;
    public PowerDataContainer powerDataContainer;
    /// <summary>
    /// resultCheck and resultActionDic are created lazily by InitResultCheck, so both stay null
    /// until the first handler is registered.
    /// </summary>
    public DynamicValue<ResultStatus> resultCheck;
    public Dictionary<ResultStatus, List<Action<DamageMaker>>> resultActionDic;
    public bool destroying = false;
    public bool destroyed = false; // true when OnDestroy Method

    /// <summary>
    /// Defaults to true before initialisation. InitShipUnitSlot then sets it to true only for
    /// Cannon units.
    /// </summary>
    public bool powerable = true;
    /// <summary>
    /// The live slot list. SetDescendingAndVisual and AddSlotInBattle replace it with a new sorted
    /// list, so a reference captured earlier can go stale.
    /// </summary>
    public List<ShipUnitSlot> unitSlots = new List<ShipUnitSlot>();
    /// <summary>
    /// Holds the slot references copied at previewStart, which are written back into unitSlots at
    /// previewEndPre. The copy is shallow: slot objects are shared, so state changes inside a slot
    /// are not undone by it. OnDestroy also detaches these slots.
    /// </summary>
    public List<ShipUnitSlot> unitSlotsChache = new List<ShipUnitSlot>();

    /// <summary>
    /// When false, LoadEnergy raises inactiveLoad and refuses the energy, and LoadEnergyPreview
    /// refuses it silently.
    /// </summary>
    public bool shipUnitActive = true;
    /// <summary>
    /// Lets CheckLoadFlag accept loading and previews on a non-player ship.
    /// </summary>
    public bool enemyLoadable = false;

    public List<Buff> buffs { get; protected set; } = new List<Buff>();
    /// <summary>
    /// Buffs created only for a preview. OnStartPreviewPre removes them and then empties this list.
    /// </summary>
    public List<Buff> buffAddPreviews { get; protected set; } = new List<Buff>();
    /// <summary>
    /// Buff copies that OnStartPreviewPre adds back through AddBuff when a preview ends.
    /// </summary>
    public List<Buff> buffRemovePreviews { get; protected set; } = new List<Buff>();

    public ShipUnitVisual shipUnitVisual { get; protected set; }
    /// <summary>
    /// One particle object per resource path, so repeated ActivePartical calls reuse the object and
    /// toggle it instead of loading it again.
    /// </summary>
    Dictionary<string, GameObject> particalDic = new Dictionary<string, GameObject>();

    public Vector2Int coor
    {
        get
        {
            return shipCell.coor;
        }
    }
    public ShipData shipData { get; private set; }
    public ShipBaseController shipController { get; protected set; }

    /// <summary>
    /// A reused list of notice codes. Notice sorts it and shows only the tip for the smallest code,
    /// so a smaller code means a higher priority.
    /// </summary>
    List<int> noticeOrder = new List<int>();

    private void Awake()
    {
        // Fetched in Awake because InitShipUnit, AddListener and the hover handlers all reach
        // through shipUnitVisual.
        shipUnitVisual = GetComponent<ShipUnitVisual>();
    }

    public virtual void InitShipUnit(ShipBaseController shipController, ShipCell shipCell)
    {
        // InitRef must come first, because InitData reads unitData and the skill needs shipData.
        // The visual is set up before AddListener because AddListener attaches callbacks to
        // shipUnitVisual.buttonExtension.
        InitRef(shipController, shipCell);
        InitData();
        name = unitData.GetData().Name;
        shipUnitVisual.InitShipUnitVisual(this, shipController.playerflag);
        AddListener();
    }

    public void InitRef(ShipBaseController shipController, ShipCell shipCell)
    {
        this.shipController = shipController;
        this.shipCell = shipCell;
        // Creates a two-way link, so code that only holds the cell can reach this controller.
        shipCell.shipUnitController = this;
        shipData = shipController.shipData;
        unitData = shipCell.unitData;
    }

    public void InitData()
    {
        // The container is created and listening before any slot or skill exists.
        powerDataContainer = new PowerDataContainer(this);
        powerDataContainer.InitListener();

        // When the data lookup returns null, no slots or skill are built. unitSlots stays empty
        // and only the id and level are logged.
        if (unitData.GetData() != null)
        {
        InitShipUnitSlot();
        AddSkill();
        }
        else
        {
            DebugLog.Log("ID:" + unitData.id);
            DebugLog.Log("LV:" + unitData.lv);
        }
    }

    /// <summary>
    /// Attaches the four EventCenter handlers and four pointer and select callbacks. RemoveListener
    /// detaches the EventCenter handlers using the same event names and delegates.
    /// </summary>
    public void AddListener()
    {
        EventCenter.Instance().AddEventListener(EventName.clearLoad, ClearSlot);
        EventCenter.Instance().AddEventListener<ShipUnitController>(EventName.previewStart, OnStartPreviewStart);
        EventCenter.Instance().AddEventListener<ShipUnitController>(EventName.previewEndPre, OnStartPreviewPre);
        EventCenter.Instance().AddEventListener(EventName.previewEndOver, OnStartPreviewOver);
        shipUnitVisual.buttonExtension.AddPointEnter(ShowSkillHover);
        shipUnitVisual.buttonExtension.AddPointExit(HideSkillHover);
        shipUnitVisual.buttonExtension.AddOnSelect(Select);
        shipUnitVisual.buttonExtension.AddOnDeselect(Deselect);
    }

    public void RemoveListener()
    {
        EventCenter.Instance().RemoveEventListener(EventName.clearLoad, ClearSlot);
        EventCenter.Instance().RemoveEventListener<ShipUnitController>(EventName.previewStart, OnStartPreviewStart);
        EventCenter.Instance().RemoveEventListener<ShipUnitController>(EventName.previewEndPre, OnStartPreviewPre);
        EventCenter.Instance().RemoveEventListener(EventName.previewEndOver, OnStartPreviewOver);
    }

    public void InitShipUnitSlot()
    {
        // Cannon is the only tag that leaves the unit powerable.
        shipUnitTag = (ShipUnitTag)unitData.GetData().Type;
        if (shipUnitTag == ShipUnitTag.Cannon)
        {
            powerable = true;
        }
        else
        {
            powerable = false;
        }
        // Builds one slot per rarity returned for this data, appended in that order. They are not
        // sorted until SetDescendingAndVisual or AddSlotInBattle runs.
        foreach (int rare in UnitData.GetSlotsRares(unitData))
        {
            unitSlots.Add(new ShipUnitSlot(rare, this));
        }
    }

    public void AddSkill()
    {
        DataShipUnit shipUnitData = unitData.GetData();
        // A null or empty SkillPath leaves skill unchanged. Otherwise the path is reduced to a
        // type name by FilePath.GetNameWithPath and resolved with HarmonyLib's
        // AccessTools.TypeByName.
        if (shipUnitData != null && shipUnitData.SkillPath != null && shipUnitData.SkillPath != "")
        {
            var type = AccessTools.TypeByName(FilePath.GetNameWithPath(shipUnitData.SkillPath));
            if (type == null)
            {
                Debug.LogError(FilePath.GetNameWithPath(shipUnitData.SkillPath) + " Path is Invalid");
            }
            skill = Activator.CreateInstance(type) as ShipUnitSkill;
            skill.Init(this, shipUnitData, shipData);
        }
    }

    public void AddSkill(DataShipUnit dataShipUnit)
    {
        // Same as the parameterless overload, but takes the data from the caller. It replaces any
        // existing skill, and the new skill is initialised with that data rather than this unit's
        // own record.
        if (dataShipUnit != null && dataShipUnit.SkillPath != null && dataShipUnit.SkillPath != "")
        {
            var type = AccessTools.TypeByName(FilePath.GetNameWithPath(dataShipUnit.SkillPath));
            if (type == null)
            {
                Debug.LogError(FilePath.GetNameWithPath(dataShipUnit.SkillPath) + " Path is Invalid");
            }
            skill = Activator.CreateInstance(type) as ShipUnitSkill;
            skill.Init(this, dataShipUnit, shipData);
        }
    }

    public int GetUnitPowerAddedTotal()
    {
        return powerDataContainer.GetUnitPowerAddedTotal();
    }

    public void LoadPower(PowerData powerData, bool selfRemove = false)
    {
        if (PreviewManager.Instance().isPreviewing)
        {
            Debug.LogWarning("Warning! Loading Power during preview!");
        }
        // A PowerAdded power first creates, or re-initialises, the single Buff_PowerAdded on this
        // unit.
        if (powerData.powerDataType == PowerDataType.PowerAdded)
        {
            AddBuff<Buff_PowerAdded>();
        }
        powerDataContainer.AddPowerData(powerData);
        // Only PowerExtra powers loaded without selfRemove are recorded in the container's
        // clearDatas. Passing selfRemove true keeps them out of that list.
        if (!selfRemove)
        {
            if (powerData.powerDataType == PowerDataType.PowerExtra)
            {
                powerDataContainer.clearDatas.Add(powerData);
            }
        }
        EventCenter.Instance().EventTrigger(EventName.powerToContainer, powerData);
    }

    public void LoadPowerPreview(PowerData powerData)
    {
        // The preview load also goes through AddBuff, so Buff_PowerAdded lands in the real buffs
        // list. It does not touch clearDatas.
        if (powerData.powerDataType == PowerDataType.PowerAdded)
        {
            AddBuff<Buff_PowerAdded>();
        }
        powerDataContainer.AddPowerDataPreview(powerData);
        EventCenter.Instance().EventTrigger(EventName.powerToContainerPreview, powerData);
    }

    public void RemovePower(PowerData powerData)
    {
        powerDataContainer.RemovePowerData(powerData);
    }

    public void RemovePowerPreview(PowerData powerData)
    {
        powerDataContainer.RemovePowerDataPreview(powerData);
    }

    /// <summary>
    /// Walks the slots in their current sorted order, and the first slot whose Load accepts the
    /// energy takes it. emptySlot is passed by reference to every slot. After the loop, a non-null
    /// value chooses the colour or disturb notice, and null chooses the no-slot tip.
    /// </summary>
    public PowerData LoadSlot(EnergyData energyData, bool triggerNotice = true)
    {
        if (!energyData.energyDataLoadInfo.loadable)
        {
            return null;
        }

        ShipUnitSlot emptySlot = null;
        for (int i = 0; i < unitSlots.Count; i++)
        {
            if (unitSlots[i].Load(energyData, ref emptySlot))
            {
                // Every successful load gets its own new PowerData built from the energy's power.
                PowerData powerData = new PowerData(energyData.power);
                energyData.energyDataLoadInfo.loadSucc = true;
                // In the ordinary case the slot holds a single committed power and a new load
                // overwrites it. With emptySlot set, powers pile up in the slot's emptyDatas list.
                if (!energyData.energyDataLoadInfo.emptySlot)
                {
                    unitSlots[i].powerData = powerData;
                }
                else
                {
                    // Refuses the load when emptyDatas already holds at least 50 more entries than
                    // emptyPreCount and the two differ. For example, with emptyPreCount 3 and 53
                    // entries, 3+50 <= 53, so the method returns null even though loadSucc is
                    // already true.
                    if (unitSlots[i].emptyPreCount != unitSlots[i].emptyDatas.Count && unitSlots[i].emptyPreCount + 50 <= unitSlots[i].emptyDatas.Count)
                    {
                        return null;
                    }
                    unitSlots[i].emptyDatas.Add(powerData);
                }
                powerData.from = energyData;
                // Records whichever slot came back through the ref parameter, not the loop's
                // unitSlots[i].
                powerData.slot = emptySlot;
                LoadPower(powerData);
                unitSlots[i].slotVisual.OnLoad(energyData.powerColors);

                return powerData;
            }
        }
        // Notices appear only for energy that came from a power controller, was marked loadable,
        // and when the caller allowed them.
        if (energyData.powerController != null && energyData.energyDataLoadInfo.loadable && triggerNotice)
        {
            noticeOrder.Clear();

            if (emptySlot != null)
            {
                // The colour check is tested before the disturb check, so only one of codes 30 and
                // 40 is added. The list is passed with loadFailNotice before Notice reads it, so
                // codes added by any handler also take part in the sort.
                if (!energyData.energyDataLoadInfo.colorPass)
                {
                    noticeOrder.Add(30);
                }
                else if (!energyData.energyDataLoadInfo.disturbPass)
                {
                    noticeOrder.Add(40);
                }
                EventCenter.Instance().EventTrigger(EventName.loadFailNotice, energyData, noticeOrder);
                Notice();
            }
            else
            {
                UIManager.Instance().ShowTips("BattlePanel/Notice/NoSlotTitle", "BattlePanel/Notice/NoSlotDes");
            }
        }
        return null;
    }

    /// <summary>
    /// Only the smallest code after sorting is shown. For example, [40, 30] sorts to [30, 40] and
    /// shows the colour tip. An empty list, or a smallest code other than 20, 30, 40 or 50, shows
    /// nothing.
    /// </summary>
    void Notice()
    {
        if (noticeOrder.Count == 0)
        {
            return;
        }
        noticeOrder.Sort();
        if (noticeOrder[0] == 20)
        {
            UIManager.Instance().ShowTips("BattlePanel/Notice/ColorTitleOCD", "BattlePanel/Notice/ColorDesOCD");
        }
        if (noticeOrder[0] == 30)
        {
            UIManager.Instance().ShowTips("BattlePanel/Notice/ColorTitle", "BattlePanel/Notice/ColorDes");
        }
        if (noticeOrder[0] == 40)
        {
            UIManager.Instance().ShowTips("BattlePanel/Notice/DisturbTitle", "BattlePanel/Notice/DisturbDes");
        }
        if (noticeOrder[0] == 50)
        {
            UIManager.Instance().ShowTips("BattlePanel/Notice/Taunt", "BattlePanel/Notice/TauntDes");
        }
    }

    /// <summary>
    /// Same slot walk as LoadSlot, using LoadPreview and the preview fields. No notices are raised
    /// and the slot visual gets OnLoadPreview without colours.
    /// </summary>
    public PowerData LoadSlotPreview(EnergyData energyData)
    {
        if (!energyData.energyDataLoadInfo.loadable)
        {
            return null;
        }

        ShipUnitSlot emptySlot = null;
        for (int i = 0; i < unitSlots.Count; i++)
        {
            if (unitSlots[i].LoadPreview(energyData, ref emptySlot))
            {
                PowerData powerData = new PowerData(energyData.power);
                energyData.energyDataLoadInfo.loadSucc = true;
                if (!energyData.energyDataLoadInfo.emptySlot)
                {
                    unitSlots[i].powerDataPreview = powerData;
                }
                else
                {
                    // Same 50-entry guard as LoadSlot, applied to the preview counters.
                    if (unitSlots[i].emptyPreCountPreview != unitSlots[i].emptyDatasPreview.Count && unitSlots[i].emptyPreCountPreview + 50 <= unitSlots[i].emptyDatasPreview.Count)
                    {
                        return null;
                    }
                    unitSlots[i].emptyDatasPreview.Add(powerData);
                }
                powerData.from = energyData;
                powerData.slot = emptySlot;
                LoadPowerPreview(powerData);
                unitSlots[i].slotVisual.OnLoadPreview();
                return powerData;
            }
        }

        return null;
    }

    /// <summary>
    /// Runs on the clearLoad event. A committed power flagged isClearBySlot is removed from the
    /// container and its slot is emptied through RemoveSlotPower.
    /// </summary>
    public void ClearSlot()
    {
        foreach (var unitSlot in unitSlots)
        {
            if (unitSlot.powerData != null && unitSlot.powerData.isClearBySlot)
            {
                RemoveSlotPower(unitSlot.powerData);
            }
            // The callback returns true for entries to drop. An entry marked endTurn survives one
            // clear and has its flag reset, so it goes on the next clear. Entries not flagged
            // isClearBySlot are always kept.
            unitSlot.emptyDatas.ListRemoveByAction(empty =>
            {
                if (empty.endTurn)
                {
                    empty.endTurn = false;
                    return false;
                }
                else if (!empty.isClearBySlot)
                {
                    return false;
                }
                powerDataContainer.RemovePowerData(empty);
                return true;
            });
        }
        // Errors from the re-sort or the slot refresh are logged and swallowed, so ClearSlot
        // itself does not throw them.
        try
        {
            SetDescendingAndVisual();
            if (shipUnitVisual != null)
            {
                shipUnitVisual.RefreshSlotsPostion();
            }
        }catch (Exception e)
        {
            Debug.LogError("Clear Slot Error " + e.Message);
        }

    }

    /// <summary>
    /// Visits slots in their current order. The counting helpers below capture their counters in
    /// closures passed here.
    /// </summary>
    public void UnitsSlotFunc(Action<ShipUnitSlot> callback)
    {
        foreach (var unitSlot in unitSlots)
        {
            callback(unitSlot);
        }
    }

    /// <summary>
    /// Counts slots with no committed power. Powers held in emptyDatas are ignored.
    /// </summary>
    public int GetEmptySlotNum()
    {
        int n = 0;
        UnitsSlotFunc(slot =>
        {
            if (slot.powerData == null)
            {
                n++;
            }
        });
        return n;
    }

    /// <summary>
    /// In preview a slot counts as empty only when it has neither a committed power nor a preview
    /// power.
    /// </summary>
    public int GetEmptySlotNumPreview()
    {
        int n = 0;
        UnitsSlotFunc(slot =>
        {
            if (slot.powerData == null && slot.powerDataPreview == null)
            {
                n++;
            }
        });
        return n;
    }

    /// <summary>
    /// A slot counts as free when it is empty or its power reports that it has not finished
    /// loading.
    /// </summary>
    public int GetEmptySlotNumCheckLoadOver()
    {
        int n = 0;
        UnitsSlotFunc(slot =>
        {
            if (slot.powerData == null)
            {
                n++;
                return;
            }

            if (!slot.powerData.IsLoadOver())
            {
                n++;
            }
        });
        return n;
    }

    public int GetEmptySlotNumCheckLoadOverPreview()
    {
        int n = 0;
        // The early returns make each slot count at most once. For example, a slot whose real
        // power has finished loading but whose preview power has not is counted once, by the last
        // check.
        UnitsSlotFunc(slot =>
        {
            if (slot.powerData == null && slot.powerDataPreview == null)
            {
                n++;
                return;
            }
            if (slot.powerData != null && !slot.powerData.IsLoadOver())
            {
                n++;
                return;
            }
            if (slot.powerDataPreview != null && !slot.powerDataPreview.IsLoadOver())
            {
                n++;
            }
        });
        return n;
    }

    public bool CheckLoadableEqualColor(PowerColors powerColors)
    {
        // Reduces a colour set to one colour: purple if present, otherwise blue, otherwise white.
        // A None flag leaves PowerColor.None. Unlike CheckLoadable, this needs an empty slot whose
        // rarity equals that colour exactly.
        PowerColor rare = PowerColor.None;
        var powerColorsFlag = powerColors.GetPowerColorsFlag();
        switch (powerColorsFlag)
        {
            case PowerColorsFlag.White:
                rare = PowerColor.White;
                break;
            case PowerColorsFlag.Blue:
            case PowerColorsFlag.BlueWhite:
                rare = PowerColor.Blue;
                break;
            case PowerColorsFlag.Purple:
            case PowerColorsFlag.PurpleWhite:
            case PowerColorsFlag.PurpleBlue:
            case PowerColorsFlag.PurpleBlueWhite:
                rare = PowerColor.Purple;
                break;
            case PowerColorsFlag.None:
            default:
                break;
        }
        foreach (var unitSlot in unitSlots)
        {
            if (unitSlot.powerData == null && unitSlot.rare == (int)rare)
            {
                return true;
            }
        }
        return false;
    }

    public bool CheckLoadable(PowerColor powerColor)
    {
        foreach (var unitSlot in unitSlots)
        {
            // Accepts any empty slot whose rarity value is at or below the colour's value. For
            // example, Blue accepts empty slots with rarity equal to or below Blue's value.
            if (unitSlot.powerData == null && unitSlot.rare <= (int)powerColor)
            {
                return true;
            }
        }
        return false;
    }

    public bool CheckLoadable(PowerColors powerColors)
    {
        return CheckLoadable(powerColors.GetPowerColorsFlag());
    }

    public bool CheckLoadable(PowerColorsFlag powerColorsFlag)
    {
        // Same colour reduction as CheckLoadableEqualColor, but with the at-or-below rarity test
        // of the single-colour overload.
        PowerColor rare = PowerColor.None;
        switch (powerColorsFlag)
        {
            case PowerColorsFlag.White:
                rare = PowerColor.White;
                break;
            case PowerColorsFlag.Blue:
            case PowerColorsFlag.BlueWhite:
                rare = PowerColor.Blue;
                break;
            case PowerColorsFlag.Purple:
            case PowerColorsFlag.PurpleWhite:
            case PowerColorsFlag.PurpleBlue:
            case PowerColorsFlag.PurpleBlueWhite:
                rare = PowerColor.Purple;
                break;
            case PowerColorsFlag.None:
            default:
                break;
        }
        foreach (var unitSlot in unitSlots)
        {
            if (unitSlot.powerData == null && unitSlot.rare <= (int)rare)
            {
                return true;
            }
        }
        return false;
    }

    public int GetLoadedSlotNum()
    {
        int n = 0;
        UnitsSlotFunc(slot =>
        {
            // A slot counts as loaded when it holds a committed power or any entry in emptyDatas.
            if (slot.powerData != null || slot.emptyDatas.Count > 0)
            {
                n++;
            }
        });
        return n;
    }

    public int GetLoadedSlotNumPreview()
    {
        int n = 0;
        UnitsSlotFunc(slot =>
        {
            if (slot.powerData != null || slot.powerDataPreview != null || slot.emptyDatas.Count > 0 || slot.emptyDatasPreview.Count > 0)
            {
                n++;
            }
        });
        return n;
    }

    /// <summary>
    /// None falls back to the colour-blind count. Otherwise only committed powers whose source
    /// colours match are counted, and emptyDatas entries are not.
    /// </summary>
    public int GetLoadedSlotNum(PowerColor powerColor)
    {
        if (powerColor == PowerColor.None)
        {
            return GetLoadedSlotNum();
        }
        int n = 0;
        UnitsSlotFunc(slot =>
        {
            if (slot.powerData != null && slot.powerData.GetFromPowerColors().EqualColor(powerColor))
            {
                n++;
            }
        });
        return n;
    }

    /// <summary>
    /// Returns a new list on each call, holding the committed powers in slot order.
    /// </summary>
    public List<PowerData> GetLoadedPowerData()
    {
        List<PowerData> result = new List<PowerData>();

        UnitsSlotFunc(slot =>
        {
            if (slot.powerData != null)
            {
                result.Add(slot.powerData);
            }
        });

        return result;
    }

    /// <summary>
    /// True only when every slot holds a committed power whose source energy has finished loading.
    /// Any empty slot gives false, and a unit with zero slots gives true.
    /// </summary>
    public bool IsLoadedAfterOverAllSlot()
    {
        bool check = true;
        UnitsSlotFunc(slot =>
        {
            if (slot.powerData == null)
            {
                check = false;
                return;
            }
            if (slot.powerData.from == null)
            {
                check = false;
                return;
            }
            if (slot.powerData.from.energyDataLoadInfo == null)
            {
                check = false;
                return;
            }
            if (!slot.powerData.from.energyDataLoadInfo.loadOver)
            {
                check = false;
                return;
            }
        });
        return check;
    }

    public bool IsLoadedAfterOverAllSlotPreview()
    {
        bool check = true;
        UnitsSlotFunc(slot =>
        {
            // A committed power takes priority over a preview power in the same slot.
            PowerData powerData = null;
            if (slot.powerData != null)
            {
                powerData = slot.powerData;
            }
            else if(slot.powerDataPreview != null)
            {
                powerData = slot.powerDataPreview;
            }
            if (powerData == null)
            {
                check = false;
                return;
            }
            if (powerData.from == null)
            {
                check = false;
                return;
            }
            if (powerData.from.energyDataLoadInfo == null)
            {
                check = false;
                return;
            }
            if (!powerData.from.energyDataLoadInfo.loadOver)
            {
                check = false;
                return;
            }
        });
        return check;
    }

    /// <summary>
    /// Fails only when a loaded slot's source load has not finished. Empty slots and powers with no
    /// source or no load info are ignored, so zero slots gives true.
    /// </summary>
    public bool IsLoadedAfterOverCurrent()
    {
        bool check = true;
        UnitsSlotFunc(slot =>
        {
            if ((slot.powerData != null && slot.powerData.from != null && slot.powerData.from.energyDataLoadInfo != null && !slot.powerData.from.energyDataLoadInfo.loadOver))
            {
                check = false;
                return;
            }
        });
        return check;
    }

    public bool IsLoadedAfterOverCurrentPreview()
    {
        bool check = true;
        UnitsSlotFunc(slot =>
        {
            PowerData powerData = null;
            if (slot.powerData != null)
            {
                powerData = slot.powerData;
            }
            else if (slot.powerDataPreview != null)
            {
                powerData = slot.powerDataPreview;
            }

            if ((powerData != null && powerData.from != null && powerData.from.energyDataLoadInfo != null && !powerData.from.energyDataLoadInfo.loadOver))
            {
                check = false;
                return;
            }
        });
        return check;
    }

    public bool LoadEnergy(EnergyData energyData, Action loadSuccessCallback = null,bool triggerNotice = true)
    {
        // The inactive check runs before the null check, so inactiveLoad can be raised even with
        // null energy.
        if (!shipUnitActive)
        {
            EventCenter.Instance().EventTrigger(EventName.inactiveLoad, energyData, this);
            return false;
        }
        if (energyData == null)
        {
            return false;
        }
        // Destroyed units, and units queued in the ship controller's shipUnitControllersRemove,
        // refuse energy.
        if(destroyed || (shipController as ShipController).shipUnitControllersRemove.Contains(this))
        {
            return false;
        }
        // A fresh load info on each attempt resets the flags that LoadSlot and the slots write.
        energyData.energyDataLoadInfo = new EnergyDataLoadInfo();
        PowerData powerData = LoadSlot(energyData, triggerNotice);

        // Raised whether or not a slot accepted the energy.
        EventCenter.Instance().EventTrigger(EventName.energyLoadSlotOver, energyData, this);

        if (powerData != null)
        {
            powerData.shipUnitController = this;
            if (powerData.from != null && powerData.from.powerController != null)
            {
                // Only loads whose energy came from a power controller are recorded in
                // PowerController.lastLoad.
                PowerController.lastLoad = this;
            }

            // The order is fixed: the three pre-load events, then the caller's callback, then
            // powerLoaded and powerLoadedAfter. loadOver becomes true only before the last event,
            // so handlers before it see this power as not finished in the IsLoadedAfterOver
            // checks.
            EventCenter.Instance().EventTrigger(EventName.loadPowerPre, powerData);
            EventCenter.Instance().EventTrigger(EventName.loadPower, powerData);
            EventCenter.Instance().EventTrigger(EventName.powerLoading, powerData);
            if(loadSuccessCallback != null)
            {
                loadSuccessCallback();
            }
            EventCenter.Instance().EventTrigger(EventName.powerLoaded, powerData);
            EventCenter.Instance().EventTrigger(EventName.powerLoadedAfter, powerData);
            energyData.energyDataLoadInfo.loadOver = true;
            EventCenter.Instance().EventTrigger(EventName.powerLoadedAfterOver, powerData);
            AudioManager.Instance().PlaySound(FilePath.sound + "Power_Load");
            return true;
        }

        return false;
    }

    /// <summary>
    /// Mirrors LoadEnergy using the preview slot walk and the preview event names. It skips the
    /// destroyed check, inactiveLoad, lastLoad and the sound.
    /// </summary>
    public bool LoadEnergyPreview(EnergyData energyData, Action loadSuccessCallback = null)
    {
        if (!shipUnitActive)
        {
            return false;
        }
        if (energyData == null)
        {
            return false;
        }
        energyData.energyDataLoadInfo = new EnergyDataLoadInfo();
        PowerData powerData = LoadSlotPreview(energyData);
        EventCenter.Instance().EventTrigger(EventName.energyLoadSlotOverPreview, energyData, this);
        if (powerData != null)
        {
            powerData.shipUnitController = this;

            EventCenter.Instance().EventTrigger(EventName.loadPowerPrePreview, powerData);
            EventCenter.Instance().EventTrigger(EventName.loadPowerPreview, powerData);
            EventCenter.Instance().EventTrigger(EventName.powerLoadingPreview, powerData);
            if (loadSuccessCallback != null)
            {
                loadSuccessCallback();
            }
            EventCenter.Instance().EventTrigger(EventName.powerLoadedPreview, powerData);
            EventCenter.Instance().EventTrigger(EventName.powerLoadedAfterPreview, powerData);
            energyData.energyDataLoadInfo.loadOver = true;
            EventCenter.Instance().EventTrigger(EventName.powerLoadedAfterOverPreview, powerData);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Matches by reference against committed slot powers only, and stops at the first match.
    /// Powers in emptyDatas are not searched.
    /// </summary>
    public void RemoveSlotPower(PowerData powerData)
    {
        foreach (var unitSlot in unitSlots)
        {
            if (unitSlot.powerData == powerData)
            {
                powerDataContainer.RemovePowerData(unitSlot.powerData);
                unitSlot.Empty();
                break;
            }
        }
    }

    public void RemoveSlotPowerPreview(PowerData powerData)
    {
        foreach (var unitSlot in unitSlots)
        {
            // A committed power matched here is removed only from the container's preview
            // bookkeeping, and the slot is cleared through EmptyPreview. A preview power has its
            // field cleared directly.
            if (unitSlot.powerData == powerData)
            {
                powerDataContainer.RemovePowerDataPreview(unitSlot.powerData);

                unitSlot.EmptyPreview();

                return;
            }
            else if (unitSlot.powerDataPreview == powerData)
            {
                powerDataContainer.RemovePowerDataPreview(unitSlot.powerDataPreview);

                unitSlot.powerDataPreview = null;

                return;
            }
        }
    }

    private void OnDestroy()
    {
        // Removal goes through a copy, so the loop is unaffected if Buff.Remove changes buffs.
        List<Buff> removeTemp = new List<Buff>();
        foreach (var buff in buffs)
        {
            if (buff != null) {
                removeTemp.Add(buff); 
            }
        }
        foreach (var buff in removeTemp)
        {
            buff.Remove();
        }
        buffs.Clear();
        foreach (var buff in buffAddPreviews)
        {
            RemoveBuff(buff);
        }
        buffAddPreviews.Clear();

        RemoveListener();

        // LoadEnergy checks this flag, so stray calls after destruction are refused.
        destroyed = true;
        if (skill != null)
            skill.RemoveListener();
        foreach (ShipUnitSlot uSlot in unitSlots)
        {
            if (uSlot != null)
                uSlot.RemoveListener();
        }

        // Slots held only in the preview cache are detached as well.
        foreach (ShipUnitSlot uSlot in unitSlotsChache)
        {
            if (uSlot != null)
                uSlot.RemoveListener();
        }

        if (powerDataContainer != null)
            powerDataContainer.RemoveListener();
    }

    public void ShowSkillHover()
    {
        if (shipUnitVisual == null)
        {
            return;
        }
        // On a touchscreen, hover is ignored unless something is being dragged. Select and
        // Deselect handle touch instead.
        if (UIControllerManager.Instance().lastDevice is UnityEngine.InputSystem.Touchscreen && !DragManager.Instance().isDragging)
        {
            return;
        }
        shipUnitVisual.OnPointEnter();

        StartPreview();
    }

    public void HideSkillHover()
    {
        if (shipUnitVisual == null)
            return;
        if (UIControllerManager.Instance().lastDevice is UnityEngine.InputSystem.Touchscreen && !DragManager.Instance().isDragging)
        {
            return;
        }
        shipUnitVisual.OnPointExit();
        PreviewManager.Instance().CheckPreview();
    }

    public void Select()
    {
        if (shipUnitVisual == null)
            return;
        // The counterpart of ShowSkillHover for touchscreens only.
        if (!(UIControllerManager.Instance().lastDevice is UnityEngine.InputSystem.Touchscreen))
        {
            return;
        }

        shipUnitVisual.OnPointEnter();

        StartPreview();
    }

    public void Deselect()
    {
        if (shipUnitVisual == null)
            return;
        if (!(UIControllerManager.Instance().lastDevice is UnityEngine.InputSystem.Touchscreen))
        {
            return;
        }

        shipUnitVisual.OnPointExit();
        PreviewManager.Instance().CheckPreview();
    }

    /// <summary>
    /// Besides the preview teardown in Deselect, this also clears the UI's current selection.
    /// </summary>
    public void TouchscreenDeselect()
    {
        if (!(UIControllerManager.Instance().lastDevice is UnityEngine.InputSystem.Touchscreen))
        {
            return;
        }

        Deselect();

        UIControllerManager.Instance().DeselectCurrent();
    }

    /// <summary>
    /// Needs CheckLoadFlag and PreviewManager.CheckPreview to pass, and acts only during the
    /// player's turn. A dragged power with a visible number previews loading its energy. With no
    /// drag, a player-owned, clickable, one-step skill previews its click.
    /// </summary>
    public void StartPreview()
    {
        if (!CheckLoadFlag())
        {
            return;
        }
        if (!PreviewManager.Instance().CheckPreview())
            return;
        if (BattleManager.Instance().turnStatus == TurnStatus.PlayerTurn)
        {
            if (PowerController.draggingPowerController != null && !PowerController.draggingPowerController.hideNum)
            {
                PreviewManager.Instance().StartPreview(() => {
                    LoadEnergyPreview(PowerController.draggingPowerController.energyData);
                }, this, null);
            }
            else if (PowerController.draggingPowerController == null && skill is IClick && skill.isPlayer && skill.Clickable() && !(skill is ITwoStepClick))
            {
                if (shipUnitTag == ShipUnitTag.Cannon)
                {
                    // A Cannon recomputes its power before the click preview, so the preview
                    // starts from current totals.
                    powerDataContainer.TotalPower();
                    powerDataContainer.UpdaterOnce();
                }
                PreviewManager.Instance().StartPreview(() => {
                    shipUnitSkillActiveHandler.ClickPreview();
                }, this, null);
            }
        }
    }

    /// <summary>
    /// Every unit takes this snapshot on any previewStart, whatever unit the event names.
    /// </summary>
    private void OnStartPreviewStart(ShipUnitController shipUnitController)
    {
        unitSlotsChache.Clear();
        foreach (var temp in unitSlots)
        {
            unitSlotsChache.Add(temp);
        }
    }

    /// <summary>
    /// Restores the slot list saved at previewStart. Slots added or removed by preview calls are
    /// undone here.
    /// </summary>
    private void OnStartPreviewPre(ShipUnitController shipUnitController)
    {
        unitSlots.Clear();
        foreach (var temp in unitSlotsChache)
        {
            unitSlots.Add(temp);
            // A preview may have moved the slot and its power to another unit (Skill_ExchangeSlot);
            // they come back with their owner.
            temp.shipUnitController = this;
            if (temp.powerData != null)
                temp.powerData.shipUnitController = this;
        }
        // Reverses the preview's buff changes: buffs added for the preview are removed and buffs
        // removed by it are put back. Both lists are then emptied.
        foreach (var buff in buffAddPreviews)
        {
            RemoveBuff(buff);
        }

        foreach (var buff in buffRemovePreviews)
        {
            AddBuff(buff);
        }

        buffAddPreviews.Clear();
        buffRemovePreviews.Clear();

        powerDataContainer.ClearPreview();
    }

    private void OnStartPreviewOver()
    {
        shipUnitVisual.RefreshSlots();
    }

    /// <summary>
    /// Sort key is rarity times 10, plus 5 if the slot holds any power, plus 1 if it is disturbed.
    /// For example, a loaded, disturbed rarity-2 slot scores 26, above an empty rarity-2 slot at 20
    /// but below an empty rarity-3 slot at 30. OrderByDescending keeps ties in their current order.
    /// Nothing happens when the visual is missing.
    /// </summary>
    public void SetDescendingAndVisual()
    {
        if (shipUnitVisual != null)
        {
            unitSlots = unitSlots.OrderByDescending(item =>
            {
                var result = item.rare * 10;
                if (item.powerData != null || item.powerDataPreview != null)
                {
                    result += 5;
                }
                if (item.isDisturbed)
                {
                    result += 1;
                }
                return result;
            }).ToList();
        }
    }

    public bool AddSlotInBattle(int rare)
    {
        // Caps a unit at 6 slots. A unit whose data lists no PowerSlot entries cannot gain slots.
        if (unitSlots.Count >= 6 || unitData.GetData().PowerSlot.Length == 0)
        {
            return false;
        }
        ShipUnitSlot slot = new ShipUnitSlot(rare, this);
        unitSlots.Add(slot);
        unitSlots = unitSlots.OrderByDescending(item =>
        {
            var result = item.rare * 10;
            if (item.powerData != null || item.powerDataPreview != null)
            {
                result += 5;
            }
            if (item.isDisturbed)
            {
                result += 1;
            }
            return result;
        }).ToList();
        shipUnitVisual.RefreshSlots();
        return true;
    }

    /// <summary>
    /// Identical to AddSlotInBattle. The added slot disappears when OnStartPreviewPre restores the
    /// list cached at previewStart.
    /// </summary>
    public bool AddSlotInBattlePreview(int rare)
    {
        if (unitSlots.Count >= 6 || unitData.GetData().PowerSlot.Length == 0)
        {
            return false;
        }
        ShipUnitSlot slot = new ShipUnitSlot(rare, this);
        unitSlots.Add(slot);
        unitSlots = unitSlots.OrderByDescending(item =>
        {
            var result = item.rare * 10;
            if (item.powerData != null || item.powerDataPreview != null)
            {
                result += 5;
            }
            if (item.isDisturbed)
            {
                result += 1;
            }
            return result;
        }).ToList();
        shipUnitVisual.RefreshSlots();
        return true;
    }

    public void RemoveSlotInBattle(int rare)
    {
        int n = 0;
        for (int i = 0; i < unitSlots.Count; i++)
        {
            // When no slot has that rarity, n stays 0, so the slot at index 0 is removed instead.
            if (unitSlots[i].rare == rare)
            {
                n = i;
                break;
            }
        }
        if (unitSlots.Count > 0)
        {
            if (unitSlots[n].powerData != null)
            {
                powerDataContainer.RemovePowerData(unitSlots[n].powerData);
            }
            unitSlots[n].RemoveListener();
            unitSlots.RemoveAt(n);
            shipUnitVisual.RefreshSlots();
        }
    }

    /// <summary>
    /// Unlike the real version, the removed slot keeps its listeners and its power is only dropped
    /// from the preview bookkeeping, so restoring the cached list brings it back whole.
    /// </summary>
    public void RemoveSlotInBattlePreview(int rare)
    {
        int n = 0;
        for (int i = 0; i < unitSlots.Count; i++)
        {
            if (unitSlots[i].rare == rare)
            {
                n = i;
                break;
            }
        }
        if (unitSlots.Count > 0)
        {
            if (unitSlots[n].powerData != null)
            {
                powerDataContainer.RemovePowerDataPreview(unitSlots[n].powerData);
            }
            unitSlots.RemoveAt(n);
            shipUnitVisual.RefreshSlots();
        }
    }

    /// <summary>
    /// Removes index 0, which after sorting is the highest-scoring slot.
    /// </summary>
    public void RemoveSlotInBattle()
    {
        int n = 0;
        if (unitSlots.Count > 0)
        {
            if (unitSlots[n].powerData != null)
            {
                powerDataContainer.RemovePowerData(unitSlots[n].powerData);
            }
            unitSlots[n].RemoveListener();
            unitSlots.RemoveAt(n);
            shipUnitVisual.RefreshSlots();
        }
    }

    public void RemoveSlotInBattlePreview()
    {
        int n = 0;
        if (unitSlots.Count > 0)
        {
            if (unitSlots[n].powerData != null)
            {
                powerDataContainer.RemovePowerDataPreview(unitSlots[n].powerData);
            }
            unitSlots.RemoveAt(n);
            shipUnitVisual.RefreshSlots();
        }
    }

    public int GetSlotNum()
    {
        return unitSlots.Count;
    }

    public GameObject ActivePartical(string filePath)
    {
        // The first call loads the object and parents it under this unit with its local placement
        // kept. Later calls only reactivate it.
        if (!particalDic.ContainsKey(filePath))
        {
            GameObject obj = ResourcesManager.Instance().Load<GameObject>(filePath);
            obj.transform.SetParent(transform, false);
            obj.transform.localScale = Vector3.one;
            particalDic.Add(filePath, obj);
        }
        else
        {
            particalDic[filePath].SetActive(true);
        }
        return particalDic[filePath];
    }

    public void DisablePartical(string filePath)
    {
        // Unknown paths are ignored rather than loaded.
        if (!particalDic.ContainsKey(filePath))
        {
            return;
        }
        particalDic[filePath].SetActive(false);
    }

    public T AddBuff<T>() where T : Buff, new()
    {
        // Keeps one buff per type. Because GetBuff matches with "is", an existing subclass of T
        // also counts. An existing buff is re-initialised instead of duplicated.
        var temp = GetBuff<T>() as Buff;
        if (temp == null)
        {
            temp = new T() as Buff;
            temp.Init(this);
            buffs.Add(temp);
        }
        else
        {
            temp.Init(this);
            if (!buffs.Contains(temp))
            {
                buffs.Add(temp);
            }
        }
        
        return temp as T;
    }
   
    public void AddBuff(Buff buff)
    {
        // Init runs on every call, but the same instance is never listed twice.
        buff.Init(this);
        if (!buffs.Contains(buff))
        {
            buffs.Add(buff);
        }
    }

    /// <summary>
    /// Only a missing buff is created. It goes into both buffs and buffAddPreviews, so the end of
    /// the preview removes it. An existing buff is returned untouched.
    /// </summary>
    public T AddBuffPreview<T>() where T : Buff, new()
    {
        var temp = GetBuff<T>() as Buff;
        if (temp == null)
        {
            temp = new T() as Buff;
            temp.InitPreview(this);
            buffs.Add(temp);
            buffAddPreviews.Add(temp);
        }
        return temp as T;
    }

    public bool RemoveBuffPreview<T>() where T : Buff, new()
    {
        // Acts on the first matching buff only and returns whether one was found.
        for (int i = 0; i < buffs.Count; i++)
        {
            if (buffs[i] is T)
            {
                (buffs[i] as T).RemovePreview();
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the first buff in list order that is T or derives from it, or null when none match.
    /// </summary>
    public T GetBuff<T>() where T : Buff
    {
        foreach (var buff in buffs)
        {
            if (buff is T)
            {
                return buff as T;
            }
        }
        return null;
    }

    public bool RemoveBuff<T>() where T : Buff
    {
        for (int i = 0; i < buffs.Count; i++)
        {
            if (buffs[i] is T)
            {
                (buffs[i] as T).Remove();
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Does nothing for a buff that is not in buffs.
    /// </summary>
    public void RemoveBuff(Buff buff)
    {
        if (buffs.Contains(buff))
        {
            buff.Remove();
        }
    }

    public void ClearBuff()
    {
        // Works on a copy, so the loop is unaffected if Buff.Remove changes buffs.
        List<Buff> buffsTemp = new List<Buff>();
        foreach (var buff in buffs)
        {
            buffsTemp.Add(buff);
        }
        foreach (var buff in buffsTemp)
        {
            buff.Remove();
        }
    }

    public void CopyBuff<T>(T src) where T : Buff, new()
    {
        // Matches on the exact runtime type of src, unlike GetBuff. A missing buff is created from
        // that runtime type, then receives src's values and refreshes its number.
        Type type = src.GetType();
        T temp = null;
        foreach (var buff in buffs)
        {
            if (buff.GetType() == type)
            {
                temp = buff as T;
                break;
            }
        }
        if (temp == null)
        {
            temp = Activator.CreateInstance(type) as T;
            temp.Init(this);
            buffs.Add(temp);
        }
        temp.CopyValue(src);
        temp.RefreshNum();
    }

    public void CopyBuffAddPreview<T>(T src) where T : Buff, new()
    {
        Type type = src.GetType();
        T temp = null;
        // Searches and fills only buffAddPreviews, and initialises new buffs in preview mode. The
        // copy is not added to buffs.
        foreach (var buff in buffAddPreviews)
        {
            if (buff.GetType() == type)
            {
                temp = buff as T;
                break;
            }
        }
        if (temp == null)
        {
            temp = Activator.CreateInstance(type) as T;
            temp.InitPreview(this);
            buffAddPreviews.Add(temp);
        }
        temp.CopyValue(src);
        temp.RefreshNum();
    }

    /// <summary>
    /// Stores a fully initialised copy, which OnStartPreviewPre re-adds with AddBuff when the
    /// preview ends.
    /// </summary>
    public void CopyBuffRemovePreview<T>(T src) where T : Buff, new()
    {
        Type type = src.GetType();
        T temp = null;
        foreach (var buff in buffRemovePreviews)
        {
            if (buff.GetType() == type)
            {
                temp = buff as T;
                break;
            }
        }
        if (temp == null)
        {
            temp = Activator.CreateInstance(type) as T;
            temp.Init(this);
            buffRemovePreviews.Add(temp);
        }
        temp.CopyValue(src);
        temp.RefreshNum();
    }

    public void InitResultCheck(ResultStatus resultStatus, Action<DamageMaker> action)
    {
        if(resultActionDic == null)
        {
            resultActionDic = new Dictionary<ResultStatus, List<Action<DamageMaker>>>();
        }
        if(resultCheck == null)
        {
            resultCheck = new DynamicValue<ResultStatus>();
        }
        if (!resultActionDic.ContainsKey(resultStatus))
        {
            resultActionDic.Add(resultStatus, new List<Action<DamageMaker>>());
        }
        // The same action can be registered more than once for a status, and each registration is
        // kept.
        resultActionDic[resultStatus].Add(action);
    }
    /// <summary>
    /// Removes one registration of the action. Does nothing if no handler was ever registered for
    /// that status.
    /// </summary>
    public void RemoveResultCheck(ResultStatus resultStatus, Action<DamageMaker> action)
    {
        if (resultActionDic != null && resultActionDic.ContainsKey(resultStatus))
        {
            resultActionDic[resultStatus].Remove(action);
        }
    }

    /// <summary>
    /// True for the player's ship, or for an enemy ship marked enemyLoadable.
    /// </summary>
    public bool CheckLoadFlag()
    {
        if(shipController.playerflag)
        {
            return true;
        }
        if(!shipController.playerflag && enemyLoadable == true)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True when at least one slot is undisturbed. A unit with zero slots gives false.
    /// </summary>
    public bool IsDisturbable()
    {
        foreach (var slot in unitSlots)
        {
            if (!slot.isDisturbed)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Also treats preview disturbance as disturbed.
    /// </summary>
    public bool IsDisturbablePreview()
    {
        foreach (var slot in unitSlots)
        {
            if (!slot.isDisturbed && !slot.isDisturbedPreview)
            {
                return true;
            }
        }
        return false;
    }

    public int GetDisturbNum()
    {
        var n = 0;
        foreach (var slot in unitSlots)
        {
            if (slot.isDisturbed)
            {
                n++;
            }
        }
        return n;
    }

    /// <summary>
    /// A slot disturbed both for real and in preview is counted once.
    /// </summary>
    public int GetDisturbNumPreview()
    {
        var n = 0;
        foreach (var slot in unitSlots)
        {
            if (slot.isDisturbed || slot.isDisturbedPreview)
            {
                n++;
            }
        }
        return n;
    }
}

