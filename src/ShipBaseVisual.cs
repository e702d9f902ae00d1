/*
 * Builds the scene objects for a ship from its ShipData. Each Equipped grid cell becomes a unit
 * prefab and each Empty cell an empty-cell prefab, both parented under the controller's second
 * child; a ship model and an HP bar follow. Setup runs in a fixed order: the grid is traversed
 * first, then SetMod, then InitHPBar, which ends by calling SetMoveCell. Each created cell object
 * registers a grid listener that, on a change at its coordinates, destroys the object and rebuilds
 * it through the same LoadShipCell path, which registers a fresh listener. Unit controllers are
 * kept in the controller's shipUnitControllers list and removed again in DestroyCell.
 */
using System.Collections.Generic;
using Tool.Database;
using UnityEngine;
using LitJson.Extensions;
using UnityEngine.VFX;
using Mods;

public class ShipBaseVisual
{
    public ShipBaseController shipController;
    protected ShipData shipData;
    public HPBarPanel barPanel;
    /// <summary>
    /// Model component set by SetMod; stays null when SetMod returns early.
    /// </summary>
    public ShipModController shipMod;

    /// <summary>
    /// shipData is stored before InitShipVisual runs because every setup step reads it; the
    /// controller itself is assigned inside InitShipVisual, so overrides of that method receive it.
    /// </summary>
    public ShipBaseVisual(ShipBaseController shipController, ShipData shipData)
    {
        this.shipData = shipData;
        InitShipVisual(shipController);
    }


    public virtual void InitShipVisual(ShipBaseController shipController)
    {
        this.shipController = shipController;
        // LoadShipCell is passed as the per-cell callback, so cell objects exist before the model
        // and HP bar are placed.
        shipData.grid.TraversalGridContent(LoadShipCell);
        // Player ships get a mirrored model (isFlip true) and enemy ships keep their scale; any
        // other ShipData subtype gets no model from this method.
        if (shipData is PlayerShipData)
        {
            DataShip shipdata = (shipData as PlayerShipData).dataShip;
            SetMod(shipdata.ModPath, true, shipdata.modID, shipdata.Image);
        }
        else if (shipData is EnemyShipData)
        {
            DataEnemyShip shipdata = (shipData as EnemyShipData).dataShip;
            SetMod(shipdata.ModPath, false, shipdata.modID, shipdata.Image);
        }
        InitHPBar();
    }


    protected virtual void LoadShipCell(ShipCell shipCell)
    {

        // Only Equipped and Empty cells get an object; any other status leaves shipCell.obj
        // untouched and registers no change listener, so such a cell is not rebuilt later.
        switch (shipCell.shipCellStatus)
        {
            case ShipCellStatus.Equipped:
                CreateUnit(shipCell);
                break;
            case ShipCellStatus.Empty:
                CreateCell(shipCell);
                break;
            default:
                break;
        }
    }


    protected GameObject CreateCell(ShipCell shipCell)
    {
        GameObject cell = ResourcesManager.Instance().Load<GameObject>(FilePath.shipCellResources);
        // GetChild(1) is the shared container for cell, unit and model objects, so the
        // controller's transform must have at least two children.
        cell.transform.SetParent(shipController.transform.GetChild(1));
        // Example: coordinate (2,3) with centre offset (0.5,0.5) gives (2.5,3.5) before the ship
        // origin offset is added; the * 1f turns the int coordinates into floats.
        SetShipCellLocalTransform(cell, shipData, shipCell.coor.x * 1f + shipCell.GetGrid().cellSizeCenterOffset.x, shipCell.coor.y * 1f + shipCell.GetGrid().cellSizeCenterOffset.y);
        shipCell.obj = cell;
        AddChangeCellListener(shipCell);
        return cell;
    }

    protected GameObject CreateUnit(ShipCell shipCell)
    {
        GameObject unit = ResourcesManager.Instance().Load<GameObject>(FilePath.shipUnitResources);
        unit.transform.SetParent(shipController.transform.GetChild(1));
        SetShipCellLocalTransform(unit, shipData, shipCell.coor.x * 1f + shipCell.GetGrid().cellSizeCenterOffset.x, shipCell.coor.y * 1f + shipCell.GetGrid().cellSizeCenterOffset.y);

        // The controller subtype picks the unit controller: player and enemy battle controllers
        // also run skill setup (OnInitController, then InitControllerAfter), while refit and show
        // controllers get a plain ShipUnitController. The checks are separate ifs, so a controller
        // matching none of them gets no unit controller. Each controller joins the list before
        // InitShipUnit runs.
        if (shipController is PlayerShipController)
        {
            PlayerShipUnitController tempController = unit.AddComponent<PlayerShipUnitController>();
            shipController.shipUnitControllers.Add(tempController);
            tempController.InitShipUnit(shipController as PlayerShipController, shipCell);
            tempController.skill.OnInitController(tempController);
            tempController.skill.InitControllerAfter();
        }
        if (shipController is EnemyShipController)
        {
            EnemyShipUnitController tempController = unit.AddComponent<EnemyShipUnitController>();
            shipController.shipUnitControllers.Add(tempController);
            tempController.InitShipUnit(shipController as EnemyShipController, shipCell);
            tempController.skill.OnInitController(tempController);
            tempController.skill.InitControllerAfter();
        }
        if (shipController is ShipRefitController || shipController is ShipShowController)
        {
            ShipUnitController tempController = unit.AddComponent<ShipUnitController>();
            shipController.shipUnitControllers.Add(tempController);
            tempController.InitShipUnit(shipController, shipCell);
        }
        shipCell.obj = unit;
        AddChangeCellListener(shipCell);
        return unit;
    }

    /// <summary>
    /// The mod loader is tried first; if it yields null, the built-in prefab at FilePath.shipMod +
    /// modPath is used instead.
    /// </summary>
    public void SetMod(string modPath, bool isFlip, string modID, string fallback_image)
    {
        shipMod = ModUtils.LoadShipMod(modPath, modID, fallback_image, shipData);
        if (shipMod == null)
        {
            shipMod = ResourcesManager.Instance().Load<GameObject>(FilePath.shipMod + modPath).GetComponent<ShipModController>();

        }
        if (shipMod == null)
        {
            return;
        }
        shipMod.transform.
            SetParent(shipController.transform.GetChild(1));
        // Model position is ship centre plus origin offset plus cell centre offset, keeping the
        // model's own z; e.g. centre (3,2), origin offset (-1,0) and cell offset (0.5,0.5) give x
        // 2.5, y 2.5.
        shipMod.transform.localPosition = new Vector3
            (shipData.GetShipCenter().x, shipData.GetShipCenter().y, shipMod.transform.localPosition.z) * 1f + shipData.GetOrigionOffset() + shipData.grid.cellSizeCenterOffset;
        if (isFlip)
        {
            // Mirroring sets the whole scale to (-1,1,1), replacing whatever scale the prefab had.
            shipMod.transform.localScale = new Vector3(-1, 1, 1);
        }
    }

    /// <summary>
    /// Only x and y come from the caller; the object's current z is kept, and the ship origin
    /// offset is added on top.
    /// </summary>
    public static void SetShipCellLocalTransform(GameObject cell, ShipData shipData, float x, float y)
    {
        cell.transform.localPosition = new Vector3(x, y, cell.transform.localPosition.z) + shipData.GetOrigionOffset();
    }




    /// <summary>
    /// The panel is parented with worldPositionStays false so it adopts the canvas's local layout.
    /// playerflag decides whether the ship name is read from PlayerShipData or EnemyShipData.
    /// </summary>
    protected void InitHPBar()
    {
        GameObject HPBarPanelObj = ResourcesManager.Instance().Load<GameObject>(FilePath.shipHPBarPanel);
        HPBarPanelObj.transform.SetParent(shipController.shipCanvas.transform, false);
        HPBarPanel HPBarPanel = HPBarPanelObj.GetComponent<HPBarPanel>();
        HPBarPanel.Init(this, shipData, shipController);
        if (shipController.playerflag)
        {
            HPBarPanelObj.GetComponentInChildren<Lean.Localization.LeanLocalizedTextMeshProUGUI>().TranslationName = (shipData as PlayerShipData).dataShip.Name;
        }
        else
        {
            HPBarPanelObj.GetComponentInChildren<Lean.Localization.LeanLocalizedTextMeshProUGUI>().TranslationName = (shipData as EnemyShipData).dataShip.Name;

        }
        // The break display is set only for enemy controllers that have a break system.
        if (shipController is EnemyShipController)
        {
            EnemyShipController _enemyShipController = (shipController as EnemyShipController);
            if (_enemyShipController.breakSystem != null)
            {
                HPBarPanel.SetBreak(_enemyShipController.breakSystem);

            }
        }
        SetMoveCell();

        // The current player ship's skill may hook into the new panel, but only for player
        // controllers and only when a current player ship exists.
        if (Singleton<ShipDatasManager>.Instance().currentPlayerShipData != null)
            if (shipController is PlayerShipController)
            {
                Singleton<ShipDatasManager>.Instance().currentPlayerShipData.shipSkill.InitHPBar(shipController as PlayerExchangeShipController, HPBarPanel);
            }
    }

    /// <summary>
    /// Player ships always show their move cells; enemy ships only when the enemyMoveCell setting
    /// is above zero. This works on the barPanel field, not on the panel created locally in
    /// InitHPBar.
    /// </summary>
    public void SetMoveCell()
    {
        if (shipController is PlayerShipController)
        {
            barPanel.SetMoveCell(shipController as PlayerShipController);
        }
        else if (shipController is EnemyShipController && Define.defineValue.enemyMoveCell > 0)
        {
            barPanel.SetMoveCell(shipController as EnemyShipController);
        }
    }



    public void AddChangeCellListener(ShipCell shipCell)
    {
        // Declared before assignment so the lambda can refer to itself and unsubscribe.
        System.Action<GridMap<ShipCell>.OnGridContentChangedEventArgs> action = null;
        action = (GridMap<ShipCell>.OnGridContentChangedEventArgs e) =>
        {
            // Events at other coordinates are ignored and keep the listener registered; the first
            // event at this cell's coordinates rebuilds it and removes this listener, leaving the
            // one LoadShipCell just registered for the new object.
            if (e.x == shipCell.coor.x && e.y == shipCell.coor.y)
            {

                DestroyCell(shipCell);
                LoadShipCell(shipCell);
                // The equip effect and reselection only follow when the cell now holds a unit, so
                // emptying a cell rebuilds it without them.
                if (shipCell.unitData != null)
                {
                    EquiptVFX(shipCell);
                    Singleton<UIControllerManager>.Instance().ReselectSelectableNextFrame(shipCell.obj);
                }
                shipData.grid.RemoveListener(action);
                return;
            }
        };
        shipData.grid.AddListener(action);
    }

    /// <summary>
    /// Spawns the equip effect on the unit controller's transform, so shipCell.shipUnitController
    /// must be set. The tint follows the unit's rarity; rarities other than 0, 1 and 2 keep the
    /// effect's own colour.
    /// </summary>
    public static void EquiptVFX(ShipCell shipCell)
    {
        VisualEffect ve = Singleton<UIManager>.Instance().VFXEffect("UnitEquiptDash", shipCell.shipUnitController.transform, Vector3.zero, 0.6f).GetComponent<VisualEffect>();
        switch (shipCell.unitData.GetData().Rare)
        {

            case 0:
                ve.SetVector4("Color", RareColor.rareColor_0);
                break;
            case 1:
                ve.SetVector4("Color", RareColor.rareColor_1);
                break;
            case 2:
                ve.SetVector4("Color", RareColor.rareColor_2);
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// The unit controller is taken out of the ship's list and unlinked before the object is
    /// destroyed. A null cell is ignored, and obj ends up null either way.
    /// </summary>
    public void DestroyCell(ShipCell shipCell)
    {
        if (shipCell != null)
        {
            if (shipCell.shipUnitController != null)
            {
                shipController.shipUnitControllers.Remove(shipCell.shipUnitController);
                shipCell.shipUnitController = null;
            }
            if (shipCell.obj != null)
            {
                MonoManager.Instance().Destroy(shipCell.obj);
            }
            shipCell.obj = null;
        }
    }

}
