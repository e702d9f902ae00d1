/*
 * Gives cannons to this unit's left args[0] extra damage when they are loaded with a block of load
 * value 1, or with a block this skill marked earlier. When a load with a value-1 block is tried on
 * such a cannon, the block is flagged emptySlot and recorded. The later load event then matches it
 * through powerData.from. Real and preview loads use separate lists, and the preview list is
 * emptied at both preview start and preview end.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 搭载二
/// 如果发射炉上的能源块的搭载值为一，则该搭载器的EX伤害增加一
/// 如果是从搭载区搭载的，则搭载之后增加一
/// </summary>
public class Skill_LoadOneNoSlotPowerUp : ShipUnitSkill,ITryLoadPower,IPowerLoaded, IRangeEffectUnit, IPreviewStart,IPreviewEnd
{
    /// <summary>
    /// Blocks marked during real load attempts. They are matched against powerData.from when the
    /// load lands.
    /// </summary>
    List<EnergyData> energyDatas = new List<EnergyData>();
    /// <summary>
    /// The preview version of the list. It is cleared on every preview start and end, so entries do
    /// not carry from one preview to the next.
    /// </summary>
    List<EnergyData> energyDatasPreview = new List<EnergyData>();
    public override void OnInitController(ShipUnitController shipUnitController)
    {
        base.OnInitController(shipUnitController);
        // Both lists start empty whenever the skill is bound to a controller.
        energyDatas.Clear();
        energyDatasPreview.Clear();
    }


    public void OnPowerLoaded(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (!IsDir(powerData.shipUnitController, Vector2Int.left))
        {
            return;
        }
        // The bonus applies when the load itself is value 1 on a cannon, or when it came from a
        // block flagged in OnTryLoadPower. In either case the cannon gets args[0] extra damage
        // once for this load.
        if ((
            powerData.power == 1 && powerData.shipUnitController.shipUnitTag == ShipUnitTag.Cannon
            )
            || energyDatas.Contains(powerData.from))
        {
            powerData.shipUnitController.LoadPower(new PowerData(PowerDataType.PowerExtra, args[0]));
            SkillTextFlow();
        }
    }

    public void OnPowerLoadedPreview(PowerData powerData)
    {
        if (!IsSameFlag(powerData.shipUnitController))
        {
            return;
        }
        if (!IsDir(powerData.shipUnitController, Vector2Int.left))
        {
            return;
        }
        if ((
            powerData.power == 1 && powerData.shipUnitController.shipUnitTag == ShipUnitTag.Cannon
            )
            || energyDatasPreview.Contains(powerData.from))
        {
            powerData.shipUnitController.LoadPowerPreview(new PowerData(PowerDataType.PowerExtra, args[0]));
        }
    }

    public void OnPreviewStart(ShipUnitController shipUnitController)
    {
        energyDatasPreview.Clear();
    }


    public void OnRangeEffectUnit(System.Action<ShipUnitController> action)
    {
        GetDirUnitsAction(unit =>
        {
            action.Invoke(unit);
        }, ShipUnitTag.Cannon, Vector2Int.left);
    }

    public void OnTryLoadPower(EnergyData energyData, ShipUnitController shipUnitController)
    {
        if (!IsSameFlag(shipUnitController))
        {
            return;
        }
        if (!IsDir(shipUnitController, Vector2Int.left))
        {
            return;
        }
        // Value-1 blocks are flagged so the load treats them as using an empty slot, and recorded
        // so the damage bonus follows. A value-2 block on the same cannon is left unchanged.
        if (energyData.power==1 && shipUnitController.shipUnitTag==ShipUnitTag.Cannon)
        {
            energyData.energyDataLoadInfo.emptySlot = true;
            energyDatas.Add(energyData);
        }
    }

    public void OnTryLoadPowerPreview(EnergyData energyData, ShipUnitController shipUnitController)
    {
        if (!IsSameFlag(shipUnitController))
        {
            return;
        }
        if (!IsDir(shipUnitController, Vector2Int.left))
        {
            return;
        }
        if (energyData.power==1 && shipUnitController.shipUnitTag==ShipUnitTag.Cannon)
        {
            energyData.energyDataLoadInfo.emptySlot = true;
            energyDatasPreview.Add(energyData);
        }
        
    }

    public void OnPreviewEnd()
    {
        energyDatasPreview.Clear();
    }
}
