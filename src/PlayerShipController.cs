/*
 * Drives the player's ship in battle and builds or rebuilds unit controllers on its grid. Init
 * marks the controller as player-side, snapshots the grid cells so ResetGrid can put them back,
 * creates one zero-valued damage preview per grid row, and subscribes seven handlers on the
 * EventCenter; OnDestroy unsubscribes the same seven and detaches ship, treasure and talent skill
 * listeners. The three power handlers share the loadUnit field: PowerAction records the unit under
 * the cursor, and PowerActionOver later starts that unit's preview. ReplaceUnit,
 * ReplaceUnitPreview, CloneUnitTo and CloneUnitToPreview place a unit at a grid coordinate, wiring
 * data, slots, skill, visuals and buffs in a fixed order.
 */
using UnityEngine;
using UnityEngine.Events;
using TMPro;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.Universal;
using UnityEngine.Rendering;
using System.Linq;
public class PlayerShipController : ShipController
{
    /// <summary>
    /// Snapshot filled by CloneGrid and handed back to the grid by ResetGrid.
    /// </summary>
    ShipCell[] cells;
    /// <summary>
    /// Assigned by PowerAction whenever a target cell exists, before the load is tried, and never
    /// cleared, so PowerActionOver sees the most recently targeted unit.
    /// </summary>
    ShipUnitController loadUnit;
    public override void InitController(ShipData shipData)
    {
        // Set before the base call so it is already true while base initialization runs.
        playerflag = true;
        base.InitController(shipData);
        // Taken after base initialization, so the snapshot reflects the grid as it stands when
        // battle control starts.
        CloneGrid();
        // One DynamicValue per grid row. The same instance goes into both lists, so a change made
        // through one list shows in the other; a grid of height 5 gives 5 shared values.
        for (var i = 0; i < shipData.grid.height; i++)
        {
            var temp = new DynamicValue<int>(0);
            staticDamagePreviews.Add(temp);
            staticDamagePreviewsLines.Add(temp);
        }
        Singleton<PowerManager>.Instance().InitCore();
        // Each registration here has a matching removal in OnDestroy with the same type arguments
        // and handler; a changed signature must be changed in both places.
        Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController>(EventName.previewStart, OnStartPreviewStart);
        Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController>(EventName.previewEndPre, OnStartPreviewOver);
        Singleton<EventCenter>.Instance().AddEventListener<ShipData, int>(EventName.moveChangeInBattle, MoveChangeEffect);
        Singleton<EventCenter>.Instance().AddEventListener<ShipData, int>(EventName.shieldHealed, ShieldAddEffect);
        Singleton<EventCenter>.Instance().AddEventListener<DynamicValue<int>, PowerController>(EventName.powerActionCheck, PowerActionCheck);
        Singleton<EventCenter>.Instance().AddEventListener<DynamicValue<int>, PowerController>(EventName.powerAction, PowerAction);
        Singleton<EventCenter>.Instance().AddEventListener<DynamicValue<int>, PowerController, DragStatus>(EventName.powerActionOver, PowerActionOver);
    }
    //把格子复制一份，防止弹药运输改变原始格子，使得无法重置
    protected void CloneGrid()
    {
        cells = new ShipCell[shipData.grid.gridArray.Length];
        for (var i = 0; i < cells.Length; i++)
        {
            cells[i] = shipData.grid.gridArray[i].Clone() as ShipCell;
        }
    }
    /// <summary>
    /// Calls base.OnDestroy rather than this class's override, so the event handlers and skill
    /// listeners removed there stay attached. The snapshot array itself becomes the grid's array,
    /// so CloneGrid must run again before another reset can restore it.
    /// </summary>
    public void ResetGrid()
    {
        base.OnDestroy();
        shipData.grid.gridArray = cells;
    }
    /// <summary>
    /// Releases the power core, then detaches the ship skill, every treasure skill that is not null
    /// and, when a pilot exists, each non-null talent skill, before removing the seven event
    /// handlers.
    /// </summary>
    protected override void OnDestroy()
    {
        Singleton<PowerManager>.Instance().ClearCore();
        (shipData as PlayerShipData).shipSkill.RemoveListener();
        foreach (var item in Singleton<ItemManager>.Instance().treasures)
        {
            if (item.skill != null)
                item.skill.RemoveListener();
        }
        if (Singleton<ShipDatasManager>.Instance().currentPilotData != null)
        {
            foreach (var item in Singleton<ShipDatasManager>.Instance().currentPilotData.talentSkills)
            {
                if (item != null)
                    item.RemoveListener();
            }
        }
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController>(EventName.previewStart, OnStartPreviewStart);
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController>(EventName.previewEndPre, OnStartPreviewOver);
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipData, int>(EventName.moveChangeInBattle, MoveChangeEffect);
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipData, int>(EventName.shieldHealed, ShieldAddEffect);
        Singleton<EventCenter>.Instance().RemoveEventListener<DynamicValue<int>, PowerController>(EventName.powerActionCheck, PowerActionCheck);
        Singleton<EventCenter>.Instance().RemoveEventListener<DynamicValue<int>, PowerController>(EventName.powerAction, PowerAction);
        Singleton<EventCenter>.Instance().RemoveEventListener<DynamicValue<int>, PowerController, DragStatus>(EventName.powerActionOver, PowerActionOver);
    }
    /// <summary>
    /// Reports 1 only when a target cell is under ShipUnitVisual.targetShipCell; with no target the
    /// value is left as the caller set it.
    /// </summary>
    void PowerActionCheck(DynamicValue<int> stats, PowerController powerController)
    {
        if (ShipUnitVisual.targetShipCell == null)
            return;
        stats.Value = 1;
    }
    /// <summary>
    /// Reports 2 only when the target cell holds a unit, that unit's CheckLoadFlag passes and
    /// PowerLoad succeeds. The &amp;&amp; chain means PowerLoad is attempted only after the first
    /// two checks pass.
    /// </summary>
    void PowerAction(DynamicValue<int> stats, PowerController powerController)
    {
        if (ShipUnitVisual.targetShipCell == null)
            return;
        loadUnit = ShipUnitVisual.targetShipCell.shipUnitController;
        if (loadUnit != null && loadUnit.CheckLoadFlag() && powerController.PowerLoad(loadUnit))
        {
            stats.Value = 2;
            Singleton<UIControllerManager>.Instance().SelectRightestEnergy();
        }

    }

    /// <summary>
    /// Starts the unit's preview only once dragging has ended, a unit was recorded, and the last
    /// input device was not a touchscreen.
    /// </summary>
    void PowerActionOver(DynamicValue<int> stats, PowerController powerController, DragStatus dragStatus)
    {
        if (dragStatus == DragStatus.notDragging && loadUnit != null && Singleton<UIControllerManager>.Instance().lastDevice is not UnityEngine.InputSystem.Touchscreen)
            loadUnit.StartPreview();
    }

    /// <summary>
    /// Two paths. An empty cell is filled through EquipShipUnitIgnoreLimit and only its skill
    /// properties are initialised. An occupied cell keeps its controller object: power with a
    /// source is unloaded, buffs are cleared unless keepBuff, the unit data is swapped, and skill,
    /// slots and visuals are rebuilt before the cell's own fields are updated.
    /// </summary>
    public ShipUnitController ReplaceUnit(UnitData replaceUnit, Vector2Int coor, bool keepBuff = true)
    {
        ShipCell shipCell = shipData.grid.GetContent(coor.x, coor.y);
        ShipUnitController shipUnitController = shipCell.shipUnitController;
        // The old skill stops listening before AddSkill gives the controller a skill for the new
        // data.
        if (shipUnitController != null)
            shipUnitController.skill.RemoveListener();
        if (shipUnitController == null)
        {
            shipCell.EquipShipUnitIgnoreLimit(replaceUnit);
            shipCell.shipUnitController.skill.OnInitProperty(false);
            return shipCell.shipUnitController;
        }
        // Only power whose from is set is unloaded; other loaded power data stays with the
        // controller.
        foreach (var item in shipUnitController.GetLoadedPowerData())
        {
            if (item.from != null)
            {
                shipUnitController.RemoveSlotPower(item);
            }
        }
        if (!keepBuff)
            shipUnitController.ClearBuff();
        shipUnitController.unitData = replaceUnit;
        shipUnitController.AddSkill();
        // Both slot lists are cleared before InitShipUnitSlot rebuilds them for the new unit data,
        // or old slots would stay; the old ones stop listening.
        shipUnitController.unitSlots.ForEach(slot => slot.RemoveListener());
        shipUnitController.unitSlots.Clear();
        shipUnitController.unitSlotsChache.Clear();
        shipUnitController.InitShipUnitSlot();
        shipUnitController.shipUnitVisual.RefreshShipUnitVisual(shipUnitController, shipUnitController.shipController.playerflag);
        // Skill setup runs after slots and visuals are rebuilt, in the order OnInitController,
        // InitControllerAfter, OnInitProperty.
        shipUnitController.skill.OnInitController(shipUnitController);
        shipUnitController.skill.InitControllerAfter();
        shipUnitController.skill.OnInitProperty(false);
        // Keeps the cell's unitData and obj in step with the reused controller.
        shipCell.unitData = replaceUnit;
        shipCell.obj = shipUnitController.gameObject;
        ShipBaseVisual.EquiptVFX(shipCell);
        return shipUnitController;
    }


    /// <summary>
    /// Builds a UnitData from ID and level and defers to the UnitData overload.
    /// </summary>
    public ShipUnitController ReplaceUnit(int ID, int LV, Vector2Int coor, bool keepBuff = true)
    {
        UnitData replaceUnit = new UnitData(ID, LV);
        return ReplaceUnit(replaceUnit, coor, keepBuff);
    }

    /// <summary>
    /// Removes any existing unit through the preview path, then builds a fresh
    /// PlayerShipUnitController on a newly loaded unit prefab. The controller goes into
    /// shipUnitControllersAdd as well as shipUnitControllers. Its extension button is left
    /// non-interactable, and with hide set the object is deactivated only after full setup.
    /// </summary>
    public ShipUnitController ReplaceUnitPreview(UnitData targetData, Vector2Int coor, bool hide = false)
    {
        ShipCell shipCell = shipData.grid.GetContent(coor.x, coor.y);
        ShipUnitController shipUnitController = shipCell.shipUnitController;
        if (shipUnitController != null)
            RemoveUnitPreview(shipUnitController);
        GameObject go = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.shipUnitResources);
        // New units are parented under this transform's child at index 1.
        go.transform.SetParent(transform.GetChild(1));
        // Position is the cell coordinate plus the grid's cellSizeCenterOffset; coordinate (2,3)
        // with offset (0.5,0.5) places the unit at (2.5,3.5).
        ShipBaseVisual.SetShipCellLocalTransform(go, shipData, shipCell.coor.x * 1f + shipCell.GetGrid().cellSizeCenterOffset.x,
            shipCell.coor.y * 1f + shipCell.GetGrid().cellSizeCenterOffset.y);
        ShipUnitController newShipUnitController = go.AddComponent<PlayerShipUnitController>();
        newShipUnitController.unitData = targetData;
        shipCell.unitData = newShipUnitController.unitData;
        newShipUnitController.InitRef(this, shipCell);
        newShipUnitController.shipUnitTag = (ShipUnitTag)newShipUnitController.unitData.GetData().Type;
        // Starts from a new container for the unit, while the clone methods copy the source's
        // container.
        newShipUnitController.powerDataContainer = new PowerDataContainer(newShipUnitController);
        newShipUnitController.powerDataContainer.InitListener();
        newShipUnitController.AddSkill();
        newShipUnitController.skill.OnInitController(newShipUnitController);
        newShipUnitController.InitShipUnitSlot();
        shipUnitControllersAdd.Add(newShipUnitController);
        shipCell.unitData = newShipUnitController.unitData;
        shipCell.obj = newShipUnitController.gameObject;
        shipCell.shipUnitController = newShipUnitController;
        newShipUnitController.shipCell = shipCell;
        shipUnitControllers.Add(newShipUnitController);
        // Visuals are initialised only after the cell and controller reference each other.
        newShipUnitController.shipUnitVisual.InitShipUnitVisual(newShipUnitController, true);
        newShipUnitController.skill.OnInitProperty(false);
        if (newShipUnitController.shipController is PlayerExchangeShipController)
            newShipUnitController.shipUnitVisual.InitExchange();
        newShipUnitController.skill.InitControllerAfter();
        newShipUnitController.AddListener();
        // Exhibit controllers are created after AddListener, for whatever buffs the controller
        // holds at that point.
        foreach (var item in newShipUnitController.buffs)
        {
            item.CreateExhibitController();
        }
        newShipUnitController.shipUnitVisual.buttonExtension.interactable = false;

        ShipBaseVisual.EquiptVFX(shipCell);
        if (hide)
            newShipUnitController.gameObject.SetActive(false);
        return newShipUnitController;
    }

    /// <summary>
    /// hide keeps its default of false here, so the preview unit stays visible.
    /// </summary>
    public ShipUnitController ReplaceUnitPreview(int ID, int LV, Vector2Int coor)
    {
        return ReplaceUnitPreview(new UnitData(ID, LV), coor);
    }

    /// <summary>
    /// Clears the target cell (RemoveUnit for a unit, otherwise DestroyCell), then builds a
    /// controller that copies the source's unit data, powerable flag, power container, slots, skill
    /// values and three buff lists. copyUnitInBattle fires with the source and the copy after
    /// listeners are attached.
    /// </summary>
    public virtual ShipUnitController CloneUnitTo(ShipUnitController shipUnitController, Vector2Int coor)
    {
        ShipCell shipCell = shipData.grid.GetContent(coor.x, coor.y);
        if (shipCell.shipUnitController != null)
            RemoveUnit(shipCell.shipUnitController);
        else
            shipVisual.DestroyCell(shipCell);
        GameObject go = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.shipUnitResources);
        go.transform.SetParent(transform.GetChild(1));
        ShipBaseVisual.SetShipCellLocalTransform(go, shipData, shipCell.coor.x * 1f + shipCell.GetGrid().cellSizeCenterOffset.x,
            shipCell.coor.y * 1f + shipCell.GetGrid().cellSizeCenterOffset.y);

        ShipUnitController newShipUnitController = go.AddComponent<PlayerShipUnitController>();
        newShipUnitController.InitRef(this, shipCell);
        newShipUnitController.gameObject.name = "Copy";
        newShipUnitController.unitData = shipUnitController.unitData.Clone() as UnitData;
        newShipUnitController.shipUnitTag = (ShipUnitTag)newShipUnitController.unitData.GetData().Type;
        newShipUnitController.powerable = shipUnitController.powerable;
        // The container clone is given the new controller, and its owner is set again on the next
        // line.
        newShipUnitController.powerDataContainer = shipUnitController.powerDataContainer.Clone(newShipUnitController);
        newShipUnitController.powerDataContainer.shipUnitController = newShipUnitController;
        newShipUnitController.AddSkill();
        // Each new slot keeps the source slot's rarity and disturbed flags. Every cloned
        // PowerData, whether loaded or empty, is re-pointed at the new slot and appended to the
        // new container's powerDatas.
        foreach (var unitSlot in shipUnitController.unitSlots)
        {
            ShipUnitSlot newUnitSlot = new(unitSlot.rare, newShipUnitController);
            newUnitSlot.isDisturbed = unitSlot.isDisturbed;
            newUnitSlot.isDisturbedPreview = unitSlot.isDisturbedPreview;

            if (unitSlot.powerData != null)
            {
                PowerData temp = unitSlot.powerData.Clone() as PowerData;
                newUnitSlot.powerData = temp;
                temp.slot = newUnitSlot;
                newShipUnitController.powerDataContainer.powerDatas.Add(temp);
            }
            foreach (var emptyData in unitSlot.emptyDatas)
            {
                PowerData temp = emptyData.Clone() as PowerData;
                newUnitSlot.emptyDatas.Add(temp);
                temp.slot = newUnitSlot;
                newShipUnitController.powerDataContainer.powerDatas.Add(temp);
            }

            newShipUnitController.unitSlots.Add(newUnitSlot);


        }
        // While a preview is running, the rebuilt slots are also mirrored into unitSlotsChache.
        if (Singleton<PreviewManager>.Instance().isPreviewing)

        {
            foreach (var item in newShipUnitController.unitSlots)
            {
                newShipUnitController.unitSlotsChache.Add(item);
            }
        }
        shipCell.unitData = newShipUnitController.unitData;
        shipCell.obj = newShipUnitController.gameObject;
        shipCell.shipUnitController = newShipUnitController;
        newShipUnitController.shipCell = shipCell;
        newShipUnitController.shipCell.shipCellStatus = ShipCellStatus.Equipped;
        shipUnitControllers.Add(newShipUnitController);
        newShipUnitController.shipUnitVisual.InitShipUnitVisual(newShipUnitController, true);
        if (newShipUnitController.shipController is PlayerExchangeShipController)
            newShipUnitController.shipUnitVisual.InitExchange();
        // CopyValue runs after OnInitController and before the buffs are copied, and
        // InitControllerAfter follows the buff copies.
        newShipUnitController.skill.OnInitController(newShipUnitController);
        newShipUnitController.skill.CopyValue(shipUnitController.skill);
        foreach (Buff value in shipUnitController.buffs)
        {
            newShipUnitController.CopyBuff<Buff>(value);
        }
        foreach (Buff value in shipUnitController.buffAddPreviews)
        {
            newShipUnitController.CopyBuffAddPreview<Buff>(value);
        }
        foreach (Buff value in shipUnitController.buffRemovePreviews)
        {
            newShipUnitController.CopyBuffRemovePreview<Buff>(value);
        }
        newShipUnitController.skill.InitControllerAfter();
        newShipUnitController.AddListener();
        foreach (var item in newShipUnitController.buffs)
        {
            item.CreateExhibitController();
        }
        // Fired after AddListener, so the copy's own listeners already receive it.
        Singleton<EventCenter>.Instance().EventTrigger<ShipUnitController, ShipUnitController>(EventName.copyUnitInBattle, shipUnitController, newShipUnitController);
        ShipBaseVisual.EquiptVFX(shipCell);
        return newShipUnitController;
    }

    /// <summary>
    /// Same steps as CloneUnitTo, except that an existing unit is removed through RemoveUnitPreview
    /// and the copy is also recorded in shipUnitControllersAdd. copyUnitInBattle is still fired.
    /// </summary>
    public virtual ShipUnitController CloneUnitToPreview(ShipUnitController shipUnitController, Vector2Int coor)
    {
        ShipCell shipCell = shipData.grid.GetContent(coor.x, coor.y);
        if (shipCell.shipUnitController != null)
            RemoveUnitPreview(shipCell.shipUnitController);
        else
            shipVisual.DestroyCell(shipCell);
        GameObject go = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.shipUnitResources);
        go.transform.SetParent(transform.GetChild(1));
        ShipBaseVisual.SetShipCellLocalTransform(go, shipData, shipCell.coor.x * 1f + shipCell.GetGrid().cellSizeCenterOffset.x,
            shipCell.coor.y * 1f + shipCell.GetGrid().cellSizeCenterOffset.y);

        ShipUnitController newShipUnitController = go.AddComponent<PlayerShipUnitController>();
        newShipUnitController.InitRef(this, shipCell);
        newShipUnitController.gameObject.name = "Copy";
        newShipUnitController.unitData = shipUnitController.unitData.Clone() as UnitData;
        newShipUnitController.shipUnitTag = (ShipUnitTag)newShipUnitController.unitData.GetData().Type;
        newShipUnitController.powerable = shipUnitController.powerable;
        newShipUnitController.powerDataContainer = shipUnitController.powerDataContainer.Clone(newShipUnitController);
        newShipUnitController.powerDataContainer.shipUnitController = newShipUnitController;
        newShipUnitController.AddSkill();
        foreach (var unitSlot in shipUnitController.unitSlots)
        {
            ShipUnitSlot newUnitSlot = new(unitSlot.rare, newShipUnitController);
            newUnitSlot.isDisturbed = unitSlot.isDisturbed;
            newUnitSlot.isDisturbedPreview = unitSlot.isDisturbedPreview;

            if (unitSlot.powerData != null)
            {
                PowerData temp = unitSlot.powerData.Clone() as PowerData;
                newUnitSlot.powerData = temp;
                temp.slot = newUnitSlot;
                newShipUnitController.powerDataContainer.powerDatas.Add(temp);
            }
            foreach (var emptyData in unitSlot.emptyDatas)
            {
                PowerData temp = emptyData.Clone() as PowerData;
                newUnitSlot.emptyDatas.Add(temp);
                temp.slot = newUnitSlot;
                newShipUnitController.powerDataContainer.powerDatas.Add(temp);
            }

            newShipUnitController.unitSlots.Add(newUnitSlot);


        }
        if (Singleton<PreviewManager>.Instance().isPreviewing)

        {
            foreach (var item in newShipUnitController.unitSlots)
            {
                newShipUnitController.unitSlotsChache.Add(item);
            }
        }
        shipUnitControllersAdd.Add(newShipUnitController);
        shipCell.unitData = newShipUnitController.unitData;
        shipCell.obj = newShipUnitController.gameObject;
        shipCell.shipUnitController = newShipUnitController;
        newShipUnitController.shipCell = shipCell;
        newShipUnitController.shipCell.shipCellStatus = ShipCellStatus.Equipped;
        shipUnitControllers.Add(newShipUnitController);
        newShipUnitController.shipUnitVisual.InitShipUnitVisual(newShipUnitController, true);
        if (newShipUnitController.shipController is PlayerExchangeShipController)
            newShipUnitController.shipUnitVisual.InitExchange();
        newShipUnitController.skill.OnInitController(newShipUnitController);
        newShipUnitController.skill.CopyValue(shipUnitController.skill);
        foreach (Buff value in shipUnitController.buffs)
        {
            newShipUnitController.CopyBuff<Buff>(value);
        }
        foreach (Buff value in shipUnitController.buffAddPreviews)
        {
            newShipUnitController.CopyBuffAddPreview<Buff>(value);
        }
        foreach (Buff value in shipUnitController.buffRemovePreviews)
        {
            newShipUnitController.CopyBuffRemovePreview<Buff>(value);
        }
        newShipUnitController.skill.InitControllerAfter();
        newShipUnitController.AddListener();
        foreach (var item in newShipUnitController.buffs)
        {
            item.CreateExhibitController();
        }
        Singleton<EventCenter>.Instance().EventTrigger<ShipUnitController, ShipUnitController>(EventName.copyUnitInBattle, shipUnitController, newShipUnitController);
        ShipBaseVisual.EquiptVFX(shipCell);
        return newShipUnitController;
    }
}
