/*
 * Counts power loads onto its unit. From the third load on, it marks the event panel as succeeded
 * whenever that panel's eventID equals 10020. When the unit is destroyed, or the battle clears,
 * with a count of at least three, it queues a UnitData built from the stored id and level into
 * BE_UnitTest.unitsToAdd. The added flag lets only the first of those two calls queue a unit.
 */
using UnityEngine;

public class Buff_UnitTest : Buff, IPowerLoaded,IDestroyUnit,IBattleClear
{
    public bool added;
    public DynamicValue<int> unitID = new DynamicValue<int>();
    public DynamicValue<int> unitLv = new DynamicValue<int>();
    public override void Init(ShipUnitController shipUnitController)
    {
        base.Init(shipUnitController);
        keyWordString = "KeyWord/UnitTest";
        if(shipUnitController.unitData!=null)
        {
            // The id and level are captured at Init only when unitData exists. Otherwise they keep
            // their default values.
            unitID.Value=shipUnitController.unitData.id;
            unitLv.Value = shipUnitController.unitData.lv;
        }
        CreateExhibitController();
    }

    public override void InitPreview(ShipUnitController shipUnitController)
    {
        base.InitPreview(shipUnitController);
        keyWordString = "KeyWord/UnitTest";
        CreateExhibitController();
    }

    public override void CreateExhibitController()
    {
        CreateExhibitControllerHandle(Singleton<ResourcesManager>.Instance().Load<Sprite>(FilePath.spriteCommon + "buff_unit_test"));
    }

    public void OnPowerLoaded(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        count.Value++;
        // The check repeats on every load after the third, so SetSucc can be called more than
        // once.
        if (count.Value >= 3)
        {
            BattlePanel battlePanel = Singleton<UIManager>.Instance().GetPanel<BattlePanel>(FilePath.battlePanel);
            if (battlePanel != null&& battlePanel.eventPanel.eventID==10020)
            {
                battlePanel.eventPanel.SetSucc();
            }
        }
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (powerData.shipUnitController != shipUnitController)
        {
            return;
        }
        countPreview.Value++;
    }

    public void OnDestroyUnit(ShipUnitController target)
    {
        if(target!=shipUnitController)
        {
            return; 
        }
        // added is set even when the count is below three, so a later OnBattleClear for the same
        // buff will not queue a unit.
        if(count.Value>=3 &&!added)
        {
            BE_UnitTest.unitsToAdd.Add(new UnitData( unitID.Value, unitLv.Value));
        }
        added = true;
    }

    public void OnDestroyUnitPreview(ShipUnitController target)
    {
    }

    public void OnBattleClear()
    {
        // This uses the same rule as OnDestroyUnit; whichever of the two runs first decides.
        if (count.Value >= 3 &!added)
        {
            BE_UnitTest.unitsToAdd.Add(new UnitData(unitID.Value, unitLv.Value));
        }
        added= true;
    }
}
