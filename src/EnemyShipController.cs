using System.Linq;
using HarmonyLib;
using UnityEngine;

/// <summary>
/// Controls an enemy ship. On init it adds a break system, creates one shared damage-preview value
/// per grid row, and picks an AI controller. It then loads the asset's moves and notices into
/// AISequence and subscribes to preview events. ReplaceUnit puts a new unit into a cell, either by
/// equipping an empty cell or by rebuilding the controller that is already there. The teleport
/// methods swap two cells, and they remember the start cell so a preview can be swapped back.
/// OnDestroy removes the listeners.
/// </summary>
public class EnemyShipController : ShipController
{
    public AISequence AISequence = new AISequence();

    public AIController AIController;
    public BreakSystem breakSystem;

    public Vector2Int startCoor;

    public ShipCell startCell;
    public ShipCell enterCell;

    public override void InitController(ShipData shipData)
    {
        playerflag = false;
        EnemyShipData enemyShipData = shipData as EnemyShipData;
        breakSystem = BreakSystem.AddBreakSystem(enemyShipData, this);
        base.InitController(shipData);
        for (int j = 0; j < shipData.grid.height; j++)
        {
            // The same DynamicValue instance goes into both lists, so for each row the two lists
            // share a single value.
            DynamicValue<int> d = new DynamicValue<int>(0);
            staticDamagePreviews.Add(d);
            staticDamagePreviewsLines.Add(d);
        }

        // When the asset names a controller, a type found by that name is instantiated, and an
        // unknown name falls back to the base AIController. Either branch runs only if
        // AIController is still null. With no name, AIController is left unchanged.
        if (enemyShipData.shipAsset.controller != null)
        {
            System.Type controllerType = AccessTools.TypeByName(enemyShipData.shipAsset.controller);
            if (controllerType != null && AIController == null)
            {
                AIController = System.Activator.CreateInstance(controllerType) as AIController;
                AIController.Init(enemyShipData, this, AISequence);
            }
            else if (controllerType == null && AIController == null)
            {
                AIController = new AIController();
                AIController.Init(enemyShipData, this, AISequence);
            }
        }
        AISequence.shipController = this;
        // Moves and notices always start at index 0, whichever controller branch ran above.
        AISequence.InitMovesAndNotices(
    new MoveProcess(enemyShipData.shipAsset.moves.ToList(), 0),
    new NoticeProcess(enemyShipData.shipAsset.notices.ToList(), 0));
        
        // The same handler pairs are removed in OnDestroy, so both methods must keep subscribing
        // and unsubscribing the same delegates.
        Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController>(EventName.previewStart, OnStartPreviewStart);
        Singleton<EventCenter>.Instance().AddEventListener<ShipUnitController>(EventName.previewEndPre, OnStartPreviewOver);

    }

    /// <summary>
    /// Has two paths. On an empty cell it equips the unit ignoring limits and returns, without
    /// adding an AI sequence entry. On an occupied cell it reuses the existing controller object:
    /// it drops sourced powers, swaps in the new unit data, rebuilds the skill and slots, refreshes
    /// the visual, then queues an AI process. Both paths raise enemyCreateUnit.
    /// </summary>
    public ShipUnitController ReplaceUnit(int ID, int LV, Vector2Int coor,AIProcess aiProcess=null)
    {
        ShipCell cell = shipData.grid.GetContent(coor.x, coor.y);
        ShipUnitController old = cell.shipUnitController;

        if (old != null)
        {
            // The old skill stops listening before it is replaced, so it cannot react to events
            // after the swap.
            old.skill.RemoveListener();
        }

        UnitData ud = new UnitData(ID, LV);
        if (old == null)
        {
            cell.EquipShipUnitIgnoreLimit(ud);
            cell.shipUnitController.skill.OnInitProperty(false);
            Singleton<EventCenter>.Instance().EventTrigger<ShipUnitController>(EventName.enemyCreateUnit, cell.shipUnitController);
            return cell.shipUnitController;
        }

        foreach (PowerData p in old.GetLoadedPowerData())
        {
            // Only loaded powers that have a source are removed; powers with a null from stay on
            // the unit.
            if (p.from != null)
            {
                old.RemoveSlotPower(p);
            }
        }

        old.unitData = ud;
        old.AddSkill();
        // The old slots are unsubscribed before the lists are cleared. Otherwise the discarded
        // slots would keep handling events.
        old.unitSlots.ForEach(slot => slot.RemoveListener());
        old.unitSlots.Clear();
        old.unitSlotsChache.Clear();
        old.InitShipUnitSlot();
        cell.unitData = ud;
        cell.obj = old.gameObject;
        old.shipUnitVisual.RefreshShipUnitVisual(old, old.shipController.playerflag);
        // The new skill is initialised in this order: controller, after-init, then properties.
        old.skill.OnInitController(old);
        old.skill.InitControllerAfter();
        old.skill.OnInitProperty(false);

        ShipBaseVisual.EquiptVFX(cell);
        if (aiProcess == null)
        {
            // When the caller passes no process, a default AIProcess is created so the replaced
            // unit still gets an entry in the sequence.
            aiProcess = new AIProcess(null, 0,false);
        }
        AISequence.AddAISequence(cell.shipUnitController as EnemyShipUnitController, aiProcess);
        Singleton<EventCenter>.Instance().EventTrigger<ShipUnitController>(EventName.enemyCreateUnit, old);
        return old;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (AIController != null)
        {
            AIController.RemoveListener();
        }
        if (breakSystem != null)
        {
            breakSystem.RemoveListener();
        }
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController>(EventName.previewStart, OnStartPreviewStart);
        Singleton<EventCenter>.Instance().RemoveEventListener<ShipUnitController>(EventName.previewEndPre,OnStartPreviewOver);
        TeleportClear();
    }

    /// <summary>
    /// A preview that is still active is undone first, so only one teleport preview can be pending
    /// at a time.
    /// </summary>
    public void StartTeleportPreview(ShipCell startCell, ShipCell endCell)
    {
        if (this.startCell != null)
        {
            TeleportPreviewOver();
        }
        this.startCell = startCell;
        enterCell = endCell;
        startCoor = startCell.coor;
        TeleportPreview(startCoor,endCell.coor);
    }

    /// <summary>
    /// After a preview swap, the start cell object carries the end coordinate. Example: a start at
    /// (1,2) previewed to (3,2) now reports (3,2), so (3,2) is swapped with (1,2) to restore it.
    /// The stored cells are cleared either way.
    /// </summary>
    public void TeleportPreviewOver()
    {
        if(startCell==null)
        {
            return;
        }
        if (startCell.coor != startCoor)
        {
            TeleportPreview(startCell.coor, startCoor);
        }
        TeleportClear();
    }

    private void TeleportPreview(Vector2Int coor,Vector2Int targetCoor)
    {
        // Swapping a cell with itself is skipped.
        if(coor == targetCoor)
        {
            return;
        }
        ShipCell a = shipData.grid.GetContent(coor.x, coor.y);
        ShipCell b = shipData.grid.GetContent(targetCoor.x, targetCoor.y);
        ShipController.ExchangeUnitPos(shipData, a, b);
        // The grid array slots are swapped, then each cell's coor and shadowDir, so every cell's
        // coordinate matches its new array slot and shadows are redrawn for the new positions.
        Utils.UtilsClass.Swap(ref shipData.grid.gridArray[shipData.grid.GetIndex(a.coor.x, a.coor.y)], ref shipData.grid.gridArray[shipData.grid.GetIndex(b.coor.x, b.coor.y)]);
        Utils.UtilsClass.Swap(ref a.coor, ref b.coor);
        Utils.UtilsClass.Swap(ref a.shadowDir, ref b.shadowDir);

        a.RefreshUnitShadow();
        b.RefreshUnitShadow();
    }

    public void TeleportClear()
    {
        startCell = null;
        enterCell = null;
    }

    /// <summary>
    /// This swaps without recording startCell, so TeleportPreviewOver will not undo it.
    /// </summary>
    public void StartTeleportForce(Vector2Int coor, Vector2Int coorEnd)
    {
        TeleportPreview(coor, coorEnd);
    }
}
